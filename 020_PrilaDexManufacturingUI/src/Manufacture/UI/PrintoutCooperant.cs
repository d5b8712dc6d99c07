/*
 * Builds a printable A4 external-service order as a DevExpress report, laid out entirely in code
 * in tenths of a millimetre. One binding source feeds the main band and two nested detail reports.
 * The main detail band prints the cooperant's shortcut, tax number and name plus the Opis
 * parameter. Level 0 lists the selected order items sorted by LP, level 1 lists the selected
 * operations sorted by OperationSequence, and each nested report is skipped when its data is
 * empty. The constructor builds the layout before it fills the footer label with the product name
 * and version.
 */
using DevExpress.XtraBars;
using PrilaDex.Manufacturing.Core.Application;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Manufacture.UI
{
    public class PrintoutCooperant : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// InitializeComponent creates XrLabel3, so SetPageFooter has to run after it; in the other
        /// order the label is still null and the assignment throws.
        /// </summary>
        public PrintoutCooperant()
        {
            InitializeComponent();
            SetPageFooter();
        }

        /// <summary>
        /// Overwrites the footer label text, so calling it again later just reads the current
        /// product name and version from ApplicationLineResources again.
        /// </summary>
        public void SetPageFooter()
        {
            XrLabel3.Text = ApplicationLineResources.FullProductName + " " + ApplicationLineResources.ProductVersion;
        }

        /// <summary>
        /// The container holds xcSource and popupMenu1, both created with it, so they are released
        /// here only when disposing is true.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        internal DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        internal DevExpress.XtraReports.UI.XRTable XrTable4;
        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow7;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell24;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell28;
        internal DevExpress.XtraReports.UI.XRTable XrTable5;
        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow13;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell53;
        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow12;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell20;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell46;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell34;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell47;
        internal DevExpress.XtraReports.UI.XRTable table1;
        internal DevExpress.XtraReports.UI.XRTableRow tableRow1;
        internal DevExpress.XtraReports.UI.XRTableCell tableCell6;
        internal DevExpress.XtraReports.UI.XRTableCell tableCell4;
        internal DevExpress.XtraReports.UI.XRTableCell tableCell5;
        internal DevExpress.XtraReports.UI.XRTableCell tableCell1;
        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow4;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell15;
        internal DevExpress.XtraReports.UI.BottomMarginBand BottomMarginBand1;
        internal DevExpress.XtraReports.UI.TopMarginBand TopMarginBand1;
        internal DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        internal DevExpress.XtraReports.UI.XRLabel XrLabel2;
        internal DevExpress.XtraReports.UI.XRTable XrTable2;
        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow5;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell17;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell18;
        internal DevExpress.XtraReports.UI.XRLabel XrLabel1;
        internal DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader2;
        internal DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        internal DevExpress.XtraReports.UI.DetailBand Detail2;
        internal DevExpress.XtraReports.UI.DetailBand Detail;
        internal DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        internal DevExpress.XtraReports.UI.DetailBand Detail1;
        internal DevExpress.XtraReports.UI.XRPageInfo XrPageInfo4;
        internal DevExpress.XtraReports.UI.XRLine XrLine1;
        /// <summary>
        /// Both parameters have Visible set to false, which keeps them out of the parameter prompt.
        /// </summary>
        internal DevExpress.XtraReports.Parameters.Parameter ReportCaption;
        internal DevExpress.XtraReports.Parameters.Parameter CompanyName;
        internal DevExpress.XtraReports.UI.XRLabel XrLabel3;
        private PopupMenu popupMenu1;
        internal DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        internal DevExpress.XtraReports.UI.XRTable XrTable3;
        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow11;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell29;
        internal DevExpress.XtraReports.UI.XRTableRow XrTableRow6;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell36;
        internal DevExpress.XtraReports.UI.XRTableCell XrTableCell22;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        /// <summary>
        /// DataWystawienia feeds the date label in the page header through ?DataWystawienia, and
        /// Opis fills the description row of the detail band through ?Opis.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter DataWystawienia;
        private DevExpress.XtraReports.Parameters.Parameter DataOdbioru;
        private DevExpress.XtraReports.Parameters.Parameter Opis;
        internal DevExpress.XtraReports.UI.XRTable xrTable1;
        internal DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        internal DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        internal DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        internal DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        internal DevExpress.XtraReports.UI.XRTable xrTable6;
        internal DevExpress.XtraReports.UI.XRTableRow xrTableRow3;
        internal DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        internal DevExpress.XtraReports.UI.XRTableRow xrTableRow8;
        internal DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell8;
        internal DevExpress.XtraReports.UI.XRTableCell xrTableCell10;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow9;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell11;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell12;
        /// <summary>
        /// BeginInit and EndInit bracket the setup so each table, the binding source and the report
        /// apply their settings once, after all children exist. Page width 2100 minus margins of
        /// 155 on each side leaves 1790, the width of the main tables. Cell widths inside a row
        /// follow their Weight shares; for example, 0.25 of a 1.0 total takes a quarter of the row.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            XrLabel3 = new DevExpress.XtraReports.UI.XRLabel();
            XrPageInfo4 = new DevExpress.XtraReports.UI.XRPageInfo();
            XrLine1 = new DevExpress.XtraReports.UI.XRLine();
            XrTable4 = new DevExpress.XtraReports.UI.XRTable();
            XrTableRow7 = new DevExpress.XtraReports.UI.XRTableRow();
            XrTableCell24 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTableCell28 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTable5 = new DevExpress.XtraReports.UI.XRTable();
            XrTableRow13 = new DevExpress.XtraReports.UI.XRTableRow();
            XrTableCell53 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTableRow12 = new DevExpress.XtraReports.UI.XRTableRow();
            XrTableCell20 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTableCell46 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTableCell34 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTableCell47 = new DevExpress.XtraReports.UI.XRTableCell();
            table1 = new DevExpress.XtraReports.UI.XRTable();
            tableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            tableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            tableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell2 = new DevExpress.XtraReports.UI.XRTableCell();
            tableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            tableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTableRow4 = new DevExpress.XtraReports.UI.XRTableRow();
            XrTableCell15 = new DevExpress.XtraReports.UI.XRTableCell();
            BottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            TopMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            XrLabel2 = new DevExpress.XtraReports.UI.XRLabel();
            XrTable2 = new DevExpress.XtraReports.UI.XRTable();
            XrTableRow5 = new DevExpress.XtraReports.UI.XRTableRow();
            XrTableCell17 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTableCell18 = new DevExpress.XtraReports.UI.XRTableCell();
            XrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            xcSource = new System.Windows.Forms.BindingSource(components);
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            xrTable6 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow3 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow8 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell8 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell10 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow9 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell11 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell12 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable1 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell3 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            XrTable3 = new DevExpress.XtraReports.UI.XRTable();
            XrTableRow11 = new DevExpress.XtraReports.UI.XRTableRow();
            XrTableCell29 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTableRow6 = new DevExpress.XtraReports.UI.XRTableRow();
            XrTableCell36 = new DevExpress.XtraReports.UI.XRTableCell();
            XrTableCell22 = new DevExpress.XtraReports.UI.XRTableCell();
            ReportCaption = new DevExpress.XtraReports.Parameters.Parameter();
            CompanyName = new DevExpress.XtraReports.Parameters.Parameter();
            popupMenu1 = new DevExpress.XtraBars.PopupMenu(components);
            DataWystawienia = new DevExpress.XtraReports.Parameters.Parameter();
            DataOdbioru = new DevExpress.XtraReports.Parameters.Parameter();
            Opis = new DevExpress.XtraReports.Parameters.Parameter();
            ((System.ComponentModel.ISupportInitialize)XrTable4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)XrTable5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)table1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)XrTable2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)xcSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)xrTable6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)xrTable1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)XrTable3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenu1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            //
            //PageFooter
            //
            PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { XrLabel3, XrPageInfo4, XrLine1 });
            PageFooter.Dpi = 254.0F;
            PageFooter.HeightF = 71.10419F;
            PageFooter.Name = "PageFooter";
            PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254.0F);
            PageFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            //
            //XrLabel3
            //
            XrLabel3.Dpi = 254.0F;
            XrLabel3.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F);
            XrLabel3.LocationFloat = new DevExpress.Utils.PointFloat(13.54504F, 13.49998F);
            XrLabel3.Name = "XrLabel3";
            XrLabel3.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254.0F);
            XrLabel3.SizeF = new System.Drawing.SizeF(987.5082F, 42.0F);
            XrLabel3.StylePriority.UseFont = false;
            //
            //XrPageInfo4
            //
            XrPageInfo4.Dpi = 254.0F;
            XrPageInfo4.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F);
            XrPageInfo4.LocationFloat = new DevExpress.Utils.PointFloat(1597.0F, 13.49998F);
            XrPageInfo4.Name = "XrPageInfo4";
            XrPageInfo4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254.0F);
            XrPageInfo4.SizeF = new System.Drawing.SizeF(168.9998F, 41.00008F);
            XrPageInfo4.StylePriority.UseFont = false;
            XrPageInfo4.StylePriority.UseTextAlignment = false;
            XrPageInfo4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            //
            //XrLine1
            //
            XrLine1.Dpi = 254.0F;
            XrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0.0F, 0.0F);
            XrLine1.Name = "XrLine1";
            XrLine1.SizeF = new System.Drawing.SizeF(1766.0F, 13.22915F);
            //
            //XrTable4
            //
            XrTable4.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            XrTable4.Dpi = 254.0F;
            XrTable4.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F);
            XrTable4.LocationFloat = new DevExpress.Utils.PointFloat(0.0F, 0.0F);
            XrTable4.Name = "XrTable4";
            XrTable4.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { XrTableRow7 });
            XrTable4.SizeF = new System.Drawing.SizeF(1766.0F, 63.33506F);
            XrTable4.StylePriority.UseBorders = false;
            XrTable4.StylePriority.UseFont = false;
            XrTable4.StylePriority.UseTextAlignment = false;
            XrTable4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            //
            //XrTableRow7
            //
            XrTableRow7.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { XrTableCell24, XrTableCell28 });
            XrTableRow7.Dpi = 254.0F;
            XrTableRow7.Name = "XrTableRow7";
            XrTableRow7.Weight = 6.0d;
            //
            //XrTableCell24
            //
            XrTableCell24.BackColor =  System.Drawing.Color.Transparent;
            XrTableCell24.Dpi = 254.0F;
            XrTableCell24.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedOperations].[Operation].[OperationCode]") });
            XrTableCell24.Name = "XrTableCell24";
            XrTableCell24.StylePriority.UseBackColor = false;
            XrTableCell24.StylePriority.UseTextAlignment = false;
            XrTableCell24.Text = "XrTableCell24";
            XrTableCell24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            XrTableCell24.Weight = 0.6618773946360152D;
            //
            //XrTableCell28
            //
            XrTableCell28.BackColor =  System.Drawing.Color.Transparent;
            XrTableCell28.Dpi = 254.0F;
            XrTableCell28.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedOperations].[Operation].[OperationName]") });
            XrTableCell28.Name = "XrTableCell28";
            XrTableCell28.StylePriority.UseBackColor = false;
            XrTableCell28.Text = "XrTableCell28";
            XrTableCell28.TextFormatString = "{0:n4}";
            XrTableCell28.Weight = 0.338122605363984D;
            //
            //XrTable5
            //
            XrTable5.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            XrTable5.Dpi = 254.0F;
            XrTable5.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F, DevExpress.Drawing.DXFontStyle.Bold);
            XrTable5.LocationFloat = new DevExpress.Utils.PointFloat(0.0F, 0.0F);
            XrTable5.Name = "XrTable5";
            XrTable5.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { XrTableRow13, XrTableRow12 });
            XrTable5.SizeF = new System.Drawing.SizeF(1790.0F, 85.0F);
            XrTable5.StylePriority.UseBorders = false;
            XrTable5.StylePriority.UseFont = false;
            XrTable5.StylePriority.UseTextAlignment = false;
            XrTable5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            //
            //XrTableRow13
            //
            XrTableRow13.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { XrTableCell53 });
            XrTableRow13.Dpi = 254.0F;
            XrTableRow13.Name = "XrTableRow13";
            XrTableRow13.Weight = 6.0d;
            //
            //XrTableCell53
            //
            XrTableCell53.BackColor =  System.Drawing.Color.Black;
            XrTableCell53.Dpi = 254.0F;
            XrTableCell53.Font = new DevExpress.Drawing.DXFont("Arial", 9.0F, DevExpress.Drawing.DXFontStyle.Bold);
            XrTableCell53.ForeColor =  System.Drawing.Color.White;
            XrTableCell53.Name = "XrTableCell53";
            XrTableCell53.StylePriority.UseBackColor = false;
            XrTableCell53.StylePriority.UseFont = false;
            XrTableCell53.StylePriority.UseForeColor = false;
            XrTableCell53.StylePriority.UseTextAlignment = false;
            XrTableCell53.Text = "MATERIAŁY I PÓŁPRODUKTY";
            XrTableCell53.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            XrTableCell53.Weight = 1.0d;
            //
            //XrTableRow12
            //
            XrTableRow12.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { XrTableCell20, XrTableCell46, xrTableCell1, XrTableCell34, XrTableCell47 });
            XrTableRow12.Dpi = 254.0F;
            XrTableRow12.Name = "XrTableRow12";
            XrTableRow12.Weight = 6.0d;
            //
            //XrTableCell20
            //
            XrTableCell20.Dpi = 254.0F;
            XrTableCell20.Name = "XrTableCell20";
            XrTableCell20.Text = "Kod";
            XrTableCell20.Weight = 0.25209307929499014D;
            //
            //XrTableCell46
            //
            XrTableCell46.Dpi = 254.0F;
            XrTableCell46.Name = "XrTableCell46";
            XrTableCell46.StylePriority.UseTextAlignment = false;
            XrTableCell46.Text = "Nazwa";
            XrTableCell46.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            XrTableCell46.Weight = 0.24679710959265935D;
            //
            //xrTableCell1
            //
            xrTableCell1.Dpi = 254.0F;
            xrTableCell1.Multiline = true;
            xrTableCell1.Name = "xrTableCell1";
            xrTableCell1.StylePriority.UseTextAlignment = false;
            xrTableCell1.Text = "Opis";
            xrTableCell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            xrTableCell1.Weight = 0.5950468698738972D;
            //
            //XrTableCell34
            //
            XrTableCell34.Dpi = 254.0F;
            XrTableCell34.Name = "XrTableCell34";
            XrTableCell34.Text = "JM";
            XrTableCell34.Weight = 0.10388627748877788D;
            //
            //XrTableCell47
            //
            XrTableCell47.Dpi = 254.0F;
            XrTableCell47.Name = "XrTableCell47";
            XrTableCell47.Text = "Ilość plan";
            XrTableCell47.Weight = 0.12603438587474822D;
            //
            //table1
            //
            table1.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            table1.Dpi = 254.0F;
            table1.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F);
            table1.LocationFloat = new DevExpress.Utils.PointFloat(0.0F, 0.0F);
            table1.Name = "table1";
            table1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { tableRow1 });
            table1.SizeF = new System.Drawing.SizeF(1790.0F, 47.62498F);
            table1.StylePriority.UseBorders = false;
            table1.StylePriority.UseFont = false;
            //
            //tableRow1
            //
            tableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { tableCell6, tableCell4, xrTableCell2, tableCell5, tableCell1 });
            tableRow1.Dpi = 254.0F;
            tableRow1.Name = "tableRow1";
            tableRow1.Weight = 1.0d;
            //
            //tableCell6
            //
            tableCell6.Dpi = 254.0F;
            tableCell6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedOrderItems].[ItemCode]") });
            tableCell6.Name = "tableCell6";
            tableCell6.Text = "tableCell6";
            tableCell6.Weight = 0.8801812023367965D;
            //
            //tableCell4
            //
            tableCell4.Dpi = 254.0F;
            tableCell4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedOrderItems].[ItemName]") });
            tableCell4.Name = "tableCell4";
            tableCell4.StylePriority.UseTextAlignment = false;
            tableCell4.Text = "tableCell4";
            tableCell4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            tableCell4.Weight = 0.8616905666368653D;
            //
            //xrTableCell2
            //
            xrTableCell2.Dpi = 254.0F;
            xrTableCell2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedOrderItems].[Description]") });
            xrTableCell2.Multiline = true;
            xrTableCell2.Name = "xrTableCell2";
            xrTableCell2.StylePriority.UseTextAlignment = false;
            xrTableCell2.Text = "xrTableCell2";
            xrTableCell2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell2.Weight = 2.077601310815097D;
            //
            //tableCell5
            //
            tableCell5.Dpi = 254.0F;
            tableCell5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedOrderItems].[ItemUoM]") });
            tableCell5.Name = "tableCell5";
            tableCell5.StylePriority.UseTextAlignment = false;
            tableCell5.Text = "tableCell5";
            tableCell5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            tableCell5.Weight = 0.3627185980826012D;
            //
            //tableCell1
            //
            tableCell1.Dpi = 254.0F;
            tableCell1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedOrderItems].[Qty]") });
            tableCell1.Name = "tableCell1";
            tableCell1.StylePriority.UseTextAlignment = false;
            tableCell1.Text = "tableCell1";
            tableCell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            tableCell1.TextFormatString = "{0:n4}";
            tableCell1.Weight = 0.44004825790144797D;
            //
            //XrTableRow4
            //
            XrTableRow4.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { XrTableCell15 });
            XrTableRow4.Dpi = 254.0F;
            XrTableRow4.Name = "XrTableRow4";
            XrTableRow4.Weight = 4.01574803149606d;
            //
            //XrTableCell15
            //
            XrTableCell15.Dpi = 254.0F;
            XrTableCell15.Font = new DevExpress.Drawing.DXFont("Arial", 16.0F, DevExpress.Drawing.DXFontStyle.Bold);
            XrTableCell15.Name = "XrTableCell15";
            XrTableCell15.StylePriority.UseFont = false;
            XrTableCell15.Text = "Zlecenie usługi zewnętrznej";
            XrTableCell15.Weight = 1.0d;
            //
            //BottomMarginBand1
            //
            BottomMarginBand1.Dpi = 254.0F;
            BottomMarginBand1.HeightF = 46.0F;
            BottomMarginBand1.Name = "BottomMarginBand1";
            //
            //TopMarginBand1
            //
            TopMarginBand1.Dpi = 254.0F;
            TopMarginBand1.HeightF = 89.0F;
            TopMarginBand1.Name = "TopMarginBand1";
            //
            //PageHeader
            //
            PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { XrLabel2, XrTable2, XrLabel1 });
            PageHeader.Dpi = 254.0F;
            PageHeader.HeightF = 169.0F;
            PageHeader.Name = "PageHeader";
            PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254.0F);
            PageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            //
            //XrLabel2
            //
            XrLabel2.Dpi = 254.0F;
            XrLabel2.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F);
            XrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(1336.758F, 0.0F);
            XrLabel2.Name = "XrLabel2";
            XrLabel2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254.0F);
            XrLabel2.SizeF = new System.Drawing.SizeF(429.2418F, 42.0F);
            XrLabel2.StylePriority.UseFont = false;
            XrLabel2.StylePriority.UseTextAlignment = false;
            XrLabel2.Text = "Data utworzenia:";
            XrLabel2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            //
            //XrTable2
            //
            XrTable2.Dpi = 254.0F;
            XrTable2.Font = new DevExpress.Drawing.DXFont("Arial", 16.0F);
            XrTable2.ForeColor =  System.Drawing.Color.FromArgb((int)(0), (int)(132), (int)(105));
            XrTable2.LocationFloat = new DevExpress.Utils.PointFloat(0.0F, 0.0F);
            XrTable2.Name = "XrTable2";
            XrTable2.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { XrTableRow4, XrTableRow5 });
            XrTable2.SizeF = new System.Drawing.SizeF(1312.0F, 169.0F);
            XrTable2.StylePriority.UseFont = false;
            XrTable2.StylePriority.UseForeColor = false;
            //
            //XrTableRow5
            //
            XrTableRow5.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { XrTableCell17, XrTableCell18 });
            XrTableRow5.Dpi = 254.0F;
            XrTableRow5.Name = "XrTableRow5";
            XrTableRow5.Weight = 4.01574803149606d;
            //
            //XrTableCell17
            //
            XrTableCell17.Dpi = 254.0F;
            XrTableCell17.Font = new DevExpress.Drawing.DXFont("Arial", 16.0F, DevExpress.Drawing.DXFontStyle.Bold);
            XrTableCell17.Name = "XrTableCell17";
            XrTableCell17.StylePriority.UseFont = false;
            XrTableCell17.Text = "Do zlecenia:";
            XrTableCell17.Weight = 0.28447343469635283D;
            //
            //XrTableCell18
            //
            XrTableCell18.Dpi = 254.0F;
            XrTableCell18.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProductionOrder].[DocNumber]") });
            XrTableCell18.Name = "XrTableCell18";
            XrTableCell18.Text = "XrTableCell18";
            XrTableCell18.Weight = 0.7155265653036472D;
            //
            //XrLabel1
            //
            XrLabel1.Dpi = 254.0F;
            XrLabel1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "?DataWystawienia") });
            XrLabel1.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F);
            XrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(1336.758F, 42.00002F);
            XrLabel1.Name = "XrLabel1";
            XrLabel1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254.0F);
            XrLabel1.SizeF = new System.Drawing.SizeF(429.2418F, 42.0F);
            XrLabel1.StylePriority.UseFont = false;
            XrLabel1.StylePriority.UseTextAlignment = false;
            XrLabel1.Text = "XrLabel1";
            XrLabel1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            //
            //GroupHeader2
            //
            GroupHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { XrTable5 });
            GroupHeader2.Dpi = 254.0F;
            GroupHeader2.HeightF = 85.0F;
            GroupHeader2.Name = "GroupHeader2";
            //
            //DetailReport1
            //
            DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail2, GroupHeader2 });
            DetailReport1.DataSource = xcSource;
            DetailReport1.Dpi = 254.0F;
            DetailReport1.Level = 0;
            DetailReport1.Name = "DetailReport1";
            DetailReport1.ReportPrintOptions.PrintOnEmptyDataSource = false;
            //
            //Detail2
            //
            Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { table1 });
            Detail2.Dpi = 254.0F;
            Detail2.HeightF = 47.625F;
            Detail2.Name = "Detail2";
            Detail2.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] { new DevExpress.XtraReports.UI.GroupField("LP", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending) });
            //
            //xcSource
            //
            xcSource.DataSource = typeof(PrilaDex.Manufacturing.Core.Models.CooperantPrintoutData);
            //
            //Detail
            //
            Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable6, xrTable1 });
            Detail.Dpi = 254.0F;
            Detail.HeightF = 237.0417F;
            Detail.Name = "Detail";
            Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254.0F);
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            //
            //xrTable6
            //
            xrTable6.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTable6.Dpi = 254.0F;
            xrTable6.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F, DevExpress.Drawing.DXFontStyle.Bold);
            xrTable6.LocationFloat = new DevExpress.Utils.PointFloat(4.037221E-05F, 0.0F);
            xrTable6.Name = "xrTable6";
            xrTable6.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow3, xrTableRow8, xrTableRow9 });
            xrTable6.SizeF = new System.Drawing.SizeF(1790.0F, 127.5F);
            xrTable6.StylePriority.UseBorders = false;
            xrTable6.StylePriority.UseFont = false;
            xrTable6.StylePriority.UseTextAlignment = false;
            xrTable6.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            //
            //xrTableRow3
            //
            xrTableRow3.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell5 });
            xrTableRow3.Dpi = 254.0F;
            xrTableRow3.Name = "xrTableRow3";
            xrTableRow3.Weight = 6.0d;
            //
            //xrTableCell5
            //
            xrTableCell5.BackColor =  System.Drawing.Color.Black;
            xrTableCell5.Dpi = 254.0F;
            xrTableCell5.Font = new DevExpress.Drawing.DXFont("Arial", 9.0F, DevExpress.Drawing.DXFontStyle.Bold);
            xrTableCell5.ForeColor =  System.Drawing.Color.White;
            xrTableCell5.Name = "xrTableCell5";
            xrTableCell5.StylePriority.UseBackColor = false;
            xrTableCell5.StylePriority.UseFont = false;
            xrTableCell5.StylePriority.UseForeColor = false;
            xrTableCell5.StylePriority.UseTextAlignment = false;
            xrTableCell5.Text = "Kooperant";
            xrTableCell5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            xrTableCell5.Weight = 1.0d;
            //
            //xrTableRow8
            //
            xrTableRow8.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell6, xrTableCell8, xrTableCell10 });
            xrTableRow8.Dpi = 254.0F;
            xrTableRow8.Name = "xrTableRow8";
            xrTableRow8.Weight = 6.0d;
            //
            //xrTableCell6
            //
            xrTableCell6.Dpi = 254.0F;
            xrTableCell6.Name = "xrTableCell6";
            xrTableCell6.StylePriority.UseTextAlignment = false;
            xrTableCell6.Text = "Kod";
            xrTableCell6.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell6.Weight = 0.1601225102926227D;
            //
            //xrTableCell8
            //
            xrTableCell8.Dpi = 254.0F;
            xrTableCell8.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedCooperants].[Shortcut]") });
            xrTableCell8.Multiline = true;
            xrTableCell8.Name = "xrTableCell8";
            xrTableCell8.StylePriority.UseTextAlignment = false;
            xrTableCell8.Text = "Opis";
            xrTableCell8.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell8.Weight = 0.8341914483724362D;
            //
            //xrTableCell10
            //
            xrTableCell10.Dpi = 254.0F;
            xrTableCell10.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedCooperants].[Nip]") });
            xrTableCell10.Name = "xrTableCell10";
            xrTableCell10.Text = "Ilość plan";
            xrTableCell10.Weight = 0.3295437634600139D;
            //
            //xrTableRow9
            //
            xrTableRow9.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell11, xrTableCell12 });
            xrTableRow9.Dpi = 254.0F;
            xrTableRow9.Name = "xrTableRow9";
            xrTableRow9.Weight = 6.0d;
            //
            //xrTableCell11
            //
            xrTableCell11.Dpi = 254.0F;
            xrTableCell11.Multiline = true;
            xrTableCell11.Name = "xrTableCell11";
            xrTableCell11.StylePriority.UseTextAlignment = false;
            xrTableCell11.Text = "Nazwa";
            xrTableCell11.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell11.Weight = 0.16012253686230019D;
            //
            //xrTableCell12
            //
            xrTableCell12.Dpi = 254.0F;
            xrTableCell12.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[SelectedCooperants].[Name]") });
            xrTableCell12.Multiline = true;
            xrTableCell12.Name = "xrTableCell12";
            xrTableCell12.StylePriority.UseTextAlignment = false;
            xrTableCell12.Text = "xrTableCell12";
            xrTableCell12.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell12.Weight = 1.1637351852627724D;
            //
            //xrTable1
            //
            xrTable1.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTable1.Dpi = 254.0F;
            xrTable1.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F, DevExpress.Drawing.DXFontStyle.Bold);
            xrTable1.LocationFloat = new DevExpress.Utils.PointFloat(0.0F, 132.0417F);
            xrTable1.Name = "xrTable1";
            xrTable1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow1, xrTableRow2 });
            xrTable1.SizeF = new System.Drawing.SizeF(1790.0F, 85.0F);
            xrTable1.StylePriority.UseBorders = false;
            xrTable1.StylePriority.UseFont = false;
            xrTable1.StylePriority.UseTextAlignment = false;
            xrTable1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            //
            //xrTableRow1
            //
            xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell3 });
            xrTableRow1.Dpi = 254.0F;
            xrTableRow1.Name = "xrTableRow1";
            xrTableRow1.Weight = 6.0d;
            //
            //xrTableCell3
            //
            xrTableCell3.BackColor =  System.Drawing.Color.Black;
            xrTableCell3.Dpi = 254.0F;
            xrTableCell3.Font = new DevExpress.Drawing.DXFont("Arial", 9.0F, DevExpress.Drawing.DXFontStyle.Bold);
            xrTableCell3.ForeColor =  System.Drawing.Color.White;
            xrTableCell3.Name = "xrTableCell3";
            xrTableCell3.StylePriority.UseBackColor = false;
            xrTableCell3.StylePriority.UseFont = false;
            xrTableCell3.StylePriority.UseForeColor = false;
            xrTableCell3.StylePriority.UseTextAlignment = false;
            xrTableCell3.Text = "Opis";
            xrTableCell3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            xrTableCell3.Weight = 1.0d;
            //
            //xrTableRow2
            //
            xrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell4 });
            xrTableRow2.Dpi = 254.0F;
            xrTableRow2.Name = "xrTableRow2";
            xrTableRow2.Weight = 6.0d;
            //
            //xrTableCell4
            //
            xrTableCell4.Dpi = 254.0F;
            xrTableCell4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] { new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "?Opis") });
            xrTableCell4.Name = "xrTableCell4";
            xrTableCell4.Text = "Kod";
            xrTableCell4.Weight = 1.3238577221250727D;
            //
            //DetailReport
            //
            DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail1, GroupHeader1 });
            DetailReport.DataSource = xcSource;
            DetailReport.Dpi = 254.0F;
            DetailReport.Level = 1;
            DetailReport.Name = "DetailReport";
            DetailReport.ReportPrintOptions.PrintOnEmptyDataSource = false;
            //
            //Detail1
            //
            Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { XrTable4 });
            Detail1.Dpi = 254.0F;
            Detail1.HeightF = 66.64581F;
            Detail1.Name = "Detail1";
            Detail1.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] { new DevExpress.XtraReports.UI.GroupField("OperationSequence", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending) });
            //
            //GroupHeader1
            //
            GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { XrTable3 });
            GroupHeader1.Dpi = 254.0F;
            GroupHeader1.HeightF = 127.3333F;
            GroupHeader1.Name = "GroupHeader1";
            //
            //XrTable3
            //
            XrTable3.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            XrTable3.Dpi = 254.0F;
            XrTable3.Font = new DevExpress.Drawing.DXFont("Arial", 8.0F, DevExpress.Drawing.DXFontStyle.Bold);
            XrTable3.LocationFloat = new DevExpress.Utils.PointFloat(0.0F, 21.00001F);
            XrTable3.Name = "XrTable3";
            XrTable3.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { XrTableRow11, XrTableRow6 });
            XrTable3.SizeF = new System.Drawing.SizeF(1766.0F, 106.3333F);
            XrTable3.StylePriority.UseBorders = false;
            XrTable3.StylePriority.UseFont = false;
            //
            //XrTableRow11
            //
            XrTableRow11.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { XrTableCell29 });
            XrTableRow11.Dpi = 254.0F;
            XrTableRow11.Name = "XrTableRow11";
            XrTableRow11.Weight = 6.0d;
            //
            //XrTableCell29
            //
            XrTableCell29.BackColor =  System.Drawing.Color.Black;
            XrTableCell29.Dpi = 254.0F;
            XrTableCell29.Font = new DevExpress.Drawing.DXFont("Arial", 9.0F, DevExpress.Drawing.DXFontStyle.Bold);
            XrTableCell29.ForeColor =  System.Drawing.Color.White;
            XrTableCell29.Name = "XrTableCell29";
            XrTableCell29.StylePriority.UseBackColor = false;
            XrTableCell29.StylePriority.UseFont = false;
            XrTableCell29.StylePriority.UseForeColor = false;
            XrTableCell29.StylePriority.UseTextAlignment = false;
            XrTableCell29.Text = "OPERACJE";
            XrTableCell29.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            XrTableCell29.Weight = 1.0d;
            //
            //XrTableRow6
            //
            XrTableRow6.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { XrTableCell36, XrTableCell22 });
            XrTableRow6.Dpi = 254.0F;
            XrTableRow6.Name = "XrTableRow6";
            XrTableRow6.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 10, 0, 254.0F);
            XrTableRow6.StylePriority.UsePadding = false;
            XrTableRow6.Weight = 9.07086647954738d;
            //
            //XrTableCell36
            //
            XrTableCell36.BackColor =  System.Drawing.Color.Transparent;
            XrTableCell36.Dpi = 254.0F;
            XrTableCell36.Name = "XrTableCell36";
            XrTableCell36.StylePriority.UseBackColor = false;
            XrTableCell36.StylePriority.UseTextAlignment = false;
            XrTableCell36.Text = "Kod operacji";
            XrTableCell36.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            XrTableCell36.Weight = 0.6615339825189559D;
            //
            //XrTableCell22
            //
            XrTableCell22.BackColor =  System.Drawing.Color.Transparent;
            XrTableCell22.Dpi = 254.0F;
            XrTableCell22.Name = "XrTableCell22";
            XrTableCell22.StylePriority.UseBackColor = false;
            XrTableCell22.StylePriority.UseTextAlignment = false;
            XrTableCell22.Text = "Nazwa";
            XrTableCell22.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            XrTableCell22.Weight = 0.3384660174810443D;
            //
            //ReportCaption
            //
            ReportCaption.Name = "ReportCaption";
            ReportCaption.Visible = false;
            //
            //CompanyName
            //
            CompanyName.Name = "CompanyName";
            CompanyName.Visible = false;
            //
            //popupMenu1
            //
            popupMenu1.Name = "popupMenu1";
            //
            //DataWystawienia
            //
            DataWystawienia.Description = "DataWystawienia";
            DataWystawienia.Name = "DataWystawienia";
            //
            //DataOdbioru
            //
            DataOdbioru.Description = "DataOdbioru";
            DataOdbioru.Name = "DataOdbioru";
            //
            //Opis
            //
            Opis.Description = "Opis";
            Opis.Name = "Opis";
            //
            //PrintoutCooperant
            //
            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail, PageHeader, PageFooter, DetailReport, DetailReport1, TopMarginBand1, BottomMarginBand1 });
            ComponentStorage.AddRange(new System.ComponentModel.IComponent[] { xcSource });
            DataSource = xcSource;
            DisplayName = "Kooperacja";
            Dpi = 254.0F;
            Margins = new DevExpress.Drawing.DXMargins(155.0F, 155.0F, 89.0F, 46.0F);
            PageHeight = 2970;
            PageWidth = 2100;
            PaperKind = System.Drawing.Printing.PaperKind.A4;
            Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] { ReportCaption, CompanyName, DataWystawienia, DataOdbioru, Opis });
            ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            SnapGridSize = 25.0F;
            Version = "20.2";
            ((System.ComponentModel.ISupportInitialize)XrTable4).EndInit();
            ((System.ComponentModel.ISupportInitialize)XrTable5).EndInit();
            ((System.ComponentModel.ISupportInitialize)table1).EndInit();
            ((System.ComponentModel.ISupportInitialize)XrTable2).EndInit();
            ((System.ComponentModel.ISupportInitialize)xcSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)xrTable6).EndInit();
            ((System.ComponentModel.ISupportInitialize)xrTable1).EndInit();
            ((System.ComponentModel.ISupportInitialize)XrTable3).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenu1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
        }

        /// <summary>
        /// Public so callers can assign the data. The main report and both detail reports read from
        /// it, and setting its DataSource to the CooperantPrintoutData type gives the binding paths
        /// their field list.
        /// </summary>
        public System.Windows.Forms.BindingSource xcSource;
    }
}
