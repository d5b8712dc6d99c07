/*
 * Shows a read-only DevExpress grid of rows for a given set of order ids, with columns taken from
 * a stored list definition. The constructor creates a UnitOfWork and wires the event handlers. It
 * then resolves a worksheets script from the DI container, runs its FormLoaded hook, builds the
 * ribbon, loads the data and builds the columns. Both data and columns come from the
 * ProductionSysList record with ID "MANUFACTURE_ORDERS_JOB". Its view is queried in batches of 500
 * order ids, and its field records define the grid columns. A double-click or the select button
 * opens the focused order, and closing the form runs the script's FormClosed hook.
 */
using DevExpress.Xpo;
using Prism.Unity;
using Unity;
using PrilaDex.Common.Platform.Scripting.Base.Attributes;
using static PrilaDex.Manufacturing.Core.Globals;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Contracts;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Legacy.UI;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.UI;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraBars;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using DevExpress.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Columns;
using System.Drawing;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.WPF;
using DevExpress.XtraEditors;

namespace PrilaDex.Manufacturing.UI
{
    public class frmWorksheets : UIBaseRibbonDoc
    {
        /// <summary>
        /// Backing field for Script; it is reassigned whenever the scripting window returns a
        /// compiled script.
        /// </summary>
        public IWorksheetsScript _script;

        /// <summary>
        /// Order ids that BindDatasource splits into batches for its IN filter; an empty list gives
        /// zero batches and an empty table.
        /// </summary>
        public List<int> OrdersId { get; set; }
        /// <summary>
        /// Unit of work created in the constructor and used by BindDatasource and BindColumns to
        /// look up the list record and its fields.
        /// </summary>
        public UnitOfWork UoW { get; set; }
        public ScriptProvider<IWorksheetsScript> _scriptProvider { get; set; }

        public IWorksheetsScript Script
        { get { return this._script; } set { this._script = value; } }


        /// <summary>
        /// InitializeComponent runs first because the handlers wired below and AddGridView need
        /// gvList to exist.
        /// </summary>
        public frmWorksheets(List<int> OrdersId) : base("MANUFACTURE_WORKSHEETS")
        {
            InitializeComponent();
            this.OrdersId = OrdersId;
            this.UoW = new UnitOfWork();

            this.FormClosed += FrmGroupOrderOperaions_FormClosed;
            gvList.DoubleClick += GvList_DoubleClick;
            OtherMenuButtonClick += new UIBaseRibbonDoc.OtherMenuButtonClickEventHandler(this.frmJobEntry_OtherMenuButtonClick);
            AddGridView(gvList);

            // The provider comes from the Unity container held by the UI session; the script it
            // returns may be null, so the hooks below are called with ?. .
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IWorksheetsScript>>();
            this.Script = _scriptProvider.GetScript(new ProductionWorksheetsScriptBuilder(), true);
            try
            {
                // If the script hook throws, the error is shown in a dialog and construction still
                // continues with the menu and data.
                this.Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage frmError = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                frmError.ShowDialog();
            }
            // BindColumns runs after the data is bound and clears the grid's columns, so only the
            // columns defined for the list remain.
            ConfigureMenu();
            this.BindDatasource();
            this.BindColumns();
        }

        /// <summary>
        /// Only ScriptingButton is handled; any other button id passed here is ignored.
        /// </summary>
        public void frmJobEntry_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            switch ((ButtonID)buttonID)
            {
                case ButtonID.ScriptingButton:
                    ButtonItemScripting(); break;
            }
        }

        /// <summary>
        /// Opens the modal scripting editor with MainObject as its context. The form's script is
        /// replaced only when the editor leaves a compiled script, so closing it without compiling
        /// keeps the current one.
        /// </summary>
        public void ButtonItemScripting()
        {
            var model = new ScriptingViewModel<IWorksheetsScript>(new ProductionWorksheetsScriptBuilder());
            var scriptingWindow = new ScriptingView(model);

            model.Context = MainObject;

            scriptingWindow.ShowDialog();

            if (model.CompiledScript != null)
            {
                this.Script = model.CompiledScript;
            }
        }

        private void GvList_DoubleClick(object sender, EventArgs e)
        {
            // Converts the screen mouse position to grid client coordinates so that a double-click
            // on headers or empty space does not open an order.
            GridHitInfo info = gvList.CalcHitInfo(gvList.GridControl.PointToClient(Control.MousePosition));

            if (info.InRow || info.InRowCell)
            {
                OpenOrder();
            }
        }

