/*
 * Lays out a printed production order as a DevExpress report on A4 paper, measured in tenths of a
 * millimetre. The page header shows the order number, plan number and creation date, and the main
 * detail band shows the card, product, planned quantity and unit. Three nested detail reports
 * follow, printed by their Level: materials (0) sorted by LP, operations (1) sorted by
 * OperationSequence, and waste (2) sorted by ItemCode. Each is skipped when its data source is
 * empty. The constructor builds the layout and then fills the footer label with the product name
 * and version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.Core.Application;

namespace Manufacture.UI
{
    /// <summary>
    /// The printable width is 2100 minus 155 and 155 margins, which gives 1790. Every full-width
    /// table is 1766, so it fits inside that.
    /// </summary>
    public class PrintoutOrder : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Owns popupMenu1, so Dispose releases both together.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Header cell for planned time in the operations column header row (XrTableRow6). Each
        /// column there must line up with the bound cells of XrTableRow7 below it.
        /// </summary>
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell38;
        internal DevExpress.XtraReports.UI.PageFooterBand PageFooter;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell26;

        /// <summary>
        /// Holds the waste heading table that prints above each waste detail group.
        /// </summary>
        internal DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader3;

        internal DevExpress.XtraReports.UI.XRTable XrTable6;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow15;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell55;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow14;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell56;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell50;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell52;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell57;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell58;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell54;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell12;

        /// <summary>
        /// Operation detail table with three rows: bound values, the operation name, then the line
        /// comment. The comment cell suppresses and shrinks on null, so operations without a
        /// comment take less height.
        /// </summary>
        internal DevExpress.XtraReports.UI.XRTable XrTable4;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow7;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell30;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell24;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell31;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell32;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell25;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell33;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell28;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell35;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow8;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell27;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell42;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell45;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow10;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell43;

        /// <summary>
        /// Column headings for the materials list. Its cell weights roughly match table1, so the
        /// headings sit over their values.
        /// </summary>
        internal DevExpress.XtraReports.UI.XRTable XrTable5;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow13;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell53;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow12;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell20;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell46;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell34;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell47;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell48;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell41;

        /// <summary>
        /// Main detail table. Its third row ends with XrTableCell12, which shows the destination
        /// site code next to the heading cell for the warehouse.
        /// </summary>
        internal DevExpress.XtraReports.UI.XRTable XrTable1;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow1;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell4;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell1;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell5;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell3;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow2;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell2;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell6;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell7;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell8;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow3;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell9;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell10;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell11;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell14;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell13;

        internal DevExpress.XtraReports.UI.XRTableCell tableCell2;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell49;

        /// <summary>
        /// One materials row, bound to the item code, name, unit, planned quantity formatted with
        /// four decimals, and source site code.
        /// </summary>
        internal DevExpress.XtraReports.UI.XRTable table1;

        internal DevExpress.XtraReports.UI.XRTableRow tableRow1;

        internal DevExpress.XtraReports.UI.XRTableCell tableCell6;

        internal DevExpress.XtraReports.UI.XRTableCell tableCell4;

        internal DevExpress.XtraReports.UI.XRTableCell tableCell5;

        internal DevExpress.XtraReports.UI.XRTableCell tableCell1;

        internal DevExpress.XtraReports.UI.XRTableCell tableCell3;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow4;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell15;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell16;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell37;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell19;

        internal DevExpress.XtraReports.UI.BottomMarginBand BottomMarginBand1;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell21;

        internal DevExpress.XtraReports.UI.TopMarginBand TopMarginBand1;

        internal DevExpress.XtraReports.UI.PageHeaderBand PageHeader;

        internal DevExpress.XtraReports.UI.XRLabel XrLabel2;

        /// <summary>
        /// Cells in a row split the table width by weight. Here 1312 × 0.2099 ≈ 275 goes to the
        /// label and 1312 × 0.7901 ≈ 1037 goes to the bound number.
        /// </summary>
        internal DevExpress.XtraReports.UI.XRTable XrTable2;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow5;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell17;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell18;

        internal DevExpress.XtraReports.UI.XRLabel XrLabel1;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell44;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell29;

        internal DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader2;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell40;

        internal DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;

        internal DevExpress.XtraReports.UI.XRTable XrTable3;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow11;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow6;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell36;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell23;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell22;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell39;

        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow9;

        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell51;

        internal DevExpress.XtraReports.UI.DetailReportBand DetailReport1;

        internal DevExpress.XtraReports.UI.DetailBand Detail2;

        internal DevExpress.XtraReports.UI.DetailReportBand DetailReport2;

        internal DevExpress.XtraReports.UI.DetailBand Detail3;

        internal DevExpress.XtraReports.UI.DetailBand Detail;

        internal DevExpress.XtraReports.UI.DetailReportBand DetailReport;

        internal DevExpress.XtraReports.UI.DetailBand Detail1;

        internal DevExpress.XtraReports.UI.XRPageInfo XrPageInfo4;

        internal DevExpress.XtraReports.UI.XRLine XrLine1;

        /// <summary>
        /// Hidden from the parameter panel because Visible is false, so a caller must set it in
        /// code if a value is needed.
        /// </summary>
        internal DevExpress.XtraReports.Parameters.Parameter ReportCaption;

        internal DevExpress.XtraReports.Parameters.Parameter CompanyName;
        internal XRTable XrTable7;
        internal XRTableRow XrTableRow16;
        internal XRTableCell XrTableCell59;
        internal XRTableCell XrTableCell60;
        internal XRTableCell XrTableCell61;
        internal XRTableCell XrTableCell62;
        internal XRTableCell XrTableCell63;
        internal XRTableCell XrTableCell64;
        /// <summary>
        /// Left empty at design time. SetPageFooter gives it text after layout.
        /// </summary>
        internal XRLabel XrLabel3;
        private PopupMenu popupMenu1;

        public PrintoutOrder()
        {
            // Must run first, because it creates XrLabel3, which SetPageFooter writes to.
            InitializeComponent();
            // Gives the footer its text once per instance, before any preview or print.
            SetPageFooter();
        }

        /// <summary>
        /// Overwrites the footer text each time it is called, so calling it again only refreshes
        /// the same label.
        /// </summary>
        public void SetPageFooter()
        {
            // Joined with one space, so a name "X" and version "1.0" print as "X 1.0".
            this.XrLabel3.Text = ApplicationLineResources.FullProductName + " " +
                                 ApplicationLineResources.ProductVersion;
        }
       
        /// <summary> 
        /// Czyszczenie wszystkich używanych zasobów.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the container only on an explicit dispose, not from a finalizer, and only
            // if InitializeComponent created it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs in both cases so the report's own resources are released.
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta

        /// <summary> 
        /// Metoda wymagana dla obsługi projektanta — nie należy modyfikować 
        /// zawartość tej metody z edytorem kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.XrTableCell38 = new DevExpress.XtraReports.UI.XRTableCell();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.XrLabel3 = new DevExpress.XtraReports.UI.XRLabel();
            this.XrPageInfo4 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.XrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.XrTableCell26 = new DevExpress.XtraReports.UI.XRTableCell();
            this.GroupHeader3 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.XrTable6 = new DevExpress.XtraReports.UI.XRTable();
            this.XrTableRow15 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell55 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow14 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell56 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell50 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell52 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell57 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell58 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell54 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell12 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTable4 = new DevExpress.XtraReports.UI.XRTable();
            this.XrTableRow7 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell30 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell24 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell31 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell32 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell25 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell33 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell28 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell35 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow8 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell27 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell42 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell45 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow10 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell43 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTable5 = new DevExpress.XtraReports.UI.XRTable();
            this.XrTableRow13 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell53 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow12 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell20 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell46 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell34 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell47 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell48 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell41 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTable1 = new DevExpress.XtraReports.UI.XRTable();
            this.XrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell3 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell2 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell7 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell8 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow3 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell9 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell10 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell11 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell14 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell13 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableCell2 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell49 = new DevExpress.XtraReports.UI.XRTableCell();
            this.table1 = new DevExpress.XtraReports.UI.XRTable();
            this.tableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.tableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableCell3 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow4 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell15 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell16 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell37 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell19 = new DevExpress.XtraReports.UI.XRTableCell();
            this.BottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.XrTableCell21 = new DevExpress.XtraReports.UI.XRTableCell();
            this.TopMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.XrLabel2 = new DevExpress.XtraReports.UI.XRLabel();
            this.XrTable2 = new DevExpress.XtraReports.UI.XRTable();
            this.XrTableRow5 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell17 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell18 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            this.XrTableCell44 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell29 = new DevExpress.XtraReports.UI.XRTableCell();
            this.GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.XrTableCell40 = new DevExpress.XtraReports.UI.XRTableCell();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.XrTable3 = new DevExpress.XtraReports.UI.XRTable();
            this.XrTableRow11 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableRow6 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell36 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell23 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell22 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell39 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow9 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell51 = new DevExpress.XtraReports.UI.XRTableCell();
            this.DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            this.DetailReport2 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail3 = new DevExpress.XtraReports.UI.DetailBand();
            this.XrTable7 = new DevExpress.XtraReports.UI.XRTable();
            this.XrTableRow16 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell59 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell60 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell61 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell62 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell63 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell64 = new DevExpress.XtraReports.UI.XRTableCell();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.ReportCaption = new DevExpress.XtraReports.Parameters.Parameter();
            this.CompanyName = new DevExpress.XtraReports.Parameters.Parameter();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.XrTable6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.table1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // XrTableCell38
            // 
            this.XrTableCell38.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell38.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTableCell38.Dpi = 254F;
            this.XrTableCell38.Name = "XrTableCell38";
            this.XrTableCell38.StylePriority.UseBackColor = false;
            this.XrTableCell38.StylePriority.UseBorders = false;
            this.XrTableCell38.StylePriority.UseTextAlignment = false;
            this.XrTableCell38.Text = "T plan";
            this.XrTableCell38.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell38.Weight = 0.0937260229875245D;
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrLabel3,
            this.XrPageInfo4,
            this.XrLine1});
            this.PageFooter.Dpi = 254F;
            this.PageFooter.HeightF = 71.10419F;
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.PageFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // XrLabel3
            // 
            this.XrLabel3.Dpi = 254F;
            this.XrLabel3.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrLabel3.LocationFloat = new DevExpress.Utils.PointFloat(13.54504F, 13.49998F);
            this.XrLabel3.Name = "XrLabel3";
            this.XrLabel3.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrLabel3.SizeF = new System.Drawing.SizeF(987.5082F, 42F);
            this.XrLabel3.StylePriority.UseFont = false;
            // 
            // XrPageInfo4
            // 
            this.XrPageInfo4.Dpi = 254F;
            this.XrPageInfo4.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrPageInfo4.LocationFloat = new DevExpress.Utils.PointFloat(1597F, 13.49998F);
            this.XrPageInfo4.Name = "XrPageInfo4";
            this.XrPageInfo4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrPageInfo4.SizeF = new System.Drawing.SizeF(168.9998F, 41.00008F);
            this.XrPageInfo4.StylePriority.UseFont = false;
            this.XrPageInfo4.StylePriority.UseTextAlignment = false;
            this.XrPageInfo4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // XrLine1
            // 
            this.XrLine1.Dpi = 254F;
            this.XrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrLine1.Name = "XrLine1";
            this.XrLine1.SizeF = new System.Drawing.SizeF(1766F, 13.22915F);
            // 
            // XrTableCell26
            // 
            this.XrTableCell26.Dpi = 254F;
            this.XrTableCell26.Name = "XrTableCell26";
            this.XrTableCell26.Weight = 0.135576309067688D;
            // 
            // GroupHeader3
            // 
            this.GroupHeader3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable6});
            this.GroupHeader3.Dpi = 254F;
            this.GroupHeader3.HeightF = 107.8125F;
            this.GroupHeader3.Name = "GroupHeader3";
            // 
            // XrTable6
            // 
            this.XrTable6.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable6.Dpi = 254F;
            this.XrTable6.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTable6.LocationFloat = new DevExpress.Utils.PointFloat(0F, 23.81254F);
            this.XrTable6.Name = "XrTable6";
            this.XrTable6.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow15,
            this.XrTableRow14});
            this.XrTable6.SizeF = new System.Drawing.SizeF(1766F, 84F);
            this.XrTable6.StylePriority.UseBorders = false;
            this.XrTable6.StylePriority.UseFont = false;
            // 
            // XrTableRow15
            // 
            this.XrTableRow15.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell55});
            this.XrTableRow15.Dpi = 254F;
            this.XrTableRow15.Name = "XrTableRow15";
            this.XrTableRow15.Weight = 6D;
            // 
            // XrTableCell55
            // 
            this.XrTableCell55.BackColor = System.Drawing.Color.Black;
            this.XrTableCell55.Dpi = 254F;
            this.XrTableCell55.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell55.ForeColor = System.Drawing.Color.White;
            this.XrTableCell55.Name = "XrTableCell55";
            this.XrTableCell55.StylePriority.UseBackColor = false;
            this.XrTableCell55.StylePriority.UseFont = false;
            this.XrTableCell55.StylePriority.UseForeColor = false;
            this.XrTableCell55.StylePriority.UseTextAlignment = false;
            this.XrTableCell55.Text = "ODPADY";
            this.XrTableCell55.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell55.Weight = 1D;
            // 
            // XrTableRow14
            // 
            this.XrTableRow14.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell56,
            this.XrTableCell50,
            this.XrTableCell52,
            this.XrTableCell57,
            this.XrTableCell58,
            this.XrTableCell54});
            this.XrTableRow14.Dpi = 254F;
            this.XrTableRow14.Name = "XrTableRow14";
            this.XrTableRow14.Weight = 6D;
            // 
            // XrTableCell56
            // 
            this.XrTableCell56.Dpi = 254F;
            this.XrTableCell56.Name = "XrTableCell56";
            this.XrTableCell56.Text = "Kod";
            this.XrTableCell56.Weight = 0.166666666666667D;
            // 
            // XrTableCell50
            // 
            this.XrTableCell50.Dpi = 254F;
            this.XrTableCell50.Name = "XrTableCell50";
            this.XrTableCell50.Text = "Nazwa";
            this.XrTableCell50.Weight = 0.401021711366539D;
            // 
            // XrTableCell52
            // 
            this.XrTableCell52.Dpi = 254F;
            this.XrTableCell52.Name = "XrTableCell52";
            this.XrTableCell52.StylePriority.UseTextAlignment = false;
            this.XrTableCell52.Text = "JM";
            this.XrTableCell52.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell52.Weight = 0.098978288633461D;
            // 
            // XrTableCell57
            // 
            this.XrTableCell57.Dpi = 254F;
            this.XrTableCell57.Name = "XrTableCell57";
            this.XrTableCell57.StylePriority.UseTextAlignment = false;
            this.XrTableCell57.Text = "Plan";
            this.XrTableCell57.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell57.Weight = 0.0900383141762452D;
            // 
            // XrTableCell58
            // 
            this.XrTableCell58.Dpi = 254F;
            this.XrTableCell58.Name = "XrTableCell58";
            this.XrTableCell58.StylePriority.UseTextAlignment = false;
            this.XrTableCell58.Text = "Rzeczywiste";
            this.XrTableCell58.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell58.Weight = 0.10823754789272D;
            // 
            // XrTableCell54
            // 
            this.XrTableCell54.Dpi = 254F;
            this.XrTableCell54.Name = "XrTableCell54";
            this.XrTableCell54.StylePriority.UseTextAlignment = false;
            this.XrTableCell54.Text = "Magazyn";
            this.XrTableCell54.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell54.Weight = 0.135057471264368D;
            // 
            // XrTableCell12
            // 
            this.XrTableCell12.Dpi = 254F;
            this.XrTableCell12.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DestSite.SiteCode]")});
            this.XrTableCell12.Name = "XrTableCell12";
            this.XrTableCell12.Text = "XrTableCell12";
            this.XrTableCell12.Weight = 0.25D;
            // 
            // XrTable4
            // 
            this.XrTable4.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable4.Dpi = 254F;
            this.XrTable4.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrTable4.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrTable4.Name = "XrTable4";
            this.XrTable4.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow7,
            this.XrTableRow8,
            this.XrTableRow10});
            this.XrTable4.SizeF = new System.Drawing.SizeF(1766F, 192F);
            this.XrTable4.StylePriority.UseBorders = false;
            this.XrTable4.StylePriority.UseFont = false;
            this.XrTable4.StylePriority.UseTextAlignment = false;
            this.XrTable4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // XrTableRow7
            // 
            this.XrTableRow7.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell30,
            this.XrTableCell24,
            this.XrTableCell31,
            this.XrTableCell32,
            this.XrTableCell25,
            this.XrTableCell33,
            this.XrTableCell28,
            this.XrTableCell35,
            this.XrTableCell26});
            this.XrTableRow7.Dpi = 254F;
            this.XrTableRow7.Name = "XrTableRow7";
            this.XrTableRow7.Weight = 6D;
            // 
            // XrTableCell30
            // 
            this.XrTableCell30.Dpi = 254F;
            this.XrTableCell30.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderOperations].[OperationSequence]")});
            this.XrTableCell30.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrTableCell30.Name = "XrTableCell30";
            this.XrTableCell30.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 3, 0, 0, 254F);
            this.XrTableCell30.StylePriority.UseFont = false;
            this.XrTableCell30.StylePriority.UsePadding = false;
            this.XrTableCell30.StylePriority.UseTextAlignment = false;
            this.XrTableCell30.Text = "XrTableCell30";
            this.XrTableCell30.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.XrTableCell30.Weight = 0.0490816015581796D;
            // 
            // XrTableCell24
            // 
            this.XrTableCell24.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell24.Dpi = 254F;
            this.XrTableCell24.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderOperations].[Operation].[OperationCode]")});
            this.XrTableCell24.Name = "XrTableCell24";
            this.XrTableCell24.StylePriority.UseBackColor = false;
            this.XrTableCell24.StylePriority.UseTextAlignment = false;
            this.XrTableCell24.Text = "XrTableCell24";
            this.XrTableCell24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.XrTableCell24.Weight = 0.2887217190037615D;
            // 
            // XrTableCell31
            // 
            this.XrTableCell31.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell31.Dpi = 254F;
            this.XrTableCell31.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderOperations].[UoM]")});
            this.XrTableCell31.Name = "XrTableCell31";
            this.XrTableCell31.StylePriority.UseBackColor = false;
            this.XrTableCell31.StylePriority.UseTextAlignment = false;
            this.XrTableCell31.Text = "XrTableCell31";
            this.XrTableCell31.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.XrTableCell31.Weight = 0.0670498084291188D;
            // 
            // XrTableCell32
            // 
            this.XrTableCell32.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell32.Dpi = 254F;
            this.XrTableCell32.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderOperations].[SetupTime]")});
            this.XrTableCell32.Name = "XrTableCell32";
            this.XrTableCell32.StylePriority.UseBackColor = false;
            this.XrTableCell32.Text = "XrTableCell32";
            this.XrTableCell32.TextFormatString = "{0:n4}";
            this.XrTableCell32.Weight = 0.0814176245210728D;
            // 
            // XrTableCell25
            // 
            this.XrTableCell25.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell25.Dpi = 254F;
            this.XrTableCell25.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderOperations].[ReceiptOperation].[UnitTime]")});
            this.XrTableCell25.Name = "XrTableCell25";
            this.XrTableCell25.StylePriority.UseBackColor = false;
            this.XrTableCell25.Text = "XrTableCell25";
            this.XrTableCell25.TextFormatString = "{0:n4}";
            this.XrTableCell25.Weight = 0.08153716443631376D;
            // 
            // XrTableCell33
            // 
            this.XrTableCell33.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell33.Dpi = 254F;
            this.XrTableCell33.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderOperations].[PlanedTime]")});
            this.XrTableCell33.Name = "XrTableCell33";
            this.XrTableCell33.StylePriority.UseBackColor = false;
            this.XrTableCell33.Text = "XrTableCell33";
            this.XrTableCell33.TextFormatString = "{0:n4}";
            this.XrTableCell33.Weight = 0.09406947668756875D;
            // 
            // XrTableCell28
            // 
            this.XrTableCell28.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell28.Dpi = 254F;
            this.XrTableCell28.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderOperations].[UnitQTY]")});
            this.XrTableCell28.Name = "XrTableCell28";
            this.XrTableCell28.StylePriority.UseBackColor = false;
            this.XrTableCell28.Text = "XrTableCell28";
            this.XrTableCell28.TextFormatString = "{0:n4}";
            this.XrTableCell28.Weight = 0.081896551724138D;
            // 
            // XrTableCell35
            // 
            this.XrTableCell35.Dpi = 254F;
            this.XrTableCell35.Name = "XrTableCell35";
            this.XrTableCell35.Weight = 0.120649744572158D;
            // 
            // XrTableRow8
            // 
            this.XrTableRow8.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell27,
            this.XrTableCell42,
            this.XrTableCell45});
            this.XrTableRow8.Dpi = 254F;
            this.XrTableRow8.Name = "XrTableRow8";
            this.XrTableRow8.Weight = 6.0944881889763779D;
            // 
            // XrTableCell27
            // 
            this.XrTableCell27.BackColor = System.Drawing.Color.WhiteSmoke;
            this.XrTableCell27.Dpi = 254F;
            this.XrTableCell27.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Operation.OperationName]")});
            this.XrTableCell27.Name = "XrTableCell27";
            this.XrTableCell27.Padding = new DevExpress.XtraPrinting.PaddingInfo(25, 0, 0, 0, 254F);
            this.XrTableCell27.StylePriority.UseBackColor = false;
            this.XrTableCell27.StylePriority.UsePadding = false;
            this.XrTableCell27.StylePriority.UseTextAlignment = false;
            this.XrTableCell27.Text = "XrTableCell27";
            this.XrTableCell27.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.XrTableCell27.Weight = 0.567807908094299D;
            // 
            // XrTableCell42
            // 
            this.XrTableCell42.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell42.Dpi = 254F;
            this.XrTableCell42.Name = "XrTableCell42";
            this.XrTableCell42.StylePriority.UseBackColor = false;
            this.XrTableCell42.Weight = 0.0940694865417165D;
            // 
            // XrTableCell45
            // 
            this.XrTableCell45.Dpi = 254F;
            this.XrTableCell45.Name = "XrTableCell45";
            this.XrTableCell45.Weight = 0.338122605363985D;
            // 
            // XrTableRow10
            // 
            this.XrTableRow10.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell43});
            this.XrTableRow10.Dpi = 254F;
            this.XrTableRow10.Name = "XrTableRow10";
            this.XrTableRow10.Weight = 6.0944881889763779D;
            // 
            // XrTableCell43
            // 
            this.XrTableCell43.Dpi = 254F;
            this.XrTableCell43.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderOperations].[LineComment]")});
            this.XrTableCell43.Name = "XrTableCell43";
            this.XrTableCell43.ProcessNullValues = DevExpress.XtraReports.UI.ValueSuppressType.SuppressAndShrink;
            this.XrTableCell43.StylePriority.UseTextAlignment = false;
            this.XrTableCell43.Text = "XrTableCell43";
            this.XrTableCell43.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.XrTableCell43.Weight = 1D;
            // 
            // XrTable5
            // 
            this.XrTable5.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable5.Dpi = 254F;
            this.XrTable5.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTable5.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrTable5.Name = "XrTable5";
            this.XrTable5.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow13,
            this.XrTableRow12});
            this.XrTable5.SizeF = new System.Drawing.SizeF(1766F, 85F);
            this.XrTable5.StylePriority.UseBorders = false;
            this.XrTable5.StylePriority.UseFont = false;
            this.XrTable5.StylePriority.UseTextAlignment = false;
            this.XrTable5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // XrTableRow13
            // 
            this.XrTableRow13.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell53});
            this.XrTableRow13.Dpi = 254F;
            this.XrTableRow13.Name = "XrTableRow13";
            this.XrTableRow13.Weight = 6D;
            // 
            // XrTableCell53
            // 
            this.XrTableCell53.BackColor = System.Drawing.Color.Black;
            this.XrTableCell53.Dpi = 254F;
            this.XrTableCell53.Font = new DevExpress.Drawing.DXFont("Arial", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell53.ForeColor = System.Drawing.Color.White;
            this.XrTableCell53.Name = "XrTableCell53";
            this.XrTableCell53.StylePriority.UseBackColor = false;
            this.XrTableCell53.StylePriority.UseFont = false;
            this.XrTableCell53.StylePriority.UseForeColor = false;
            this.XrTableCell53.StylePriority.UseTextAlignment = false;
            this.XrTableCell53.Text = "MATERIAŁY I PÓŁPRODUKTY";
            this.XrTableCell53.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell53.Weight = 1D;
            // 
            // XrTableRow12
            // 
            this.XrTableRow12.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell20,
            this.XrTableCell46,
            this.XrTableCell34,
            this.XrTableCell47,
            this.XrTableCell48,
            this.XrTableCell41});
            this.XrTableRow12.Dpi = 254F;
            this.XrTableRow12.Name = "XrTableRow12";
            this.XrTableRow12.Weight = 6D;
            // 
            // XrTableCell20
            // 
            this.XrTableCell20.Dpi = 254F;
            this.XrTableCell20.Name = "XrTableCell20";
            this.XrTableCell20.Text = "Kod";
            this.XrTableCell20.Weight = 0.16005040957782D;
            // 
            // XrTableCell46
            // 
            this.XrTableCell46.Dpi = 254F;
            this.XrTableCell46.Name = "XrTableCell46";
            this.XrTableCell46.StylePriority.UseTextAlignment = false;
            this.XrTableCell46.Text = "Nazwa";
            this.XrTableCell46.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell46.Weight = 0.407757473920045D;
            // 
            // XrTableCell34
            // 
            this.XrTableCell34.Dpi = 254F;
            this.XrTableCell34.Name = "XrTableCell34";
            this.XrTableCell34.Text = "JM";
            this.XrTableCell34.Weight = 0.0938480035344647D;
            // 
            // XrTableCell47
            // 
            this.XrTableCell47.Dpi = 254F;
            this.XrTableCell47.Name = "XrTableCell47";
            this.XrTableCell47.Text = "Ilość plan";
            this.XrTableCell47.Weight = 0.0949730448785269D;
            // 
            // XrTableCell48
            // 
            this.XrTableCell48.Dpi = 254F;
            this.XrTableCell48.Name = "XrTableCell48";
            this.XrTableCell48.Text = "Zużycie";
            this.XrTableCell48.Weight = 0.107317717952618D;
            // 
            // XrTableCell41
            // 
            this.XrTableCell41.Dpi = 254F;
            this.XrTableCell41.Name = "XrTableCell41";
            this.XrTableCell41.Text = "Magazyn";
            this.XrTableCell41.Weight = 0.136053350136526D;
            // 
            // XrTable1
            // 
            this.XrTable1.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable1.Dpi = 254F;
            this.XrTable1.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrTable1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrTable1.Name = "XrTable1";
            this.XrTable1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow1,
            this.XrTableRow2,
            this.XrTableRow3});
            this.XrTable1.SizeF = new System.Drawing.SizeF(1766F, 127F);
            this.XrTable1.StylePriority.UseBorders = false;
            this.XrTable1.StylePriority.UseFont = false;
            // 
            // XrTableRow1
            // 
            this.XrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell4,
            this.XrTableCell1,
            this.XrTableCell5,
            this.XrTableCell3});
            this.XrTableRow1.Dpi = 254F;
            this.XrTableRow1.Name = "XrTableRow1";
            this.XrTableRow1.Weight = 6D;
            // 
            // XrTableCell4
            // 
            this.XrTableCell4.Dpi = 254F;
            this.XrTableCell4.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell4.Name = "XrTableCell4";
            this.XrTableCell4.StylePriority.UseFont = false;
            this.XrTableCell4.Text = "Kod karty";
            this.XrTableCell4.Weight = 0.162196679438059D;
            // 
            // XrTableCell1
            // 
            this.XrTableCell1.Dpi = 254F;
            this.XrTableCell1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Receipt.ReceiptCode]")});
            this.XrTableCell1.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell1.Name = "XrTableCell1";
            this.XrTableCell1.StylePriority.UseFont = false;
            this.XrTableCell1.Text = "XrTableCell1";
            this.XrTableCell1.Weight = 0.175606641123882D;
            // 
            // XrTableCell5
            // 
            this.XrTableCell5.Dpi = 254F;
            this.XrTableCell5.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell5.Name = "XrTableCell5";
            this.XrTableCell5.StylePriority.UseFont = false;
            this.XrTableCell5.Text = "Nazwa karty";
            this.XrTableCell5.Weight = 0.162196679438059D;
            // 
            // XrTableCell3
            // 
            this.XrTableCell3.Dpi = 254F;
            this.XrTableCell3.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Receipt.ReceiptName]")});
            this.XrTableCell3.Name = "XrTableCell3";
            this.XrTableCell3.Text = "XrTableCell3";
            this.XrTableCell3.Weight = 0.5D;
            // 
            // XrTableRow2
            // 
            this.XrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell2,
            this.XrTableCell6,
            this.XrTableCell7,
            this.XrTableCell8});
            this.XrTableRow2.Dpi = 254F;
            this.XrTableRow2.Name = "XrTableRow2";
            this.XrTableRow2.Weight = 6D;
            // 
            // XrTableCell2
            // 
            this.XrTableCell2.Dpi = 254F;
            this.XrTableCell2.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell2.Name = "XrTableCell2";
            this.XrTableCell2.StylePriority.UseFont = false;
            this.XrTableCell2.Text = "Kod wyrobu";
            this.XrTableCell2.Weight = 0.162196679438059D;
            // 
            // XrTableCell6
            // 
            this.XrTableCell6.Dpi = 254F;
            this.XrTableCell6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ItemCode]")});
            this.XrTableCell6.Name = "XrTableCell6";
            this.XrTableCell6.Text = "XrTableCell6";
            this.XrTableCell6.Weight = 0.175606641123882D;
            // 
            // XrTableCell7
            // 
            this.XrTableCell7.Dpi = 254F;
            this.XrTableCell7.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell7.Name = "XrTableCell7";
            this.XrTableCell7.StylePriority.UseFont = false;
            this.XrTableCell7.Text = "Nazwa wyrobu";
            this.XrTableCell7.Weight = 0.162196679438059D;
            // 
            // XrTableCell8
            // 
            this.XrTableCell8.Dpi = 254F;
            this.XrTableCell8.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ItemName]")});
            this.XrTableCell8.Name = "XrTableCell8";
            this.XrTableCell8.Text = "XrTableCell8";
            this.XrTableCell8.Weight = 0.5D;
            // 
            // XrTableRow3
            // 
            this.XrTableRow3.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell9,
            this.XrTableCell10,
            this.XrTableCell11,
            this.XrTableCell14,
            this.XrTableCell13,
            this.XrTableCell12});
            this.XrTableRow3.Dpi = 254F;
            this.XrTableRow3.Name = "XrTableRow3";
            this.XrTableRow3.Weight = 6D;
            // 
            // XrTableCell9
            // 
            this.XrTableCell9.Dpi = 254F;
            this.XrTableCell9.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell9.Name = "XrTableCell9";
            this.XrTableCell9.StylePriority.UseFont = false;
            this.XrTableCell9.Text = "Ilość planowana";
            this.XrTableCell9.Weight = 0.162196679438059D;
            // 
            // XrTableCell10
            // 
            this.XrTableCell10.Dpi = 254F;
            this.XrTableCell10.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[QTYPlanned]")});
            this.XrTableCell10.Name = "XrTableCell10";
            this.XrTableCell10.Text = "XrTableCell10";
            this.XrTableCell10.Weight = 0.175606641123882D;
            // 
            // XrTableCell11
            // 
            this.XrTableCell11.Dpi = 254F;
            this.XrTableCell11.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell11.Name = "XrTableCell11";
            this.XrTableCell11.StylePriority.UseFont = false;
            this.XrTableCell11.Text = "JM";
            this.XrTableCell11.Weight = 0.0408684546615581D;
            // 
            // XrTableCell14
            // 
            this.XrTableCell14.Dpi = 254F;
            this.XrTableCell14.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ItemUoM]")});
            this.XrTableCell14.Name = "XrTableCell14";
            this.XrTableCell14.Text = "XrTableCell14";
            this.XrTableCell14.Weight = 0.121168582375479D;
            // 
            // XrTableCell13
            // 
            this.XrTableCell13.Dpi = 254F;
            this.XrTableCell13.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell13.Name = "XrTableCell13";
            this.XrTableCell13.StylePriority.UseFont = false;
            this.XrTableCell13.Text = "Magazyn";
            this.XrTableCell13.Weight = 0.250159642401022D;
            // 
            // tableCell2
            // 
            this.tableCell2.Dpi = 254F;
            this.tableCell2.Name = "tableCell2";
            this.tableCell2.Weight = 0.3219883674108D;
            // 
            // XrTableCell49
            // 
            this.XrTableCell49.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell49.Dpi = 254F;
            this.XrTableCell49.Name = "XrTableCell49";
            this.XrTableCell49.StylePriority.UseBackColor = false;
            this.XrTableCell49.StylePriority.UseTextAlignment = false;
            this.XrTableCell49.Text = "T rzecz.";
            this.XrTableCell49.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell49.Weight = 0.094292764057378D;
            // 
            // table1
            // 
            this.table1.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.table1.Dpi = 254F;
            this.table1.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.table1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.table1.Name = "table1";
            this.table1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow1});
            this.table1.SizeF = new System.Drawing.SizeF(1766F, 47.62498F);
            this.table1.StylePriority.UseBorders = false;
            this.table1.StylePriority.UseFont = false;
            // 
            // tableRow1
            // 
            this.tableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell6,
            this.tableCell4,
            this.tableCell5,
            this.tableCell1,
            this.tableCell2,
            this.tableCell3});
            this.tableRow1.Dpi = 254F;
            this.tableRow1.Name = "tableRow1";
            this.tableRow1.Weight = 1D;
            // 
            // tableCell6
            // 
            this.tableCell6.Dpi = 254F;
            this.tableCell6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Item.ItemCode]")});
            this.tableCell6.Name = "tableCell6";
            this.tableCell6.Text = "tableCell6";
            this.tableCell6.Weight = 0.480509023905499D;
            // 
            // tableCell4
            // 
            this.tableCell4.Dpi = 254F;
            this.tableCell4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Item.ItemName]")});
            this.tableCell4.Name = "tableCell4";
            this.tableCell4.StylePriority.UseTextAlignment = false;
            this.tableCell4.Text = "tableCell4";
            this.tableCell4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell4.Weight = 1.22418422234665D;
            // 
            // tableCell5
            // 
            this.tableCell5.Dpi = 254F;
            this.tableCell5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ItemUoM]")});
            this.tableCell5.Name = "tableCell5";
            this.tableCell5.StylePriority.UseTextAlignment = false;
            this.tableCell5.Text = "tableCell5";
            this.tableCell5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.tableCell5.Weight = 0.283377032979703D;
            // 
            // tableCell1
            // 
            this.tableCell1.Dpi = 254F;
            this.tableCell1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[QTYPlanned]")});
            this.tableCell1.Name = "tableCell1";
            this.tableCell1.StylePriority.UseTextAlignment = false;
            this.tableCell1.Text = "tableCell1";
            this.tableCell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell1.TextFormatString = "{0:n4}";
            this.tableCell1.Weight = 0.28350799960097D;
            // 
            // tableCell3
            // 
            this.tableCell3.Dpi = 254F;
            this.tableCell3.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SourceSite.SiteCode]")});
            this.tableCell3.Name = "tableCell3";
            this.tableCell3.StylePriority.UseTextAlignment = false;
            this.tableCell3.Text = "tableCell3";
            this.tableCell3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.tableCell3.Weight = 0.408669145503198D;
            // 
            // XrTableRow4
            // 
            this.XrTableRow4.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell15,
            this.XrTableCell16});
            this.XrTableRow4.Dpi = 254F;
            this.XrTableRow4.Name = "XrTableRow4";
            this.XrTableRow4.Weight = 4.015748031496063D;
            // 
            // XrTableCell15
            // 
            this.XrTableCell15.Dpi = 254F;
            this.XrTableCell15.Font = new DevExpress.Drawing.DXFont("Arial", 16F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell15.Name = "XrTableCell15";
            this.XrTableCell15.StylePriority.UseFont = false;
            this.XrTableCell15.Text = "Zlecenie:";
            this.XrTableCell15.Weight = 0.209857723577236D;
            // 
            // XrTableCell16
            // 
            this.XrTableCell16.Dpi = 254F;
            this.XrTableCell16.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DocNumber]")});
            this.XrTableCell16.Name = "XrTableCell16";
            this.XrTableCell16.Text = "XrTableCell16";
            this.XrTableCell16.Weight = 0.790142276422764D;
            // 
            // XrTableCell37
            // 
            this.XrTableCell37.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell37.Dpi = 254F;
            this.XrTableCell37.Name = "XrTableCell37";
            this.XrTableCell37.StylePriority.UseBackColor = false;
            this.XrTableCell37.StylePriority.UseTextAlignment = false;
            this.XrTableCell37.Text = "Tpz";
            this.XrTableCell37.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell37.Weight = 0.0808232883278484D;
            // 
            // XrTableCell19
            // 
            this.XrTableCell19.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell19.Dpi = 254F;
            this.XrTableCell19.Name = "XrTableCell19";
            this.XrTableCell19.StylePriority.UseBackColor = false;
            this.XrTableCell19.StylePriority.UseTextAlignment = false;
            this.XrTableCell19.Text = "JM";
            this.XrTableCell19.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell19.Weight = 0.0676079536498194D;
            // 
            // BottomMarginBand1
            // 
            this.BottomMarginBand1.Dpi = 254F;
            this.BottomMarginBand1.HeightF = 46F;
            this.BottomMarginBand1.Name = "BottomMarginBand1";
            // 
            // XrTableCell21
            // 
            this.XrTableCell21.Dpi = 254F;
            this.XrTableCell21.Name = "XrTableCell21";
            this.XrTableCell21.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 3, 0, 0, 254F);
            this.XrTableCell21.StylePriority.UsePadding = false;
            this.XrTableCell21.StylePriority.UseTextAlignment = false;
            this.XrTableCell21.Text = "Nr";
            this.XrTableCell21.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell21.Weight = 0.049081600584983856D;
            // 
            // TopMarginBand1
            // 
            this.TopMarginBand1.Dpi = 254F;
            this.TopMarginBand1.HeightF = 89F;
            this.TopMarginBand1.Name = "TopMarginBand1";
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrLabel2,
            this.XrTable2,
            this.XrLabel1});
            this.PageHeader.Dpi = 254F;
            this.PageHeader.HeightF = 169F;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.PageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // XrLabel2
            // 
            this.XrLabel2.Dpi = 254F;
            this.XrLabel2.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(1336.758F, 0F);
            this.XrLabel2.Name = "XrLabel2";
            this.XrLabel2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrLabel2.SizeF = new System.Drawing.SizeF(429.2418F, 42F);
            this.XrLabel2.StylePriority.UseFont = false;
            this.XrLabel2.StylePriority.UseTextAlignment = false;
            this.XrLabel2.Text = "Data utworzenia:";
            this.XrLabel2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // XrTable2
            // 
            this.XrTable2.Dpi = 254F;
            this.XrTable2.Font = new DevExpress.Drawing.DXFont("Arial", 16F);
            this.XrTable2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(132)))), ((int)(((byte)(105)))));
            this.XrTable2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrTable2.Name = "XrTable2";
            this.XrTable2.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow4,
            this.XrTableRow5});
            this.XrTable2.SizeF = new System.Drawing.SizeF(1312F, 169F);
            this.XrTable2.StylePriority.UseFont = false;
            this.XrTable2.StylePriority.UseForeColor = false;
            // 
            // XrTableRow5
            // 
            this.XrTableRow5.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell17,
            this.XrTableCell18});
            this.XrTableRow5.Dpi = 254F;
            this.XrTableRow5.Name = "XrTableRow5";
            this.XrTableRow5.Weight = 4.015748031496063D;
            // 
            // XrTableCell17
            // 
            this.XrTableCell17.Dpi = 254F;
            this.XrTableCell17.Font = new DevExpress.Drawing.DXFont("Arial", 16F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell17.Name = "XrTableCell17";
            this.XrTableCell17.StylePriority.UseFont = false;
            this.XrTableCell17.Text = "Do planu:";
            this.XrTableCell17.Weight = 0.209857723577236D;
            // 
            // XrTableCell18
            // 
            this.XrTableCell18.Dpi = 254F;
            this.XrTableCell18.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Plan.DocNumber]")});
            this.XrTableCell18.Name = "XrTableCell18";
            this.XrTableCell18.Text = "XrTableCell18";
            this.XrTableCell18.Weight = 0.790142276422764D;
            // 
            // XrLabel1
            // 
            this.XrLabel1.Dpi = 254F;
            this.XrLabel1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[CreateDate]")});
            this.XrLabel1.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(1336.758F, 42.00002F);
            this.XrLabel1.Name = "XrLabel1";
            this.XrLabel1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrLabel1.SizeF = new System.Drawing.SizeF(429.2418F, 42F);
            this.XrLabel1.StylePriority.UseFont = false;
            this.XrLabel1.StylePriority.UseTextAlignment = false;
            this.XrLabel1.Text = "XrLabel1";
            this.XrLabel1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // XrTableCell44
            // 
            this.XrTableCell44.BackColor = System.Drawing.Color.WhiteSmoke;
            this.XrTableCell44.Dpi = 254F;
            this.XrTableCell44.Name = "XrTableCell44";
            this.XrTableCell44.Padding = new DevExpress.XtraPrinting.PaddingInfo(25, 0, 11, 0, 254F);
            this.XrTableCell44.StylePriority.UseBackColor = false;
            this.XrTableCell44.StylePriority.UsePadding = false;
            this.XrTableCell44.Text = "Nazwa operacji";
            this.XrTableCell44.Weight = 0.567477666148734D;
            // 
            // XrTableCell29
            // 
            this.XrTableCell29.BackColor = System.Drawing.Color.Black;
            this.XrTableCell29.Dpi = 254F;
            this.XrTableCell29.Font = new DevExpress.Drawing.DXFont("Arial", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell29.ForeColor = System.Drawing.Color.White;
            this.XrTableCell29.Name = "XrTableCell29";
            this.XrTableCell29.StylePriority.UseBackColor = false;
            this.XrTableCell29.StylePriority.UseFont = false;
            this.XrTableCell29.StylePriority.UseForeColor = false;
            this.XrTableCell29.StylePriority.UseTextAlignment = false;
            this.XrTableCell29.Text = "OPERACJE";
            this.XrTableCell29.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell29.Weight = 1D;
            // 
            // GroupHeader2
            // 
            this.GroupHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable5});
            this.GroupHeader2.Dpi = 254F;
            this.GroupHeader2.HeightF = 85F;
            this.GroupHeader2.Name = "GroupHeader2";
            // 
            // XrTableCell40
            // 
            this.XrTableCell40.Dpi = 254F;
            this.XrTableCell40.Name = "XrTableCell40";
            this.XrTableCell40.StylePriority.UseTextAlignment = false;
            this.XrTableCell40.Text = "Ilość zła";
            this.XrTableCell40.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell40.Weight = 0.136121485856568D;
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable3});
            this.GroupHeader1.Dpi = 254F;
            this.GroupHeader1.HeightF = 191.3333F;
            this.GroupHeader1.Name = "GroupHeader1";
            // 
            // XrTable3
            // 
            this.XrTable3.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable3.Dpi = 254F;
            this.XrTable3.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTable3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 21.00001F);
            this.XrTable3.Name = "XrTable3";
            this.XrTable3.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow11,
            this.XrTableRow6,
            this.XrTableRow9});
            this.XrTable3.SizeF = new System.Drawing.SizeF(1766F, 170.3333F);
            this.XrTable3.StylePriority.UseBorders = false;
            this.XrTable3.StylePriority.UseFont = false;
            // 
            // XrTableRow11
            // 
            this.XrTableRow11.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell29});
            this.XrTableRow11.Dpi = 254F;
            this.XrTableRow11.Name = "XrTableRow11";
            this.XrTableRow11.Weight = 6D;
            // 
            // XrTableRow6
            // 
            this.XrTableRow6.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell21,
            this.XrTableCell36,
            this.XrTableCell19,
            this.XrTableCell37,
            this.XrTableCell23,
            this.XrTableCell38,
            this.XrTableCell22,
            this.XrTableCell39,
            this.XrTableCell40});
            this.XrTableRow6.Dpi = 254F;
            this.XrTableRow6.Name = "XrTableRow6";
            this.XrTableRow6.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 10, 0, 254F);
            this.XrTableRow6.StylePriority.UsePadding = false;
            this.XrTableRow6.Weight = 9.070866479547383D;
            // 
            // XrTableCell36
            // 
            this.XrTableCell36.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell36.Dpi = 254F;
            this.XrTableCell36.Name = "XrTableCell36";
            this.XrTableCell36.StylePriority.UseBackColor = false;
            this.XrTableCell36.StylePriority.UseTextAlignment = false;
            this.XrTableCell36.Text = "Kod operacji";
            this.XrTableCell36.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell36.Weight = 0.28851181233631895D;
            // 
            // XrTableCell23
            // 
            this.XrTableCell23.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell23.Dpi = 254F;
            this.XrTableCell23.Name = "XrTableCell23";
            this.XrTableCell23.StylePriority.UseBackColor = false;
            this.XrTableCell23.StylePriority.UseTextAlignment = false;
            this.XrTableCell23.Text = "Ti";
            this.XrTableCell23.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell23.Weight = 0.0817833046324607D;
            // 
            // XrTableCell22
            // 
            this.XrTableCell22.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell22.Dpi = 254F;
            this.XrTableCell22.Name = "XrTableCell22";
            this.XrTableCell22.StylePriority.UseBackColor = false;
            this.XrTableCell22.StylePriority.UseTextAlignment = false;
            this.XrTableCell22.Text = "Il. jedn";
            this.XrTableCell22.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell22.Weight = 0.0814441645675903D;
            // 
            // XrTableCell39
            // 
            this.XrTableCell39.Dpi = 254F;
            this.XrTableCell39.Name = "XrTableCell39";
            this.XrTableCell39.StylePriority.UseTextAlignment = false;
            this.XrTableCell39.Text = "Ilość dobra";
            this.XrTableCell39.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell39.Weight = 0.120900367056886D;
            // 
            // XrTableRow9
            // 
            this.XrTableRow9.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell44,
            this.XrTableCell49,
            this.XrTableCell51});
            this.XrTableRow9.Dpi = 254F;
            this.XrTableRow9.Name = "XrTableRow9";
            this.XrTableRow9.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 10, 0, 254F);
            this.XrTableRow9.StylePriority.UsePadding = false;
            this.XrTableRow9.Weight = 9.0708663219542296D;
            // 
            // XrTableCell51
            // 
            this.XrTableCell51.BackColor = System.Drawing.Color.Transparent;
            this.XrTableCell51.Dpi = 254F;
            this.XrTableCell51.Name = "XrTableCell51";
            this.XrTableCell51.StylePriority.UseBackColor = false;
            this.XrTableCell51.StylePriority.UseTextAlignment = false;
            this.XrTableCell51.Text = "Uwagi/podpis";
            this.XrTableCell51.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell51.Weight = 0.338229569793888D;
            // 
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2,
            this.GroupHeader2});
            this.DetailReport1.Dpi = 254F;
            this.DetailReport1.Level = 0;
            this.DetailReport1.Name = "DetailReport1";
            this.DetailReport1.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // Detail2
            // 
            this.Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table1});
            this.Detail2.Dpi = 254F;
            this.Detail2.HeightF = 47.625F;
            this.Detail2.Name = "Detail2";
            this.Detail2.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("LP", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // DetailReport2
            // 
            this.DetailReport2.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail3,
            this.GroupHeader3});
            this.DetailReport2.Dpi = 254F;
            this.DetailReport2.Level = 2;
            this.DetailReport2.Name = "DetailReport2";
            this.DetailReport2.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // Detail3
            // 
            this.Detail3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable7});
            this.Detail3.Dpi = 254F;
            this.Detail3.HeightF = 47.62497F;
            this.Detail3.Name = "Detail3";
            this.Detail3.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("ItemCode", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // XrTable7
            // 
            this.XrTable7.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable7.Dpi = 254F;
            this.XrTable7.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrTable7.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrTable7.Name = "XrTable7";
            this.XrTable7.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow16});
            this.XrTable7.SizeF = new System.Drawing.SizeF(1766F, 47.62497F);
            this.XrTable7.StylePriority.UseBorders = false;
            this.XrTable7.StylePriority.UseFont = false;
            // 
            // XrTableRow16
            // 
            this.XrTableRow16.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell59,
            this.XrTableCell60,
            this.XrTableCell61,
            this.XrTableCell62,
            this.XrTableCell63,
            this.XrTableCell64});
            this.XrTableRow16.Dpi = 254F;
            this.XrTableRow16.Name = "XrTableRow16";
            this.XrTableRow16.Weight = 1D;
            // 
            // XrTableCell59
            // 
            this.XrTableCell59.Dpi = 254F;
            this.XrTableCell59.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderTrashes].[Item].[ItemCode]")});
            this.XrTableCell59.Name = "XrTableCell59";
            this.XrTableCell59.Text = "XrTableCell59";
            this.XrTableCell59.Weight = 0.500166109733298D;
            // 
            // XrTableCell60
            // 
            this.XrTableCell60.Dpi = 254F;
            this.XrTableCell60.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderTrashes].[Item].[ItemName]")});
            this.XrTableCell60.Name = "XrTableCell60";
            this.XrTableCell60.Text = "XrTableCell60";
            this.XrTableCell60.Weight = 1.2009426359479D;
            // 
            // XrTableCell61
            // 
            this.XrTableCell61.Dpi = 254F;
            this.XrTableCell61.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderTrashes].[Item].[UoM]")});
            this.XrTableCell61.Name = "XrTableCell61";
            this.XrTableCell61.StylePriority.UseTextAlignment = false;
            this.XrTableCell61.Text = "XrTableCell61";
            this.XrTableCell61.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell61.Weight = 0.299555644154048D;
            // 
            // XrTableCell62
            // 
            this.XrTableCell62.Dpi = 254F;
            this.XrTableCell62.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderTrashes].[QTYPlanned]")});
            this.XrTableCell62.Name = "XrTableCell62";
            this.XrTableCell62.StylePriority.UseTextAlignment = false;
            this.XrTableCell62.Text = "XrTableCell62";
            this.XrTableCell62.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell62.TextFormatString = "{0:n4}";
            this.XrTableCell62.Weight = 0.270913888997575D;
            // 
            // XrTableCell63
            // 
            this.XrTableCell63.Dpi = 254F;
            this.XrTableCell63.Name = "XrTableCell63";
            this.XrTableCell63.Weight = 0.324111686151787D;
            // 
            // XrTableCell64
            // 
            this.XrTableCell64.Dpi = 254F;
            this.XrTableCell64.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrderTrashes].[DestSite].[SiteCode]")});
            this.XrTableCell64.Name = "XrTableCell64";
            this.XrTableCell64.StylePriority.UseTextAlignment = false;
            this.XrTableCell64.Text = "XrTableCell64";
            this.XrTableCell64.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell64.Weight = 0.405307224163303D;
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable1});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 148F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1,
            this.GroupHeader1});
            this.DetailReport.Dpi = 254F;
            this.DetailReport.Level = 1;
            this.DetailReport.Name = "DetailReport";
            this.DetailReport.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable4});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 192F;
            this.Detail1.Name = "Detail1";
            this.Detail1.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("OperationSequence", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // ReportCaption
            // 
            this.ReportCaption.Name = "ReportCaption";
            this.ReportCaption.Visible = false;
            // 
            // CompanyName
            // 
            this.CompanyName.Name = "CompanyName";
            this.CompanyName.Visible = false;
            // 
            // popupMenu1
            // 
            this.popupMenu1.Name = "popupMenu1";
            // 
            // PrintoutOrder
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.PageHeader,
            this.PageFooter,
            this.DetailReport,
            this.DetailReport2,
            this.DetailReport1,
            this.TopMarginBand1,
            this.BottomMarginBand1});
            this.DisplayName = "Zlecenie produkcyjne";
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(155F, 155F, 89F, 46F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] {
            this.ReportCaption,
            this.CompanyName});
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.2";
            ((System.ComponentModel.ISupportInitialize)(this.XrTable6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
