/*
 * Defines a DevExpress report that prints one record on A4 paper, measured in tenths of a
 * millimetre (Dpi 254, so a width of 1958 is about 196 mm). The report header binds root fields
 * such as ReceiptCode, Item.ItemName, UnitPrice and the Summary totals into two bordered tables.
 * Four DetailReportBands then print child collections, each with a black caption row and column
 * headings above its detail rows. Their Level values fix the print order: waste (0), materials
 * (1), operations (2), costs (3). A signature block closes the report, and a footer on every page
 * shows the product name and the page info.
 */
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.Core.Application;
using System.Collections.Generic;
using System.ComponentModel;

namespace Manufacture.UI
{
    public class PrintoutReceipt : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// InitializeComponent must run first because it creates XrLabel58; calling SetPageFooter
        /// before it would dereference a null field.
        /// </summary>
        public PrintoutReceipt()
        {
            this.InitializeComponent();
            this.SetPageFooter();
        }

        /// <summary>
        /// Joins the two resource strings with a single space, so "A" and "1.0" give "A 1.0". The
        /// method is public, so the footer text can be set again after construction.
        /// </summary>
        public void SetPageFooter()
        {
            this.XrLabel58.Text = ApplicationLineResources.FullProductName + " " + ApplicationLineResources.ProductVersion;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run safely when no component container was ever created.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // base.Dispose runs whether or not disposing is true, so the XtraReport base class
            // always gets its own cleanup.
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.XrLabel7 = new DevExpress.XtraReports.UI.XRLabel();
            this.FieldCaption = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PageInfo = new DevExpress.XtraReports.UI.XRControlStyle();
            this.Title = new DevExpress.XtraReports.UI.XRControlStyle();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.XrLabel48 = new DevExpress.XtraReports.UI.XRLabel();
            this.DataField = new DevExpress.XtraReports.UI.XRControlStyle();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.XrPageInfo2 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.XrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.XrLabel30 = new DevExpress.XtraReports.UI.XRLabel();
            this.XrLabel28 = new DevExpress.XtraReports.UI.XRLabel();
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.XrTable2 = new DevExpress.XtraReports.UI.XRTable();
            this.XrTableRow4 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell7 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell9 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow5 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell12 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell13 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow6 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell11 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell14 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTable1 = new DevExpress.XtraReports.UI.XRTable();
            this.XrTableRow3 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell3 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell8 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell2 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell10 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow7 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell15 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell17 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell18 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell19 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow8 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell21 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell22 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell23 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell24 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell25 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell26 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow10 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell16 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell28 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell29 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell31 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell32 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell20 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow9 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell27 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell30 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrLabel31 = new DevExpress.XtraReports.UI.XRLabel();
            this.XrPageInfo4 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.XrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.PageFooter1 = new DevExpress.XtraReports.UI.PageFooterBand();
            this.XrLabel58 = new DevExpress.XtraReports.UI.XRLabel();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.label9 = new DevExpress.XtraReports.UI.XRLabel();
            this.label6 = new DevExpress.XtraReports.UI.XRLabel();
            this.label8 = new DevExpress.XtraReports.UI.XRLabel();
            this.label5 = new DevExpress.XtraReports.UI.XRLabel();
            this.label7 = new DevExpress.XtraReports.UI.XRLabel();
            this.label4 = new DevExpress.XtraReports.UI.XRLabel();
            this.ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            this.XrTableCell71 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell74 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell70 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell69 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell73 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow19 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell72 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow20 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTable8 = new DevExpress.XtraReports.UI.XRTable();
            this.GroupHeader4 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.XrTableCell77 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell76 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell79 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell75 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell78 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow21 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTable9 = new DevExpress.XtraReports.UI.XRTable();
            this.Detail4 = new DevExpress.XtraReports.UI.DetailBand();
            this.DetailReport3 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.XrTableCell60 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell62 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell59 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell58 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell61 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow16 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell63 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow17 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTable6 = new DevExpress.XtraReports.UI.XRTable();
            this.GroupHeader3 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.XrTableCell66 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell65 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell68 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell64 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell67 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow18 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTable7 = new DevExpress.XtraReports.UI.XRTable();
            this.Detail3 = new DevExpress.XtraReports.UI.DetailBand();
            this.DetailReport2 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.xrTableCell89 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell82 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableRow23 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell42 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell40 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell36 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell45 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell35 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell43 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell38 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell37 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow11 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell39 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow14 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTable3 = new DevExpress.XtraReports.UI.XRTable();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrTableCell88 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell81 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableRow22 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell56 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell51 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell49 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell52 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell55 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell48 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell54 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell57 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow15 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTable4 = new DevExpress.XtraReports.UI.XRTable();
            this.Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            this.DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.XrTableCell41 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell47 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell34 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell46 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableCell33 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow12 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTableCell53 = new DevExpress.XtraReports.UI.XRTableCell();
            this.XrTableRow13 = new DevExpress.XtraReports.UI.XRTableRow();
            this.XrTable5 = new DevExpress.XtraReports.UI.XRTable();
            this.GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.tableCell3 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            this.tableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.table1 = new DevExpress.XtraReports.UI.XRTable();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.table1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // XrLabel7
            // 
            this.XrLabel7.Dpi = 254F;
            this.XrLabel7.Font = new DevExpress.Drawing.DXFont("Tahoma", 20F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrLabel7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(132)))), ((int)(((byte)(105)))));
            this.XrLabel7.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrLabel7.Name = "XrLabel7";
            this.XrLabel7.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrLabel7.SizeF = new System.Drawing.SizeF(1334F, 106F);
            this.XrLabel7.StyleName = "Title";
            this.XrLabel7.StylePriority.UseFont = false;
            this.XrLabel7.StylePriority.UseForeColor = false;
            this.XrLabel7.Text = "Karta technologiczna";
            this.XrLabel7.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // FieldCaption
            // 
            this.FieldCaption.BackColor = System.Drawing.Color.White;
            this.FieldCaption.BorderColor = System.Drawing.SystemColors.ControlText;
            this.FieldCaption.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.FieldCaption.BorderWidth = 1F;
            this.FieldCaption.Font = new DevExpress.Drawing.DXFont("Arial", 10F, DevExpress.Drawing.DXFontStyle.Bold);
            this.FieldCaption.ForeColor = System.Drawing.Color.Black;
            this.FieldCaption.Name = "FieldCaption";
            // 
            // PageInfo
            // 
            this.PageInfo.BackColor = System.Drawing.Color.White;
            this.PageInfo.BorderColor = System.Drawing.SystemColors.ControlText;
            this.PageInfo.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.PageInfo.BorderWidth = 1F;
            this.PageInfo.Font = new DevExpress.Drawing.DXFont("Arial", 9F);
            this.PageInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.PageInfo.Name = "PageInfo";
            // 
            // Title
            // 
            this.Title.BackColor = System.Drawing.Color.White;
            this.Title.BorderColor = System.Drawing.SystemColors.ControlText;
            this.Title.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.Title.BorderWidth = 1F;
            this.Title.Font = new DevExpress.Drawing.DXFont("Tahoma", 24F, DevExpress.Drawing.DXFontStyle.Bold);
            this.Title.ForeColor = System.Drawing.Color.Teal;
            this.Title.Name = "Title";
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 51F;
            this.BottomMargin.Name = "BottomMargin";
            // 
            // XrLabel48
            // 
            this.XrLabel48.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "ProductionReceiptCosts.QTY")});
            this.XrLabel48.Dpi = 254F;
            this.XrLabel48.Font = new DevExpress.Drawing.DXFont("Tahoma", 8F);
            this.XrLabel48.LocationFloat = new DevExpress.Utils.PointFloat(1143F, 0F);
            this.XrLabel48.Name = "XrLabel48";
            this.XrLabel48.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            this.XrLabel48.SizeF = new System.Drawing.SizeF(254F, 42F);
            this.XrLabel48.Text = "XrLabel22";
            // 
            // DataField
            // 
            this.DataField.BackColor = System.Drawing.Color.White;
            this.DataField.BorderColor = System.Drawing.SystemColors.ControlText;
            this.DataField.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.DataField.BorderWidth = 1F;
            this.DataField.Font = new DevExpress.Drawing.DXFont("Arial", 10F);
            this.DataField.ForeColor = System.Drawing.SystemColors.ControlText;
            this.DataField.Name = "DataField";
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // TopMarginBand1
            // 
            this.TopMarginBand1.Dpi = 254F;
            this.TopMarginBand1.HeightF = 112F;
            this.TopMarginBand1.Name = "TopMarginBand1";
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrPageInfo2,
            this.XrPageInfo1});
            this.PageFooter.Dpi = 254F;
            this.PageFooter.HeightF = 64F;
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.PageFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // XrPageInfo2
            // 
            this.XrPageInfo2.Dpi = 254F;
            this.XrPageInfo2.Font = new DevExpress.Drawing.DXFont("Tahoma", 8F);
            this.XrPageInfo2.LocationFloat = new DevExpress.Utils.PointFloat(1651F, 0F);
            this.XrPageInfo2.Name = "XrPageInfo2";
            this.XrPageInfo2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            this.XrPageInfo2.SizeF = new System.Drawing.SizeF(296F, 64F);
            this.XrPageInfo2.StylePriority.UseFont = false;
            this.XrPageInfo2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrPageInfo2.TextFormatString = "str {0} z {1}";
            // 
            // XrPageInfo1
            // 
            this.XrPageInfo1.Dpi = 254F;
            this.XrPageInfo1.Font = new DevExpress.Drawing.DXFont("Tahoma", 8F);
            this.XrPageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrPageInfo1.Name = "XrPageInfo1";
            this.XrPageInfo1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            this.XrPageInfo1.PageInfo = DevExpress.XtraPrinting.PageInfo.DateTime;
            this.XrPageInfo1.SizeF = new System.Drawing.SizeF(233F, 64F);
            this.XrPageInfo1.StylePriority.UseFont = false;
            // 
            // XrLabel30
            // 
            this.XrLabel30.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SummaryCostsConst")});
            this.XrLabel30.Dpi = 254F;
            this.XrLabel30.LocationFloat = new DevExpress.Utils.PointFloat(656F, 847F);
            this.XrLabel30.Name = "XrLabel30";
            this.XrLabel30.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            this.XrLabel30.SizeF = new System.Drawing.SizeF(402F, 64F);
            this.XrLabel30.Text = "XrLabel30";
            // 
            // XrLabel28
            // 
            this.XrLabel28.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SimulatedUnitCost")});
            this.XrLabel28.Dpi = 254F;
            this.XrLabel28.LocationFloat = new DevExpress.Utils.PointFloat(550F, 635F);
            this.XrLabel28.Name = "XrLabel28";
            this.XrLabel28.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            this.XrLabel28.SizeF = new System.Drawing.SizeF(487F, 64F);
            this.XrLabel28.Text = "XrLabel28";
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable2,
            this.XrTable1,
            this.XrLabel7});
            this.ReportHeader.Dpi = 254F;
            this.ReportHeader.Font = new DevExpress.Drawing.DXFont("Times New Roman", 8F);
            this.ReportHeader.HeightF = 698F;
            this.ReportHeader.Name = "ReportHeader";
            this.ReportHeader.StylePriority.UseTextAlignment = false;
            this.ReportHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // XrTable2
            // 
            this.XrTable2.BorderColor = System.Drawing.Color.Gray;
            this.XrTable2.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable2.Dpi = 254F;
            this.XrTable2.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F);
            this.XrTable2.LocationFloat = new DevExpress.Utils.PointFloat(1334F, 0F);
            this.XrTable2.Name = "XrTable2";
            this.XrTable2.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow4,
            this.XrTableRow5,
            this.XrTableRow6});
            this.XrTable2.SizeF = new System.Drawing.SizeF(614F, 190F);
            this.XrTable2.StylePriority.UseBorderColor = false;
            this.XrTable2.StylePriority.UseBorders = false;
            this.XrTable2.StylePriority.UseForeColor = false;
            this.XrTable2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // XrTableRow4
            // 
            this.XrTableRow4.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell7,
            this.XrTableCell9});
            this.XrTableRow4.Dpi = 254F;
            this.XrTableRow4.Name = "XrTableRow4";
            this.XrTableRow4.Weight = 0.3368421052631579D;
            // 
            // XrTableCell7
            // 
            this.XrTableCell7.Dpi = 254F;
            this.XrTableCell7.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell7.Name = "XrTableCell7";
            this.XrTableCell7.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell7.Text = "Data utworzenia";
            this.XrTableCell7.Weight = 0.48208469055374592D;
            // 
            // XrTableCell9
            // 
            this.XrTableCell9.Dpi = 254F;
            this.XrTableCell9.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell9.Name = "XrTableCell9";
            this.XrTableCell9.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell9.Text = "Data modyfikacji";
            this.XrTableCell9.Weight = 0.51791530944625408D;
            // 
            // XrTableRow5
            // 
            this.XrTableRow5.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell12,
            this.XrTableCell13});
            this.XrTableRow5.Dpi = 254F;
            this.XrTableRow5.Name = "XrTableRow5";
            this.XrTableRow5.Weight = 0.33157894736842103D;
            // 
            // XrTableCell12
            // 
            this.XrTableCell12.Dpi = 254F;
            this.XrTableCell12.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[CreateDate]")});
            this.XrTableCell12.Name = "XrTableCell12";
            this.XrTableCell12.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell12.Text = "XrTableCell12";
            this.XrTableCell12.TextFormatString = "{0:dd/MM/yyyy}";
            this.XrTableCell12.Weight = 0.48208469055374592D;
            // 
            // XrTableCell13
            // 
            this.XrTableCell13.Dpi = 254F;
            this.XrTableCell13.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ModifiedDate]")});
            this.XrTableCell13.Name = "XrTableCell13";
            this.XrTableCell13.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell13.Text = "XrTableCell13";
            this.XrTableCell13.TextFormatString = "{0:dd/MM/yyyy}";
            this.XrTableCell13.Weight = 0.51791530944625408D;
            // 
            // XrTableRow6
            // 
            this.XrTableRow6.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell11,
            this.XrTableCell14});
            this.XrTableRow6.Dpi = 254F;
            this.XrTableRow6.Name = "XrTableRow6";
            this.XrTableRow6.Weight = 0.33157894736842103D;
            // 
            // XrTableCell11
            // 
            this.XrTableCell11.Dpi = 254F;
            this.XrTableCell11.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[CreatedBy]")});
            this.XrTableCell11.Name = "XrTableCell11";
            this.XrTableCell11.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell11.Text = "XrTableCell11";
            this.XrTableCell11.TextFormatString = "{0:dd/MM/yyyy}";
            this.XrTableCell11.Weight = 0.48208469055374592D;
            // 
            // XrTableCell14
            // 
            this.XrTableCell14.Dpi = 254F;
            this.XrTableCell14.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ModifiedBy]")});
            this.XrTableCell14.Name = "XrTableCell14";
            this.XrTableCell14.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell14.Text = "XrTableCell14";
            this.XrTableCell14.TextFormatString = "{0:dd/MM/yyyy}";
            this.XrTableCell14.Weight = 0.51791530944625408D;
            // 
            // XrTable1
            // 
            this.XrTable1.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable1.Dpi = 254F;
            this.XrTable1.Font = new DevExpress.Drawing.DXFont("Tahoma", 8F);
            this.XrTable1.ForeColor = System.Drawing.Color.Black;
            this.XrTable1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 254F);
            this.XrTable1.Name = "XrTable1";
            this.XrTable1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow3,
            this.XrTableRow1,
            this.XrTableRow2,
            this.XrTableRow7,
            this.XrTableRow8,
            this.XrTableRow10,
            this.XrTableRow9});
            this.XrTable1.SizeF = new System.Drawing.SizeF(1947F, 434F);
            this.XrTable1.StylePriority.UseBorders = false;
            this.XrTable1.StylePriority.UseForeColor = false;
            // 
            // XrTableRow3
            // 
            this.XrTableRow3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.XrTableRow3.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell3,
            this.XrTableCell5,
            this.XrTableCell6,
            this.XrTableCell4});
            this.XrTableRow3.Dpi = 254F;
            this.XrTableRow3.Name = "XrTableRow3";
            this.XrTableRow3.StylePriority.UseBackColor = false;
            this.XrTableRow3.Weight = 0.14746543778801843D;
            // 
            // XrTableCell3
            // 
            this.XrTableCell3.Dpi = 254F;
            this.XrTableCell3.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell3.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell3.Name = "XrTableCell3";
            this.XrTableCell3.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell3.StylePriority.UseForeColor = false;
            this.XrTableCell3.Text = "Kod karty";
            this.XrTableCell3.Weight = 0.14124293785310738D;
            // 
            // XrTableCell5
            // 
            this.XrTableCell5.Dpi = 254F;
            this.XrTableCell5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ReceiptCode]")});
            this.XrTableCell5.Font = new DevExpress.Drawing.DXFont("Tahoma", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell5.Name = "XrTableCell5";
            this.XrTableCell5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell5.Text = "XrTableCell5";
            this.XrTableCell5.Weight = 0.402157164869029D;
            // 
            // XrTableCell6
            // 
            this.XrTableCell6.Dpi = 254F;
            this.XrTableCell6.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell6.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell6.Name = "XrTableCell6";
            this.XrTableCell6.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell6.StylePriority.UseForeColor = false;
            this.XrTableCell6.Text = "Kod towaru";
            this.XrTableCell6.Weight = 0.1196712891628147D;
            // 
            // XrTableCell4
            // 
            this.XrTableCell4.Dpi = 254F;
            this.XrTableCell4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Item.ItemCode]")});
            this.XrTableCell4.Name = "XrTableCell4";
            this.XrTableCell4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell4.Text = "XrTableCell4";
            this.XrTableCell4.Weight = 0.3369286081150493D;
            // 
            // XrTableRow1
            // 
            this.XrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell8,
            this.XrTableCell1});
            this.XrTableRow1.Dpi = 254F;
            this.XrTableRow1.Name = "XrTableRow1";
            this.XrTableRow1.Weight = 0.14746543778801843D;
            // 
            // XrTableCell8
            // 
            this.XrTableCell8.Dpi = 254F;
            this.XrTableCell8.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell8.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell8.Name = "XrTableCell8";
            this.XrTableCell8.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell8.StylePriority.UseForeColor = false;
            this.XrTableCell8.Text = "Nazwa karty";
            this.XrTableCell8.Weight = 0.14124293785310738D;
            // 
            // XrTableCell1
            // 
            this.XrTableCell1.Dpi = 254F;
            this.XrTableCell1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ReceiptName]")});
            this.XrTableCell1.Name = "XrTableCell1";
            this.XrTableCell1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell1.Text = "XrTableCell1";
            this.XrTableCell1.Weight = 0.85875706214689259D;
            // 
            // XrTableRow2
            // 
            this.XrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell2,
            this.XrTableCell10});
            this.XrTableRow2.Dpi = 254F;
            this.XrTableRow2.Name = "XrTableRow2";
            this.XrTableRow2.Weight = 0.14285714285714285D;
            // 
            // XrTableCell2
            // 
            this.XrTableCell2.Dpi = 254F;
            this.XrTableCell2.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell2.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell2.Name = "XrTableCell2";
            this.XrTableCell2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell2.StylePriority.UseForeColor = false;
            this.XrTableCell2.Text = "Nazwa towaru";
            this.XrTableCell2.Weight = 0.14124293785310738D;
            // 
            // XrTableCell10
            // 
            this.XrTableCell10.Dpi = 254F;
            this.XrTableCell10.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Item.ItemName]")});
            this.XrTableCell10.Name = "XrTableCell10";
            this.XrTableCell10.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell10.Text = "XrTableCell10";
            this.XrTableCell10.Weight = 0.85875706214689259D;
            // 
            // XrTableRow7
            // 
            this.XrTableRow7.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell15,
            this.XrTableCell17,
            this.XrTableCell18,
            this.XrTableCell19});
            this.XrTableRow7.Dpi = 254F;
            this.XrTableRow7.Name = "XrTableRow7";
            this.XrTableRow7.Weight = 0.14055299539170507D;
            // 
            // XrTableCell15
            // 
            this.XrTableCell15.Dpi = 254F;
            this.XrTableCell15.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell15.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell15.Name = "XrTableCell15";
            this.XrTableCell15.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell15.StylePriority.UseForeColor = false;
            this.XrTableCell15.Text = "JM";
            this.XrTableCell15.Weight = 0.14124293785310738D;
            // 
            // XrTableCell17
            // 
            this.XrTableCell17.Dpi = 254F;
            this.XrTableCell17.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[UoM]")});
            this.XrTableCell17.Name = "XrTableCell17";
            this.XrTableCell17.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell17.Text = "XrTableCell17";
            this.XrTableCell17.Weight = 0.15254237288135594D;
            // 
            // XrTableCell18
            // 
            this.XrTableCell18.Dpi = 254F;
            this.XrTableCell18.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell18.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell18.Name = "XrTableCell18";
            this.XrTableCell18.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell18.StylePriority.UseForeColor = false;
            this.XrTableCell18.Text = "Magazyn docelowy";
            this.XrTableCell18.Weight = 0.17411402157164871D;
            // 
            // XrTableCell19
            // 
            this.XrTableCell19.Dpi = 254F;
            this.XrTableCell19.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DestSite.SiteCode]")});
            this.XrTableCell19.Name = "XrTableCell19";
            this.XrTableCell19.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell19.Text = "XrTableCell19";
            this.XrTableCell19.Weight = 0.53210066769388827D;
            // 
            // XrTableRow8
            // 
            this.XrTableRow8.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell21,
            this.XrTableCell22,
            this.XrTableCell23,
            this.XrTableCell24,
            this.XrTableCell25,
            this.XrTableCell26});
            this.XrTableRow8.Dpi = 254F;
            this.XrTableRow8.Name = "XrTableRow8";
            this.XrTableRow8.Weight = 0.14055299539170507D;
            // 
            // XrTableCell21
            // 
            this.XrTableCell21.Dpi = 254F;
            this.XrTableCell21.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell21.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell21.Name = "XrTableCell21";
            this.XrTableCell21.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell21.StylePriority.UseForeColor = false;
            this.XrTableCell21.Text = "Cena";
            this.XrTableCell21.Weight = 0.14124293785310738D;
            // 
            // XrTableCell22
            // 
            this.XrTableCell22.Dpi = 254F;
            this.XrTableCell22.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[UnitPrice]")});
            this.XrTableCell22.Name = "XrTableCell22";
            this.XrTableCell22.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell22.StylePriority.UseTextAlignment = false;
            this.XrTableCell22.Text = "XrTableCell22";
            this.XrTableCell22.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.XrTableCell22.TextFormatString = "{0:n2}";
            this.XrTableCell22.Weight = 0.15254237288135594D;
            // 
            // XrTableCell23
            // 
            this.XrTableCell23.Dpi = 254F;
            this.XrTableCell23.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell23.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell23.Name = "XrTableCell23";
            this.XrTableCell23.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell23.StylePriority.UseForeColor = false;
            this.XrTableCell23.Text = "Pracochłonność";
            this.XrTableCell23.Weight = 0.17411402157164871D;
            // 
            // XrTableCell24
            // 
            this.XrTableCell24.Dpi = 254F;
            this.XrTableCell24.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Workhours]")});
            this.XrTableCell24.Name = "XrTableCell24";
            this.XrTableCell24.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell24.StylePriority.UseTextAlignment = false;
            this.XrTableCell24.Text = "XrTableCell24";
            this.XrTableCell24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.XrTableCell24.Weight = 0.19517205957883882D;
            // 
            // XrTableCell25
            // 
            this.XrTableCell25.Dpi = 254F;
            this.XrTableCell25.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell25.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell25.Name = "XrTableCell25";
            this.XrTableCell25.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell25.StylePriority.UseForeColor = false;
            this.XrTableCell25.Text = "JM";
            this.XrTableCell25.Weight = 0.14124293785310738D;
            // 
            // XrTableCell26
            // 
            this.XrTableCell26.Dpi = 254F;
            this.XrTableCell26.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[WorkUnit]")});
            this.XrTableCell26.Name = "XrTableCell26";
            this.XrTableCell26.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell26.Text = "XrTableCell26";
            this.XrTableCell26.Weight = 0.19568567026194144D;
            // 
            // XrTableRow10
            // 
            this.XrTableRow10.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell16,
            this.XrTableCell28,
            this.XrTableCell29,
            this.XrTableCell31,
            this.XrTableCell32,
            this.XrTableCell20});
            this.XrTableRow10.Dpi = 254F;
            this.XrTableRow10.Name = "XrTableRow10";
            this.XrTableRow10.Weight = 0.14055299539170507D;
            // 
            // XrTableCell16
            // 
            this.XrTableCell16.Dpi = 254F;
            this.XrTableCell16.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell16.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell16.Name = "XrTableCell16";
            this.XrTableCell16.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell16.StylePriority.UseForeColor = false;
            this.XrTableCell16.Text = "Koszt symul.";
            this.XrTableCell16.Weight = 0.14124293785310738D;
            // 
            // XrTableCell28
            // 
            this.XrTableCell28.Dpi = 254F;
            this.XrTableCell28.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SummaryTotal]")});
            this.XrTableCell28.Name = "XrTableCell28";
            this.XrTableCell28.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell28.StylePriority.UseTextAlignment = false;
            this.XrTableCell28.Text = "XrTableCell28";
            this.XrTableCell28.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.XrTableCell28.TextFormatString = "{0:n2}";
            this.XrTableCell28.Weight = 0.15254237288135594D;
            // 
            // XrTableCell29
            // 
            this.XrTableCell29.Dpi = 254F;
            this.XrTableCell29.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell29.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell29.Name = "XrTableCell29";
            this.XrTableCell29.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell29.StylePriority.UseFont = false;
            this.XrTableCell29.StylePriority.UseForeColor = false;
            this.XrTableCell29.Text = "Materiały";
            this.XrTableCell29.Weight = 0.17411402157164871D;
            // 
            // XrTableCell31
            // 
            this.XrTableCell31.Dpi = 254F;
            this.XrTableCell31.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SummaryStock]")});
            this.XrTableCell31.Name = "XrTableCell31";
            this.XrTableCell31.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell31.StylePriority.UseTextAlignment = false;
            this.XrTableCell31.Text = "XrTableCell31";
            this.XrTableCell31.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.XrTableCell31.TextFormatString = "{0:n2}";
            this.XrTableCell31.Weight = 0.19517205957883882D;
            // 
            // XrTableCell32
            // 
            this.XrTableCell32.Dpi = 254F;
            this.XrTableCell32.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell32.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell32.Name = "XrTableCell32";
            this.XrTableCell32.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell32.StylePriority.UseForeColor = false;
            this.XrTableCell32.Text = "Operacje";
            this.XrTableCell32.Weight = 0.14124293785310738D;
            // 
            // XrTableCell20
            // 
            this.XrTableCell20.Dpi = 254F;
            this.XrTableCell20.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SummaryOperationFlex]")});
            this.XrTableCell20.Name = "XrTableCell20";
            this.XrTableCell20.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell20.StylePriority.UseTextAlignment = false;
            this.XrTableCell20.Text = "XrTableCell20";
            this.XrTableCell20.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.XrTableCell20.TextFormatString = "{0:n2}";
            this.XrTableCell20.Weight = 0.19568567026194144D;
            // 
            // XrTableRow9
            // 
            this.XrTableRow9.BackColor = System.Drawing.Color.WhiteSmoke;
            this.XrTableRow9.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell27,
            this.XrTableCell30});
            this.XrTableRow9.Dpi = 254F;
            this.XrTableRow9.Name = "XrTableRow9";
            this.XrTableRow9.StylePriority.UseBackColor = false;
            this.XrTableRow9.Weight = 0.14055299539170507D;
            // 
            // XrTableCell27
            // 
            this.XrTableCell27.Dpi = 254F;
            this.XrTableCell27.Font = new DevExpress.Drawing.DXFont("Tahoma", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell27.ForeColor = System.Drawing.Color.Black;
            this.XrTableCell27.Name = "XrTableCell27";
            this.XrTableCell27.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell27.StylePriority.UseForeColor = false;
            this.XrTableCell27.Text = "Uwagi";
            this.XrTableCell27.Weight = 0.14124293785310738D;
            // 
            // XrTableCell30
            // 
            this.XrTableCell30.Dpi = 254F;
            this.XrTableCell30.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Comments]")});
            this.XrTableCell30.Font = new DevExpress.Drawing.DXFont("Tahoma", 9.75F);
            this.XrTableCell30.Multiline = true;
            this.XrTableCell30.Name = "XrTableCell30";
            this.XrTableCell30.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrTableCell30.Text = "XrTableCell30";
            this.XrTableCell30.Weight = 0.85875706214689259D;
            // 
            // XrLabel31
            // 
            this.XrLabel31.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SummaryCostsFlex")});
            this.XrLabel31.Dpi = 254F;
            this.XrLabel31.LocationFloat = new DevExpress.Utils.PointFloat(275F, 995F);
            this.XrLabel31.Name = "XrLabel31";
            this.XrLabel31.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            this.XrLabel31.SizeF = new System.Drawing.SizeF(339F, 64F);
            this.XrLabel31.Text = "XrLabel31";
            // 
            // XrPageInfo4
            // 
            this.XrPageInfo4.Dpi = 254F;
            this.XrPageInfo4.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrPageInfo4.LocationFloat = new DevExpress.Utils.PointFloat(1778F, 12.50004F);
            this.XrPageInfo4.Name = "XrPageInfo4";
            this.XrPageInfo4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrPageInfo4.SizeF = new System.Drawing.SizeF(169F, 42F);
            this.XrPageInfo4.StylePriority.UseFont = false;
            // 
            // XrLine1
            // 
            this.XrLine1.Dpi = 254F;
            this.XrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrLine1.Name = "XrLine1";
            this.XrLine1.SizeF = new System.Drawing.SizeF(1948F, 7.645833F);
            // 
            // PageFooter1
            // 
            this.PageFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrLabel58,
            this.XrPageInfo4,
            this.XrLine1});
            this.PageFooter1.Dpi = 254F;
            this.PageFooter1.HeightF = 64F;
            this.PageFooter1.Name = "PageFooter1";
            // 
            // XrLabel58
            // 
            this.XrLabel58.Dpi = 254F;
            this.XrLabel58.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrLabel58.LocationFloat = new DevExpress.Utils.PointFloat(21.00005F, 12.49988F);
            this.XrLabel58.Name = "XrLabel58";
            this.XrLabel58.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.XrLabel58.SizeF = new System.Drawing.SizeF(1137.875F, 42F);
            this.XrLabel58.StylePriority.UseFont = false;
            // 
            // PageHeader
            // 
            this.PageHeader.Dpi = 254F;
            this.PageHeader.Font = new DevExpress.Drawing.DXFont("Tahoma", 9.75F);
            this.PageHeader.HeightF = 0F;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.PageHeader.PrintOn = DevExpress.XtraReports.UI.PrintOnPages.NotWithReportFooter;
            this.PageHeader.StylePriority.UseTextAlignment = false;
            this.PageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label9.Dpi = 254F;
            this.label9.Font = new DevExpress.Drawing.DXFont("Tahoma", 8F);
            this.label9.LocationFloat = new DevExpress.Utils.PointFloat(1587.5F, 131.75F);
            this.label9.Name = "label9";
            this.label9.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label9.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.label9.StylePriority.UseBorders = false;
            this.label9.StylePriority.UseFont = false;
            this.label9.Text = "data i podpis";
            // 
            // label6
            // 
            this.label6.Dpi = 254F;
            this.label6.LocationFloat = new DevExpress.Utils.PointFloat(1587.5F, 31.75002F);
            this.label6.Name = "label6";
            this.label6.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label6.SizeF = new System.Drawing.SizeF(254F, 42.00002F);
            this.label6.Text = "Zatwierdził:";
            // 
            // label8
            // 
            this.label8.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label8.Dpi = 254F;
            this.label8.Font = new DevExpress.Drawing.DXFont("Tahoma", 8F);
            this.label8.LocationFloat = new DevExpress.Utils.PointFloat(987.5F, 131.75F);
            this.label8.Name = "label8";
            this.label8.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label8.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.label8.StylePriority.UseBorders = false;
            this.label8.StylePriority.UseFont = false;
            this.label8.Text = "data i popis";
            // 
            // label5
            // 
            this.label5.Dpi = 254F;
            this.label5.LocationFloat = new DevExpress.Utils.PointFloat(987.5F, 31.75002F);
            this.label5.Name = "label5";
            this.label5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label5.SizeF = new System.Drawing.SizeF(254F, 42.00002F);
            this.label5.Text = "Sprawdził:";
            // 
            // label7
            // 
            this.label7.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label7.Dpi = 254F;
            this.label7.Font = new DevExpress.Drawing.DXFont("Tahoma", 8F);
            this.label7.LocationFloat = new DevExpress.Utils.PointFloat(112.5F, 131.75F);
            this.label7.Name = "label7";
            this.label7.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label7.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.label7.StylePriority.UseBorders = false;
            this.label7.StylePriority.UseFont = false;
            this.label7.Text = "data i podpis";
            // 
            // label4
            // 
            this.label4.Dpi = 254F;
            this.label4.LocationFloat = new DevExpress.Utils.PointFloat(112.5F, 31.75002F);
            this.label4.Name = "label4";
            this.label4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label4.SizeF = new System.Drawing.SizeF(254F, 42.00002F);
            this.label4.Text = "Opracował: ";
            // 
            // ReportFooter
            // 
            this.ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label4,
            this.label7,
            this.label5,
            this.label8,
            this.label6,
            this.label9});
            this.ReportFooter.Dpi = 254F;
            this.ReportFooter.HeightF = 215.17F;
            this.ReportFooter.Name = "ReportFooter";
            // 
            // XrTableCell71
            // 
            this.XrTableCell71.Dpi = 254F;
            this.XrTableCell71.Name = "XrTableCell71";
            this.XrTableCell71.StylePriority.UseTextAlignment = false;
            this.XrTableCell71.Text = "ID magazynu";
            this.XrTableCell71.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell71.Weight = 0.49846860643185295D;
            // 
            // XrTableCell74
            // 
            this.XrTableCell74.Dpi = 254F;
            this.XrTableCell74.Name = "XrTableCell74";
            this.XrTableCell74.StylePriority.UseTextAlignment = false;
            this.XrTableCell74.Text = "Ilość";
            this.XrTableCell74.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell74.Weight = 0.3441808777210098D;
            // 
            // XrTableCell70
            // 
            this.XrTableCell70.Dpi = 254F;
            this.XrTableCell70.Name = "XrTableCell70";
            this.XrTableCell70.StylePriority.UseTextAlignment = false;
            this.XrTableCell70.Text = "JM";
            this.XrTableCell70.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell70.Weight = 0.14663090554045327D;
            // 
            // XrTableCell69
            // 
            this.XrTableCell69.Dpi = 254F;
            this.XrTableCell69.Name = "XrTableCell69";
            this.XrTableCell69.StylePriority.UseTextAlignment = false;
            this.XrTableCell69.Text = "Nazwa";
            this.XrTableCell69.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell69.Weight = 1.4479325712984995D;
            // 
            // XrTableCell73
            // 
            this.XrTableCell73.Dpi = 254F;
            this.XrTableCell73.Name = "XrTableCell73";
            this.XrTableCell73.Text = "Kod";
            this.XrTableCell73.Weight = 0.5612556454400386D;
            // 
            // XrTableRow19
            // 
            this.XrTableRow19.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell73,
            this.XrTableCell69,
            this.XrTableCell70,
            this.XrTableCell74,
            this.XrTableCell71});
            this.XrTableRow19.Dpi = 254F;
            this.XrTableRow19.Name = "XrTableRow19";
            this.XrTableRow19.Weight = 1D;
            // 
            // XrTableCell72
            // 
            this.XrTableCell72.BackColor = System.Drawing.Color.Black;
            this.XrTableCell72.Dpi = 254F;
            this.XrTableCell72.ForeColor = System.Drawing.Color.White;
            this.XrTableCell72.Name = "XrTableCell72";
            this.XrTableCell72.StylePriority.UseBackColor = false;
            this.XrTableCell72.StylePriority.UseForeColor = false;
            this.XrTableCell72.StylePriority.UseTextAlignment = false;
            this.XrTableCell72.Text = "ODPADY";
            this.XrTableCell72.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell72.Weight = 2.998468606431853D;
            // 
            // XrTableRow20
            // 
            this.XrTableRow20.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell72});
            this.XrTableRow20.Dpi = 254F;
            this.XrTableRow20.Name = "XrTableRow20";
            this.XrTableRow20.Weight = 1D;
            // 
            // XrTable8
            // 
            this.XrTable8.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable8.Dpi = 254F;
            this.XrTable8.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTable8.LocationFloat = new DevExpress.Utils.PointFloat(0F, 18.52085F);
            this.XrTable8.Name = "XrTable8";
            this.XrTable8.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow20,
            this.XrTableRow19});
            this.XrTable8.SizeF = new System.Drawing.SizeF(1958F, 87F);
            this.XrTable8.StylePriority.UseBorders = false;
            this.XrTable8.StylePriority.UseFont = false;
            // 
            // GroupHeader4
            // 
            this.GroupHeader4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable8});
            this.GroupHeader4.Dpi = 254F;
            this.GroupHeader4.HeightF = 113.4584F;
            this.GroupHeader4.Name = "GroupHeader4";
            this.GroupHeader4.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 5, 0, 254F);
            this.GroupHeader4.StylePriority.UsePadding = false;
            // 
            // XrTableCell77
            // 
            this.XrTableCell77.Dpi = 254F;
            this.XrTableCell77.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DestSite.SiteCode]")});
            this.XrTableCell77.Name = "XrTableCell77";
            this.XrTableCell77.StylePriority.UseTextAlignment = false;
            this.XrTableCell77.Text = "XrTableCell77";
            this.XrTableCell77.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell77.Weight = 0.47855930610717506D;
            // 
            // XrTableCell76
            // 
            this.XrTableCell76.Dpi = 254F;
            this.XrTableCell76.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ItemQTY]")});
            this.XrTableCell76.Name = "XrTableCell76";
            this.XrTableCell76.StylePriority.UseTextAlignment = false;
            this.XrTableCell76.Text = "XrTableCell76";
            this.XrTableCell76.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell76.Weight = 0.36408961926038247D;
            // 
            // XrTableCell79
            // 
            this.XrTableCell79.Dpi = 254F;
            this.XrTableCell79.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ItemUoM]")});
            this.XrTableCell79.Name = "XrTableCell79";
            this.XrTableCell79.StylePriority.UseTextAlignment = false;
            this.XrTableCell79.Text = "XrTableCell79";
            this.XrTableCell79.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell79.Weight = 0.14663112378355014D;
            // 
            // XrTableCell75
            // 
            this.XrTableCell75.Dpi = 254F;
            this.XrTableCell75.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Item.ItemName]")});
            this.XrTableCell75.Name = "XrTableCell75";
            this.XrTableCell75.Text = "XrTableCell75";
            this.XrTableCell75.Weight = 1.4479326199831699D;
            // 
            // XrTableCell78
            // 
            this.XrTableCell78.Dpi = 254F;
            this.XrTableCell78.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Item.ItemCode]")});
            this.XrTableCell78.Name = "XrTableCell78";
            this.XrTableCell78.Text = "XrTableCell78";
            this.XrTableCell78.Weight = 0.56125575035988585D;
            // 
            // XrTableRow21
            // 
            this.XrTableRow21.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell78,
            this.XrTableCell75,
            this.XrTableCell79,
            this.XrTableCell76,
            this.XrTableCell77});
            this.XrTableRow21.Dpi = 254F;
            this.XrTableRow21.Name = "XrTableRow21";
            this.XrTableRow21.Weight = 1D;
            // 
            // XrTable9
            // 
            this.XrTable9.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable9.Dpi = 254F;
            this.XrTable9.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrTable9.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrTable9.Name = "XrTable9";
            this.XrTable9.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow21});
            this.XrTable9.SizeF = new System.Drawing.SizeF(1958F, 46.99999F);
            this.XrTable9.StylePriority.UseBorders = false;
            this.XrTable9.StylePriority.UseFont = false;
            // 
            // Detail4
            // 
            this.Detail4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable9});
            this.Detail4.Dpi = 254F;
            this.Detail4.HeightF = 46.99999F;
            this.Detail4.Name = "Detail4";
            // 
            // DetailReport3
            // 
            this.DetailReport3.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail4,
            this.GroupHeader4});
            this.DetailReport3.Dpi = 254F;
            this.DetailReport3.Level = 0;
            this.DetailReport3.Name = "DetailReport3";
            this.DetailReport3.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // XrTableCell60
            // 
            this.XrTableCell60.Dpi = 254F;
            this.XrTableCell60.Name = "XrTableCell60";
            this.XrTableCell60.StylePriority.UseTextAlignment = false;
            this.XrTableCell60.Text = "Uwagi";
            this.XrTableCell60.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell60.Weight = 1.0535986459062432D;
            // 
            // XrTableCell62
            // 
            this.XrTableCell62.Dpi = 254F;
            this.XrTableCell62.Name = "XrTableCell62";
            this.XrTableCell62.StylePriority.UseTextAlignment = false;
            this.XrTableCell62.Text = "JM";
            this.XrTableCell62.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell62.Weight = 0.2909647882896245D;
            // 
            // XrTableCell59
            // 
            this.XrTableCell59.Dpi = 254F;
            this.XrTableCell59.Name = "XrTableCell59";
            this.XrTableCell59.StylePriority.UseTextAlignment = false;
            this.XrTableCell59.Text = "Ilość";
            this.XrTableCell59.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell59.Weight = 0.38897397496916598D;
            // 
            // XrTableCell58
            // 
            this.XrTableCell58.Dpi = 254F;
            this.XrTableCell58.Name = "XrTableCell58";
            this.XrTableCell58.StylePriority.UseTextAlignment = false;
            this.XrTableCell58.Text = "Nazwa";
            this.XrTableCell58.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell58.Weight = 0.8759571911413713D;
            // 
            // XrTableCell61
            // 
            this.XrTableCell61.Dpi = 254F;
            this.XrTableCell61.Name = "XrTableCell61";
            this.XrTableCell61.StylePriority.UseTextAlignment = false;
            this.XrTableCell61.Text = "Kod";
            this.XrTableCell61.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell61.Weight = 0.38897400612545D;
            // 
            // XrTableRow16
            // 
            this.XrTableRow16.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell61,
            this.XrTableCell58,
            this.XrTableCell59,
            this.XrTableCell62,
            this.XrTableCell60});
            this.XrTableRow16.Dpi = 254F;
            this.XrTableRow16.Name = "XrTableRow16";
            this.XrTableRow16.Weight = 1D;
            // 
            // XrTableCell63
            // 
            this.XrTableCell63.BackColor = System.Drawing.Color.Black;
            this.XrTableCell63.Dpi = 254F;
            this.XrTableCell63.Font = new DevExpress.Drawing.DXFont("Arial", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTableCell63.ForeColor = System.Drawing.Color.White;
            this.XrTableCell63.Name = "XrTableCell63";
            this.XrTableCell63.StylePriority.UseBackColor = false;
            this.XrTableCell63.StylePriority.UseFont = false;
            this.XrTableCell63.StylePriority.UseForeColor = false;
            this.XrTableCell63.StylePriority.UseTextAlignment = false;
            this.XrTableCell63.Text = "KOSZTY";
            this.XrTableCell63.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell63.Weight = 2.998468606431853D;
            // 
            // XrTableRow17
            // 
            this.XrTableRow17.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell63});
            this.XrTableRow17.Dpi = 254F;
            this.XrTableRow17.Name = "XrTableRow17";
            this.XrTableRow17.Weight = 1D;
            // 
            // XrTable6
            // 
            this.XrTable6.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable6.Dpi = 254F;
            this.XrTable6.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTable6.LocationFloat = new DevExpress.Utils.PointFloat(0F, 23.81252F);
            this.XrTable6.Name = "XrTable6";
            this.XrTable6.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow17,
            this.XrTableRow16});
            this.XrTable6.SizeF = new System.Drawing.SizeF(1958F, 87F);
            this.XrTable6.StylePriority.UseBorders = false;
            this.XrTable6.StylePriority.UseFont = false;
            // 
            // GroupHeader3
            // 
            this.GroupHeader3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable6});
            this.GroupHeader3.Dpi = 254F;
            this.GroupHeader3.HeightF = 116.1042F;
            this.GroupHeader3.Name = "GroupHeader3";
            // 
            // XrTableCell66
            // 
            this.XrTableCell66.Dpi = 254F;
            this.XrTableCell66.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Comments]")});
            this.XrTableCell66.Name = "XrTableCell66";
            this.XrTableCell66.Text = "XrTableCell66";
            this.XrTableCell66.Weight = 1.0535985013492015D;
            // 
            // XrTableCell65
            // 
            this.XrTableCell65.Dpi = 254F;
            this.XrTableCell65.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[UoM]")});
            this.XrTableCell65.Name = "XrTableCell65";
            this.XrTableCell65.StylePriority.UseTextAlignment = false;
            this.XrTableCell65.Text = "XrTableCell65";
            this.XrTableCell65.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell65.Weight = 0.2909646350608154D;
            // 
            // XrTableCell68
            // 
            this.XrTableCell68.Dpi = 254F;
            this.XrTableCell68.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[QTY]")});
            this.XrTableCell68.Name = "XrTableCell68";
            this.XrTableCell68.StylePriority.UseTextAlignment = false;
            this.XrTableCell68.Text = "XrTableCell68";
            this.XrTableCell68.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell68.Weight = 0.3889740225743489D;
            // 
            // XrTableCell64
            // 
            this.XrTableCell64.Dpi = 254F;
            this.XrTableCell64.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Cost.Name]")});
            this.XrTableCell64.Name = "XrTableCell64";
            this.XrTableCell64.StylePriority.UseTextAlignment = false;
            this.XrTableCell64.Text = "XrTableCell64";
            this.XrTableCell64.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell64.Weight = 0.87595723793544488D;
            // 
            // XrTableCell67
            // 
            this.XrTableCell67.Dpi = 254F;
            this.XrTableCell67.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Cost.Code]")});
            this.XrTableCell67.Name = "XrTableCell67";
            this.XrTableCell67.StylePriority.UseTextAlignment = false;
            this.XrTableCell67.Text = "XrTableCell67";
            this.XrTableCell67.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell67.Weight = 0.388974022574349D;
            // 
            // XrTableRow18
            // 
            this.XrTableRow18.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell67,
            this.XrTableCell64,
            this.XrTableCell68,
            this.XrTableCell65,
            this.XrTableCell66});
            this.XrTableRow18.Dpi = 254F;
            this.XrTableRow18.Name = "XrTableRow18";
            this.XrTableRow18.Weight = 1D;
            // 
            // XrTable7
            // 
            this.XrTable7.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable7.Dpi = 254F;
            this.XrTable7.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrTable7.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrTable7.Name = "XrTable7";
            this.XrTable7.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow18});
            this.XrTable7.SizeF = new System.Drawing.SizeF(1958F, 47F);
            this.XrTable7.StylePriority.UseBorders = false;
            this.XrTable7.StylePriority.UseFont = false;
            // 
            // Detail3
            // 
            this.Detail3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable7});
            this.Detail3.Dpi = 254F;
            this.Detail3.HeightF = 47F;
            this.Detail3.Name = "Detail3";
            this.Detail3.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("ItemCode", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // DetailReport2
            // 
            this.DetailReport2.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail3,
            this.GroupHeader3});
            this.DetailReport2.Dpi = 254F;
            this.DetailReport2.Level = 3;
            this.DetailReport2.Name = "DetailReport2";
            this.DetailReport2.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 5, 0, 254F);
            this.DetailReport2.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // xrTableCell89
            // 
            this.xrTableCell89.Dpi = 254F;
            this.xrTableCell89.Name = "xrTableCell89";
            this.xrTableCell89.Text = "Uwagi";
            this.xrTableCell89.Weight = 2.4150068105475575D;
            // 
            // xrTableCell82
            // 
            this.xrTableCell82.Dpi = 254F;
            this.xrTableCell82.Name = "xrTableCell82";
            this.xrTableCell82.StylePriority.UseTextAlignment = false;
            this.xrTableCell82.Text = "Narzędzia";
            this.xrTableCell82.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.xrTableCell82.Weight = 0.58346104813353007D;
            // 
            // xrTableRow23
            // 
            this.xrTableRow23.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell82,
            this.xrTableCell89});
            this.xrTableRow23.Dpi = 254F;
            this.xrTableRow23.Name = "xrTableRow23";
            this.xrTableRow23.Weight = 1D;
            // 
            // XrTableCell42
            // 
            this.XrTableCell42.Dpi = 254F;
            this.XrTableCell42.Name = "XrTableCell42";
            this.XrTableCell42.StylePriority.UseTextAlignment = false;
            this.XrTableCell42.Text = "Stanowisko";
            this.XrTableCell42.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell42.Weight = 0.77325700509248435D;
            // 
            // XrTableCell40
            // 
            this.XrTableCell40.Dpi = 254F;
            this.XrTableCell40.Name = "XrTableCell40";
            this.XrTableCell40.StylePriority.UseTextAlignment = false;
            this.XrTableCell40.Text = "Gniazdo";
            this.XrTableCell40.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell40.Weight = 0.57130570471982848D;
            // 
            // XrTableCell36
            // 
            this.XrTableCell36.Dpi = 254F;
            this.XrTableCell36.Name = "XrTableCell36";
            this.XrTableCell36.StylePriority.UseTextAlignment = false;
            this.XrTableCell36.Text = "JM";
            this.XrTableCell36.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell36.Weight = 0.15390514886877496D;
            // 
            // XrTableCell45
            // 
            this.XrTableCell45.Dpi = 254F;
            this.XrTableCell45.Name = "XrTableCell45";
            this.XrTableCell45.StylePriority.UseTextAlignment = false;
            this.XrTableCell45.Text = "Tpz";
            this.XrTableCell45.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell45.Weight = 0.17075029223036391D;
            // 
            // XrTableCell35
            // 
            this.XrTableCell35.Dpi = 254F;
            this.XrTableCell35.Name = "XrTableCell35";
            this.XrTableCell35.StylePriority.UseTextAlignment = false;
            this.XrTableCell35.Text = "Ti";
            this.XrTableCell35.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell35.Weight = 0.1944870030627247D;
            // 
            // XrTableCell43
            // 
            this.XrTableCell43.Dpi = 254F;
            this.XrTableCell43.Name = "XrTableCell43";
            this.XrTableCell43.StylePriority.UseTextAlignment = false;
            this.XrTableCell43.Text = "Nazwa";
            this.XrTableCell43.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell43.Weight = 0.55130165657338147D;
            // 
            // XrTableCell38
            // 
            this.XrTableCell38.Dpi = 254F;
            this.XrTableCell38.Name = "XrTableCell38";
            this.XrTableCell38.Text = "Kod";
            this.XrTableCell38.Weight = 0.45329255718988066D;
            // 
            // xrTableCell37
            // 
            this.xrTableCell37.Dpi = 254F;
            this.xrTableCell37.Name = "xrTableCell37";
            this.xrTableCell37.StylePriority.UseTextAlignment = false;
            this.xrTableCell37.Text = "Nr";
            this.xrTableCell37.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrTableCell37.Weight = 0.13016849094364932D;
            // 
            // XrTableRow11
            // 
            this.XrTableRow11.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell37,
            this.XrTableCell38,
            this.XrTableCell43,
            this.XrTableCell35,
            this.XrTableCell45,
            this.XrTableCell36,
            this.XrTableCell40,
            this.XrTableCell42});
            this.XrTableRow11.Dpi = 254F;
            this.XrTableRow11.Name = "XrTableRow11";
            this.XrTableRow11.Weight = 1D;
            // 
            // XrTableCell39
            // 
            this.XrTableCell39.BackColor = System.Drawing.Color.Black;
            this.XrTableCell39.Dpi = 254F;
            this.XrTableCell39.Font = new DevExpress.Drawing.DXFont("Arial", 9F, DevExpress.Drawing.DXFontStyle.Bold, DevExpress.Drawing.DXGraphicsUnit.Point, new DevExpress.Drawing.DXFontAdditionalProperty[] {
            new DevExpress.Drawing.DXFontAdditionalProperty("GdiCharSet", ((byte)(238)))});
            this.XrTableCell39.ForeColor = System.Drawing.Color.White;
            this.XrTableCell39.Name = "XrTableCell39";
            this.XrTableCell39.StylePriority.UseBackColor = false;
            this.XrTableCell39.StylePriority.UseFont = false;
            this.XrTableCell39.StylePriority.UseForeColor = false;
            this.XrTableCell39.StylePriority.UseTextAlignment = false;
            this.XrTableCell39.Text = "OPERACJE";
            this.XrTableCell39.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.XrTableCell39.Weight = 2.9984678586810873D;
            // 
            // XrTableRow14
            // 
            this.XrTableRow14.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell39});
            this.XrTableRow14.Dpi = 254F;
            this.XrTableRow14.Name = "XrTableRow14";
            this.XrTableRow14.Weight = 1D;
            // 
            // XrTable3
            // 
            this.XrTable3.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable3.Dpi = 254F;
            this.XrTable3.Font = new DevExpress.Drawing.DXFont("Arial", 9F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTable3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 18.52081F);
            this.XrTable3.Name = "XrTable3";
            this.XrTable3.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow14,
            this.XrTableRow11,
            this.xrTableRow23});
            this.XrTable3.SizeF = new System.Drawing.SizeF(1958F, 127.5F);
            this.XrTable3.StylePriority.UseBorders = false;
            this.XrTable3.StylePriority.UseFont = false;
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable3});
            this.GroupHeader1.Dpi = 254F;
            this.GroupHeader1.HeightF = 146.0208F;
            this.GroupHeader1.KeepTogether = true;
            this.GroupHeader1.Name = "GroupHeader1";
            this.GroupHeader1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 5, 0, 254F);
            this.GroupHeader1.RepeatEveryPage = true;
            this.GroupHeader1.StylePriority.UsePadding = false;
            // 
            // xrTableCell88
            // 
            this.xrTableCell88.Dpi = 254F;
            this.xrTableCell88.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Comments]")});
            this.xrTableCell88.Name = "xrTableCell88";
            this.xrTableCell88.Weight = 6.2086604563846289D;
            // 
            // xrTableCell81
            // 
            this.xrTableCell81.Dpi = 254F;
            this.xrTableCell81.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ToolID.Name]")});
            this.xrTableCell81.Name = "xrTableCell81";
            this.xrTableCell81.StylePriority.UseTextAlignment = false;
            this.xrTableCell81.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.xrTableCell81.Weight = 1.4999999999999991D;
            // 
            // xrTableRow22
            // 
            this.xrTableRow22.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell81,
            this.xrTableCell88});
            this.xrTableRow22.Dpi = 254F;
            this.xrTableRow22.Name = "xrTableRow22";
            this.xrTableRow22.Weight = 1D;
            // 
            // XrTableCell56
            // 
            this.XrTableCell56.Dpi = 254F;
            this.XrTableCell56.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Machine.Code]")});
            this.XrTableCell56.Name = "XrTableCell56";
            this.XrTableCell56.StylePriority.UseTextAlignment = false;
            this.XrTableCell56.Text = "XrTableCell56";
            this.XrTableCell56.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell56.Weight = 1.9879420417306026D;
            // 
            // XrTableCell51
            // 
            this.XrTableCell51.Dpi = 254F;
            this.XrTableCell51.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[MachineCenter.Code]")});
            this.XrTableCell51.Name = "XrTableCell51";
            this.XrTableCell51.StylePriority.UseTextAlignment = false;
            this.XrTableCell51.Text = "XrTableCell51";
            this.XrTableCell51.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell51.Weight = 1.4687499107170168D;
            // 
            // XrTableCell49
            // 
            this.XrTableCell49.Dpi = 254F;
            this.XrTableCell49.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[UnitTimeUoM]")});
            this.XrTableCell49.Name = "XrTableCell49";
            this.XrTableCell49.StylePriority.UseTextAlignment = false;
            this.XrTableCell49.Text = "XrTableCell49";
            this.XrTableCell49.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.XrTableCell49.Weight = 0.3956695316344739D;
            // 
            // XrTableCell52
            // 
            this.XrTableCell52.Dpi = 254F;
            this.XrTableCell52.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SetupTime]")});
            this.XrTableCell52.Name = "XrTableCell52";
            this.XrTableCell52.StylePriority.UseTextAlignment = false;
            this.XrTableCell52.Text = "XrTableCell52";
            this.XrTableCell52.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell52.TextFormatString = "{0:n4}";
            this.XrTableCell52.Weight = 0.43897613765686501D;
            // 
            // XrTableCell55
            // 
            this.XrTableCell55.Dpi = 254F;
            this.XrTableCell55.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[UnitTime]")});
            this.XrTableCell55.Name = "XrTableCell55";
            this.XrTableCell55.StylePriority.UseTextAlignment = false;
            this.XrTableCell55.Text = "XrTableCell55";
            this.XrTableCell55.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell55.TextFormatString = "{0:n4}";
            this.XrTableCell55.Weight = 0.5D;
            // 
            // XrTableCell48
            // 
            this.XrTableCell48.Dpi = 254F;
            this.XrTableCell48.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Operation.OperationName]")});
            this.XrTableCell48.Name = "XrTableCell48";
            this.XrTableCell48.StylePriority.UseTextAlignment = false;
            this.XrTableCell48.Text = "XrTableCell48";
            this.XrTableCell48.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell48.Weight = 1.41732283464567D;
            // 
            // XrTableCell54
            // 
            this.XrTableCell54.Dpi = 254F;
            this.XrTableCell54.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Operation.OperationCode]")});
            this.XrTableCell54.Name = "XrTableCell54";
            this.XrTableCell54.Text = "XrTableCell54";
            this.XrTableCell54.Weight = 1.16535433070866D;
            // 
            // XrTableCell57
            // 
            this.XrTableCell57.Dpi = 254F;
            this.XrTableCell57.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[OperationSequence]")});
            this.XrTableCell57.Name = "XrTableCell57";
            this.XrTableCell57.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 3, 0, 0, 254F);
            this.XrTableCell57.StylePriority.UsePadding = false;
            this.XrTableCell57.StylePriority.UseTextAlignment = false;
            this.XrTableCell57.Text = "XrTableCell57";
            this.XrTableCell57.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.XrTableCell57.Weight = 0.33464566929133859D;
            // 
            // XrTableRow15
            // 
            this.XrTableRow15.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell57,
            this.XrTableCell54,
            this.XrTableCell48,
            this.XrTableCell55,
            this.XrTableCell52,
            this.XrTableCell49,
            this.XrTableCell51,
            this.XrTableCell56});
            this.XrTableRow15.Dpi = 254F;
            this.XrTableRow15.Name = "XrTableRow15";
            this.XrTableRow15.Weight = 1D;
            // 
            // XrTable4
            // 
            this.XrTable4.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable4.Dpi = 254F;
            this.XrTable4.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.XrTable4.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.XrTable4.Name = "XrTable4";
            this.XrTable4.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow15,
            this.xrTableRow22});
            this.XrTable4.SizeF = new System.Drawing.SizeF(1958F, 94F);
            this.XrTable4.StylePriority.UseBorders = false;
            this.XrTable4.StylePriority.UseFont = false;
            // 
            // Detail2
            // 
            this.Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable4});
            this.Detail2.Dpi = 254F;
            this.Detail2.Font = new DevExpress.Drawing.DXFont("Times New Roman", 9.75F);
            this.Detail2.HeightF = 94F;
            this.Detail2.KeepTogether = true;
            this.Detail2.KeepTogetherWithDetailReports = true;
            this.Detail2.Name = "Detail2";
            this.Detail2.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("OperationSequence", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2,
            this.GroupHeader1});
            this.DetailReport1.Dpi = 254F;
            this.DetailReport1.Level = 2;
            this.DetailReport1.Name = "DetailReport1";
            this.DetailReport1.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // XrTableCell41
            // 
            this.XrTableCell41.Dpi = 254F;
            this.XrTableCell41.Name = "XrTableCell41";
            this.XrTableCell41.Text = "Magazyn";
            this.XrTableCell41.Weight = 0.20010184424206911D;
            // 
            // XrTableCell47
            // 
            this.XrTableCell47.Dpi = 254F;
            this.XrTableCell47.Name = "XrTableCell47";
            this.XrTableCell47.Text = "Ilość";
            this.XrTableCell47.Weight = 0.1026458444831164D;
            // 
            // XrTableCell34
            // 
            this.XrTableCell34.Dpi = 254F;
            this.XrTableCell34.Name = "XrTableCell34";
            this.XrTableCell34.Text = "JM";
            this.XrTableCell34.Weight = 0.06950717625287595D;
            // 
            // XrTableCell46
            // 
            this.XrTableCell46.Dpi = 254F;
            this.XrTableCell46.Name = "XrTableCell46";
            this.XrTableCell46.StylePriority.UseTextAlignment = false;
            this.XrTableCell46.Text = "Nazwa";
            this.XrTableCell46.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.XrTableCell46.Weight = 0.43274742290287569D;
            // 
            // XrTableCell33
            // 
            this.XrTableCell33.Dpi = 254F;
            this.XrTableCell33.Name = "XrTableCell33";
            this.XrTableCell33.Text = "Kod";
            this.XrTableCell33.Weight = 0.194486998346092D;
            // 
            // XrTableRow12
            // 
            this.XrTableRow12.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell33,
            this.XrTableCell46,
            this.XrTableCell34,
            this.XrTableCell47,
            this.XrTableCell41});
            this.XrTableRow12.Dpi = 254F;
            this.XrTableRow12.Name = "XrTableRow12";
            this.XrTableRow12.Weight = 6D;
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
            this.XrTableCell53.Weight = 0.99948928622702923D;
            // 
            // XrTableRow13
            // 
            this.XrTableRow13.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.XrTableCell53});
            this.XrTableRow13.Dpi = 254F;
            this.XrTableRow13.Name = "XrTableRow13";
            this.XrTableRow13.Weight = 6D;
            // 
            // XrTable5
            // 
            this.XrTable5.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.XrTable5.Dpi = 254F;
            this.XrTable5.Font = new DevExpress.Drawing.DXFont("Arial", 8F, DevExpress.Drawing.DXFontStyle.Bold);
            this.XrTable5.LocationFloat = new DevExpress.Utils.PointFloat(0F, 13.22914F);
            this.XrTable5.Name = "XrTable5";
            this.XrTable5.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.XrTableRow13,
            this.XrTableRow12});
            this.XrTable5.SizeF = new System.Drawing.SizeF(1958F, 85.00001F);
            this.XrTable5.StylePriority.UseBorders = false;
            this.XrTable5.StylePriority.UseFont = false;
            this.XrTable5.StylePriority.UseTextAlignment = false;
            this.XrTable5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // GroupHeader2
            // 
            this.GroupHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.XrTable5});
            this.GroupHeader2.Dpi = 254F;
            this.GroupHeader2.HeightF = 108.8125F;
            this.GroupHeader2.Name = "GroupHeader2";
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
            this.tableCell3.Weight = 0.60075347455320003D;
            // 
            // tableCell1
            // 
            this.tableCell1.Dpi = 254F;
            this.tableCell1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ItemQTY]")});
            this.tableCell1.Name = "tableCell1";
            this.tableCell1.StylePriority.UseTextAlignment = false;
            this.tableCell1.Text = "tableCell1";
            this.tableCell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.tableCell1.Weight = 0.30816714789275002D;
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
            this.tableCell5.Weight = 0.20867712003389999D;
            // 
            // tableCell4
            // 
            this.tableCell4.Dpi = 254F;
            this.tableCell4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Item.ItemName]")});
            this.tableCell4.Name = "tableCell4";
            this.tableCell4.Text = "tableCell4";
            this.tableCell4.Weight = 1.2992096843859299D;
            // 
            // tableCell6
            // 
            this.tableCell6.Dpi = 254F;
            this.tableCell6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Item.ItemCode]")});
            this.tableCell6.Name = "tableCell6";
            this.tableCell6.Text = "tableCell6";
            this.tableCell6.Weight = 0.58389583002052638D;
            // 
            // tableRow1
            // 
            this.tableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell6,
            this.tableCell4,
            this.tableCell5,
            this.tableCell1,
            this.tableCell3});
            this.tableRow1.Dpi = 254F;
            this.tableRow1.Name = "tableRow1";
            this.tableRow1.Weight = 1D;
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
            this.table1.SizeF = new System.Drawing.SizeF(1958F, 47.62498F);
            this.table1.StylePriority.UseBorders = false;
            this.table1.StylePriority.UseFont = false;
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table1});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 47.62498F;
            this.Detail1.Name = "Detail1";
            this.Detail1.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("LP", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1,
            this.GroupHeader2});
            this.DetailReport.Dpi = 254F;
            this.DetailReport.Level = 1;
            this.DetailReport.Name = "DetailReport";
            this.DetailReport.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // PrintoutReceipt
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.PageHeader,
            this.DetailReport,
            this.ReportHeader,
            this.DetailReport1,
            this.DetailReport2,
            this.DetailReport3,
            this.BottomMargin,
            this.TopMarginBand1,
            this.PageFooter1,
            this.ReportFooter});
            this.DisplayName = "Karta technologiczna";
            this.Dpi = 254F;
            this.ExportOptions.Xls.SheetName = "Sheet1";
            this.Font = new DevExpress.Drawing.DXFont("Tahoma", 9.75F);
            this.Margins = new DevExpress.Drawing.DXMargins(71F, 71F, 112F, 51F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.Title,
            this.FieldCaption,
            this.PageInfo,
            this.DataField});
            this.Version = "18.2";
            this.Watermark.TextTransparency = 136;
            ((System.ComponentModel.ISupportInitialize)(this.XrTable2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.XrTable5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        #region Auto-generated 
        /// <summary>
        /// Component container released by Dispose; the layout code never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        internal XRLabel XrLabel7;
        internal BottomMarginBand BottomMargin;
        internal XRLabel XrLabel48;
        /// <summary>
        /// The root detail band has zero height, so the root record prints nothing here; its fields
        /// appear only through ReportHeader.
        /// </summary>
        internal DetailBand Detail;
        internal TopMarginBand TopMarginBand1;
        internal PageFooterBand PageFooter;
        internal XRPageInfo XrPageInfo2;
        internal XRPageInfo XrPageInfo1;
        internal XRLabel XrLabel30;
        internal XRLabel XrLabel28;
        /// <summary>
        /// Holds the title and the two header tables whose expression bindings read fields of the
        /// root record.
        /// </summary>
        internal ReportHeaderBand ReportHeader;
        internal XRLabel XrLabel31;
        internal XRPageInfo XrPageInfo4;
        internal XRLine XrLine1;
        /// <summary>
        /// This is the page footer band added to Bands; it carries XrLabel58, a page-info control
        /// and a top separator line.
        /// </summary>
        internal PageFooterBand PageFooter1;
        /// <summary>
        /// Filled by SetPageFooter rather than by a data binding, so its text is the same on every
        /// page.
        /// </summary>
        internal XRLabel XrLabel58;
        private XRControlStyle FieldCaption;
        private XRControlStyle PageInfo;
        private XRControlStyle Title;
        private XRControlStyle DataField;
        internal XRTable XrTable2;
        internal XRTableRow XrTableRow4;
        internal XRTableCell XrTableCell7;
        internal XRTableCell XrTableCell9;
        internal XRTableRow XrTableRow5;
        internal XRTableCell XrTableCell12;
        internal XRTableCell XrTableCell13;
        internal XRTableRow XrTableRow6;
        internal XRTableCell XrTableCell11;
        internal XRTableCell XrTableCell14;
        internal XRTable XrTable1;
        internal XRTableRow XrTableRow3;
        internal XRTableCell XrTableCell3;
        internal XRTableCell XrTableCell5;
        internal XRTableCell XrTableCell6;
        internal XRTableCell XrTableCell4;
        internal XRTableRow XrTableRow1;
        internal XRTableCell XrTableCell8;
        internal XRTableCell XrTableCell1;
        internal XRTableRow XrTableRow2;
        internal XRTableCell XrTableCell2;
        internal XRTableCell XrTableCell10;
        internal XRTableRow XrTableRow7;
        internal XRTableCell XrTableCell15;
        internal XRTableCell XrTableCell17;
        internal XRTableCell XrTableCell18;
        internal XRTableCell XrTableCell19;
        internal XRTableRow XrTableRow8;
        internal XRTableCell XrTableCell21;
        internal XRTableCell XrTableCell22;
        internal XRTableCell XrTableCell23;
        internal XRTableCell XrTableCell24;
        internal XRTableCell XrTableCell25;
        internal XRTableCell XrTableCell26;
        internal XRTableRow XrTableRow10;
        internal XRTableCell XrTableCell16;
        internal XRTableCell XrTableCell28;
        internal XRTableCell XrTableCell29;
        internal XRTableCell XrTableCell31;
        internal XRTableCell XrTableCell32;
        internal XRTableCell XrTableCell20;
        internal XRTableRow XrTableRow9;
        internal XRTableCell XrTableCell27;
        internal XRTableCell XrTableCell30;
        /// <summary>
        /// Zero height, and PrintOn NotWithReportFooter keeps it off the page that holds the
        /// signature block.
        /// </summary>
        internal PageHeaderBand PageHeader;
        internal XRLabel label9;
        internal XRLabel label6;
        internal XRLabel label8;
        internal XRLabel label5;
        internal XRLabel label7;
        internal XRLabel label4;
        /// <summary>
        /// Three caption labels with top-bordered signature lines below them, printed once after
        /// all detail reports.
        /// </summary>
        internal ReportFooterBand ReportFooter;
        internal XRTableCell XrTableCell71;
        internal XRTableCell XrTableCell74;
        internal XRTableCell XrTableCell70;
        internal XRTableCell XrTableCell69;
        internal XRTableCell XrTableCell73;
        internal XRTableRow XrTableRow19;
        internal XRTableCell XrTableCell72;
        internal XRTableRow XrTableRow20;
        internal XRTable XrTable8;
        internal GroupHeaderBand GroupHeader4;
        internal XRTableCell XrTableCell77;
        internal XRTableCell XrTableCell76;
        internal XRTableCell XrTableCell79;
        internal XRTableCell XrTableCell75;
        internal XRTableCell XrTableCell78;
        internal XRTableRow XrTableRow21;
        internal XRTable XrTable9;
        internal DetailBand Detail4;
        /// <summary>
        /// Level 0 makes the waste list print first. PrintOnEmptyDataSource false drops the whole
        /// section, heading included, when it has no rows.
        /// </summary>
        internal DetailReportBand DetailReport3;
        internal XRTableCell XrTableCell60;
        internal XRTableCell XrTableCell62;
        internal XRTableCell XrTableCell59;
        internal XRTableCell XrTableCell58;
        internal XRTableCell XrTableCell61;
        internal XRTableRow XrTableRow16;
        internal XRTableCell XrTableCell63;
        internal XRTableRow XrTableRow17;
        internal XRTable XrTable6;
        internal GroupHeaderBand GroupHeader3;
        internal XRTableCell XrTableCell66;
        internal XRTableCell XrTableCell65;
        internal XRTableCell XrTableCell68;
        internal XRTableCell XrTableCell64;
        internal XRTableCell XrTableCell67;
        internal XRTableRow XrTableRow18;
        internal XRTable XrTable7;
        internal DetailBand Detail3;
        /// <summary>
        /// Level 3 puts costs last; Detail3 sorts these rows by ItemCode ascending.
        /// </summary>
        internal DetailReportBand DetailReport2;
        private XRTableCell xrTableCell89;
        private XRTableCell xrTableCell82;
        private XRTableRow xrTableRow23;
        internal XRTableCell XrTableCell42;
        internal XRTableCell XrTableCell40;
        internal XRTableCell XrTableCell36;
        internal XRTableCell XrTableCell45;
        internal XRTableCell XrTableCell35;
        internal XRTableCell XrTableCell43;
        internal XRTableCell XrTableCell38;
        private XRTableCell xrTableCell37;
        internal XRTableRow XrTableRow11;
        internal XRTableCell XrTableCell39;
        internal XRTableRow XrTableRow14;
        internal XRTable XrTable3;
        /// <summary>
        /// RepeatEveryPage reprints the operations headings on each page the list spans, and
        /// KeepTogether stops the three heading rows from splitting.
        /// </summary>
        internal GroupHeaderBand GroupHeader1;
        private XRTableCell xrTableCell88;
        private XRTableCell xrTableCell81;
        private XRTableRow xrTableRow22;
        internal XRTableCell XrTableCell56;
        internal XRTableCell XrTableCell51;
        internal XRTableCell XrTableCell49;
        internal XRTableCell XrTableCell52;
        internal XRTableCell XrTableCell55;
        internal XRTableCell XrTableCell48;
        internal XRTableCell XrTableCell54;
        internal XRTableCell XrTableCell57;
        internal XRTableRow XrTableRow15;
        internal XRTable XrTable4;
        /// <summary>
        /// Each operation has two table rows: the codes and times row, then the tool and comments
        /// row. KeepTogether holds them on one page, and the rows are sorted by OperationSequence
        /// ascending.
        /// </summary>
        internal DetailBand Detail2;
        /// <summary>
        /// Level 2 places operations after materials and before costs; the section is skipped when
        /// its source is empty.
        /// </summary>
        internal DetailReportBand DetailReport1;
        internal XRTableCell XrTableCell41;
        internal XRTableCell XrTableCell47;
        internal XRTableCell XrTableCell34;
        internal XRTableCell XrTableCell46;
        internal XRTableCell XrTableCell33;
        internal XRTableRow XrTableRow12;
        internal XRTableCell XrTableCell53;
        internal XRTableRow XrTableRow13;
        internal XRTable XrTable5;
        internal GroupHeaderBand GroupHeader2;
        internal XRTableCell tableCell3;
        internal XRTableCell tableCell1;
        internal XRTableCell tableCell5;
        internal XRTableCell tableCell4;
        internal XRTableCell tableCell6;
        internal XRTableRow tableRow1;
        internal XRTable table1;
        internal DetailBand Detail1;
        /// <summary>
        /// Level 1 materials section. Detail1 orders its rows by LP ascending and shows source
        /// site, quantity and unit per item.
        /// </summary>
        internal DetailReportBand DetailReport;
        #endregion
    }
}