        /// <summary>
        /// Reads OrderId from the focused row; with no focused row or a null value it returns
        /// without switching forms.
        /// </summary>
        public void OpenOrder()
        {
            object row = gvList.GetFocusedRow();
            object orderId = gvList.GetFocusedRowCellValue("OrderId");
            if (orderId == null) return;
            // The order id is passed to frmOrder as a string argument.
            UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new string[] { orderId.ToString() });
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Runs the script's FormClosed hook; an exception is shown in an error dialog instead of
        /// being thrown.
        /// </summary>
        public void FrmGroupOrderOperaions_FormClosed(Object sender, FormClosedEventArgs e)
        {
            try
            {
                this.Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage frmError = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                frmError.ShowDialog();
            }
        }
        public void ConfigureMenu()
        {
            this.MenuListItemCards(this.RibbonControlDoc);
        }
        /// <summary>
        /// Adds an "Ustawienia" page with a toolbar group (Refresh rebinds the data, Select opens
        /// the focused order) and a print group. Both groups are fetched through BarMenuManager,
        /// and the method does nothing when the ribbon is null.
        /// </summary>
        public void MenuListItemCards(RibbonControl ribbonControl, bool isDictionary = false)
        {
            if (ribbonControl == null) return;
            RibbonPage mPage = new RibbonPage("Ustawienia");

            RibbonPageGroup tbmgRibbonUstawienia = (BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG", true) as RibbonPageGroup);
            BarButtonItem tbRefresh = BarMenuManager.MenuRibbonButtonCreate(ref tbmgRibbonUstawienia, "Odśwież", ButtonID.RefreshButton, true, true, false, null, "", false, false, "", ButtonID.RefreshButton);
            tbRefresh.ItemClick += (object sender, ItemClickEventArgs e) => this.BindDatasource();
            // The variable is reused for the select button; the refresh handler stays attached to
            // the first button.
            tbRefresh = BarMenuManager.MenuRibbonButtonCreate(ref tbmgRibbonUstawienia, "Wybierz", ButtonID.SelectButton, false, true, false, null, "", false, false, "", ButtonID.None);
            tbRefresh.ItemClick += (object sender, ItemClickEventArgs e) => this.OpenOrder();

            mPage.Groups.Add(tbmgRibbonUstawienia);


            RibbonPageGroup tbmgRibbonDrukowanie = (BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR", true) as RibbonPageGroup);

            BarButtonItem tbPrintList = BarMenuManager.MenuRibbonButtonCreate(ref tbmgRibbonDrukowanie, "Wydruk listy", ButtonID.ListPrintView, true, true, false, null, "", false, false, "", ButtonID.ListPrintView);
            tbPrintList.ItemClick += PrintDoc;

            mPage.Groups.Add(tbmgRibbonDrukowanie);

            ribbonControl.Pages.Add(mPage);
        }

        /// <summary>
        /// Any exception, including a missing list record, is caught here and the grid keeps its
        /// previous data source.
        /// </summary>
        public void BindDatasource()
        {
            try
            {
                var list = UoW.FindObject<ProductionSysList>(new BinaryOperator("ID", "MANUFACTURE_ORDERS_JOB"));
                var batchSize = 500;
                // Example: 1201 ids give Math.Ceiling(1201 / 500.0) = 3 batches of 500, 500 and
                // 201 ids.
                var numberOfBatches = (int)Math.Ceiling((double)this.OrdersId.Count / batchSize);
                var dt = new DataTable();

                CommonFunctions.UISession.UpdateProgress("Ładowanie");

                for (var i = 0; i < numberOfBatches; i++)
                {
                    var batchOrdersId = this.OrdersId.Skip(i * batchSize).Take(batchSize).ToList();
                    // The view name comes from the list record, and the batch ids are joined with
                    // commas into the IN clause.
                    var sqlQuery = "SELECT * FROM " + list.ViewName + " v WHERE v.OrderId IN (" + String.Join(",", batchOrdersId) + ")";
                    var batchDataTable = GetFromDatabase(sqlQuery);

                    // Each batch's rows are added to the shared table, whose columns are taken
                    // from the batches merged into it.
                    dt.Merge(batchDataTable);

                    // Example: after the first of 3 batches, (1.0 / 3) * 100 = 33.3, truncated to
                    // 33%.
                    var progressPercentage = (int)((i + 1.0) / numberOfBatches * 100);
                    CommonFunctions.UISession.UpdateProgress(String.Format("Ładowanie: {0}%", progressPercentage));
                }

                this.grdList.DataSource = dt;
                this.grdList.RefreshDataSource();
            }
            catch { }
        }

        public void BindColumns()
        {
            // Uses the same list record as BindDatasource, so the column field names line up with
            // the view's columns.
            var list = UoW.FindObject<ProductionSysList>(new BinaryOperator("ID", "MANUFACTURE_ORDERS_JOB"));
            var fieldsCollection = new XPCollection<ProductionSysListField>(UoW, new BinaryOperator("List", list));

            this.gvList.Columns.Clear();

            foreach (var field in fieldsCollection.ToList())
            {
                GridColumn col = new GridColumn
                {
                    FieldName = field.FieldName,
                    Caption = field.Caption,
                    Visible = field.FieldVisible,
                    Width = field.Width,
                    DisplayFormat = { FormatString = field.FormatString, FormatType = FormatType.Custom },
                };

                // Only visible fields get a VisibleIndex, so Sequence orders the visible columns.
                if (field.FieldVisible)
                {
                    col.VisibleIndex = field.Sequence;
                }

                if (field.FontBold)
                {
                    col.AppearanceCell.Font = new Font(col.AppearanceCell.Font, FontStyle.Bold);
                    col.AppearanceCell.Options.UseFont = true;
                    col.AppearanceHeader.Font = new Font(col.AppearanceHeader.Font, FontStyle.Bold);
                    col.AppearanceHeader.Options.UseFont = true;
                }

                col.AppearanceCell.Options.UseTextOptions = true;
                // Alignment is matched case-insensitively on 'c', 'l' and 'r'; any other character
                // leaves the default alignment.
                switch (Char.ToLower(field.Alignment))
                {
                    case 'c':
                        col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
                        break;
                    case 'l':
                        col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
                        break;
                    case 'r':
                        col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                        break;
                }

                // Each color is tried separately, so a failing back color does not stop the fore
                // color or the column from being added.
                try
                {
                    if (field.BackColor.Length > 0)
                    {
                        col.AppearanceCell.BackColor = CommonFunctions.GetColor(field.BackColor, true);
                        col.AppearanceCell.Options.UseBackColor = true;
                    }
                }
                catch { }

                try
                {
                    if (field.ForeColor.Length > 0)
                    {
                        col.AppearanceCell.ForeColor = CommonFunctions.GetColor(field.ForeColor, false);
                        col.AppearanceCell.Options.UseForeColor = true;
                    }
                }
                catch { }

                this.gvList.Columns.Add(col);

            }
        }

        /// <summary>
        /// Opens the ribbon print preview of the grid view as it is currently shown.
        /// </summary>
        public void PrintDoc(object sender, ItemClickEventArgs e)
        {
            this.gvList.ShowRibbonPrintPreview();
        }

        /// <summary>
        /// Runs the given SQL on the session's shared connection and fills a new table;
        /// SqlDataAdapter.Fill opens a closed connection and closes it again afterwards.
        /// </summary>
        public static DataTable GetFromDatabase(String sql)
        {
            SqlCommand cmd = new SqlCommand(sql, BISession.DBConnection);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
            DataTable dataDataTable = new DataTable();

            dataAdapter.Fill(dataDataTable);

            return dataDataTable;
        }

        /// <summary>
        /// Disposes the designer component container, if one exists, before the base form's
        /// resources.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.grdList = new DevExpress.XtraGrid.GridControl();
            this.gvList = new DevExpress.XtraGrid.Views.Grid.GridView();
            SuperToolTip superToolTip1 = new SuperToolTip();
            ToolTipItem toolTipItem1 = new ToolTipItem();
            ((System.ComponentModel.ISupportInitialize)(this.grdList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).BeginInit();
            this.SuspendLayout();
            // 
            // grdList
            // 
            this.grdList.Dock = DockStyle.Fill;
            this.grdList.Location = new System.Drawing.Point(0, 58);
            this.grdList.MainView = this.gvList;
            this.grdList.Name = "grdList";
            this.grdList.Size = new System.Drawing.Size(785, 369);
            this.grdList.TabIndex = 9;
            this.grdList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvList});            
            // 
            // gvList
            // 
            this.gvList.GridControl = this.grdList;
            this.gvList.Name = "gvList";
            this.gvList.OptionsBehavior.ReadOnly = true;
            this.gvList.OptionsBehavior.Editable = false;
            this.gvList.OptionsView.ShowGroupPanel = true;
            this.gvList.OptionsView.ShowFooter = true;
            this.gvList.OptionsSelection.MultiSelect = true;
            this.gvList.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
            this.gvList.OptionsClipboard.AllowCopy = DefaultBoolean.True;
            this.gvList.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.False;            
            // 
            // RibbonControlDoc
            // 
            this.RibbonControlDoc.ExpandCollapseItem.Id = 0;
            this.RibbonControlDoc.Location = new System.Drawing.Point(0, 0);
            this.RibbonControlDoc.MaxItemId = 4;
            this.RibbonControlDoc.Name = "RibbonControlDoc";
            this.RibbonControlDoc.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Default;
            this.RibbonControlDoc.ShowApplicationButton = DefaultBoolean.False;
            this.RibbonControlDoc.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;            
            this.RibbonControlDoc.AllowCustomization = true;
            this.RibbonControlDoc.DrawGroupCaptions = DevExpress.Utils.DefaultBoolean.False;
            this.RibbonControlDoc.ShowToolbarCustomizeItem = false;
            this.RibbonControlDoc.Size = new System.Drawing.Size(790, 20);
            // 
            // frmWorksheets
            // 
            this.UserPanel.Controls.Add(this.grdList);
            this.ClientSize = new System.Drawing.Size(790, 450);
            this.IconOptions.ShowIcon = false;
            this.Name = "frmGroupReceiptOperaions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Karty pracy";
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdList)).EndInit();
            this.ResumeLayout(false);
            
        }

        #endregion
        /// <summary>
        /// Grid view and grid control created in InitializeComponent; the view is set read-only
        /// with cell multi-selection and clipboard copy without headers.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView gvList;
        public DevExpress.XtraGrid.GridControl grdList;
    }
}
