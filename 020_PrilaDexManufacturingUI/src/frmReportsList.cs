/*
 * Shows a read-only grid of the visible reports that belong to one menu, loaded through XPO, and
 * reacts to row focus by rebuilding the report parameters and enabling the preview toolbar button.
 * The constructor takes the menu id as a string, stores it both as an integer and as the base ID,
 * and titles the window with the menu's name. DoLoadObject filters reports by Menu and Visible and
 * sorts them by Sequence. Preview starts disabled on Load and is enabled once a row gets focus.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using System;
using System.ComponentModel;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmReportsList : UITemplates.UIBaseDoc
    {
        public XPCollection<ProductionSysReport> xcReports;
        public GridControl _grid;
        public GridView _gridView;
        public string ItemKey = "";
        public ProductionSysReport _report;

        public int menuID;

        public SplitContainerControl splitContainerControl1;
        public GridControl grdReports;
        public GridView gvReports;
        public GroupControl ParametersDisplayArea;
        public GridColumn gridColumn1;
        public GroupControl groupControl1;
        public GridColumn gridColumn2;
        public GridColumn gridColumn3;

        public System.Collections.Specialized.OrderedDictionary _collection = new System.Collections.Specialized.OrderedDictionary();

        private IContainer components = null;

        public frmReportsList(string menuid)
        {
            InitializeComponent();

            OtherMenuButtonClick += frmReportsList_OtherMenuButtonClick;
            this.Load += new EventHandler(frmReportsList_Load);

            // Convert.ToInt32 returns 0 for a null string and throws FormatException for
            // non-numeric text, so menuid must hold digits.
            menuID = Convert.ToInt32(menuid);
            ID = menuid;

            gvReports.FocusedRowChanged += gvReports_FocusedRowChanged;

            // The menu record is looked up by the integer key, so the title reads the name of the
            // same menu the reports are filtered by.
            Text = @"Lista raportów - " + ((ProductionSysMenu)uow.GetObjectByKey(typeof(ProductionSysMenu), menuID)).Name;
        }

        public ColumnView ColumnView => (_grid.MainView as ColumnView);

        public override void ConfigureMenu()
        {
            Navigation.Menu.MenuReportsListInit(BarManagerDoc, false);
        }

        public override void SetBindings()
        {
            CommonFunctions.ConfigureGrid(grdReports, false, false, true, false, true);
            gvReports.OptionsBehavior.ReadOnly = true;
        }

        public override void DoLoadObject()
        {
            // For menuID 5 the combined criteria is Menu = 5 And Visible = true, so hidden reports
            // never reach the grid.
            CriteriaOperator criteria = GroupOperator.Combine(GroupOperatorType.And, new BinaryOperator("Menu", menuID), new OperandProperty("Visible") == new OperandValue(true));
            xcReports = new XPCollection<ProductionSysReport>(uow, criteria);
            xcReports.Sorting.Add(new SortProperty("Sequence", DevExpress.Xpo.DB.SortingDirection.Ascending));
            grdReports.DataSource = xcReports;
        }

        public void frmReportsList_Load(object sender, EventArgs e)
        {
            // Preview stays off until a report row is focused.
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuButonEnable(BarManagerDoc, "ToolbarMG", ButtonID.Podglad, false);
        }

        public void gvReports_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Parameters are rebuilt before preview is enabled, so the button only becomes usable
            // after the focused report's parameters exist.
            GenerateReportParameters();  
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuButonEnable(BarManagerDoc, "ToolbarMG", ButtonID.Podglad, true);

        }
    }
}
