/*
 * Lets the user pick deliveries of one item at one site and split a quantity across them, either
 * for a BOM line (bomline) or for a transfer (transfer). SetBindings builds the DataTable `source`
 * from the `deliveries` list, adds one column per classification dimension read from the database,
 * binds it to the grid and only then attaches the grid handlers, which FormClosed detaches again.
 * The selection handlers keep QTYToGet on each row, QtyToGetLeft and the Selection flags on
 * `deliveries` in step. The clnDone button copies the grid back into `deliveries`, and
 * clnCreateDocs passes them to MakeIssueStockDocForDelivery. Optional script hooks run after load
 * and on close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Data;
using PrilaDex.Manufacturing.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Mask;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Core.Scripting;
using Prism.Unity;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmSelectDeliveryRibbon : UITemplates.UIBaseRibbonDoc
    {

        /// <summary>
        /// When non-null, the header shows its item, source site and quantities, and deliveries are
        /// fetched for its SourceSite. When null, `transfer` must be set, because SetBindings and
        /// the classification queries dereference it. BtnMakeStockDoc needs it in every case.
        /// </summary>
        public ProductionOrderBOM bomline;
        /// <summary>
        /// Shared list that grid rows map to by ID through FirstOrDefault. Every ID in the grid is
        /// expected to have a matching entry here. A caller may preset it, for example to reopen
        /// with earlier choices; SetBindings fetches it only while it is still null.
        /// </summary>
        public List<ProductionInventoryDelivery> deliveries { get; set; }
        /// <summary>
        /// Used instead of bomline; its DestSite, not a source site, picks the deliveries, and the
        /// Load handler hides the three quantity fields.
        /// </summary>
        private ProductionInventoryTransfer transfer;
        //Formularz typu 1- wybór hedry 2 - wybór wstawienie w liste
        public int frmType = 1;
        /// <summary>
        /// Rebuilt from scratch on every SetBindings call; the grid binds to it, so all row reads
        /// and writes in the handlers go through this table.
        /// </summary>
        public DataTable source = null;
        /// <summary>
        /// Target quantity from the constructor's _qty; the handlers only read it, as the starting
        /// point each time QtyToGetLeft is recomputed.
        /// </summary>
        public decimal QtyToGet = 0;//Tutaj będzie automatycznie przypisywany większa iliosć do pobrania od formularzu
        /// <summary>
        /// Still unallocated part of QtyToGet, recomputed by GvDeliveries_SelectionChanged and
        /// clamped so it never goes below zero after rounding to four places.
        /// </summary>
        public decimal QtyToGetLeft = 0;//Tutaj to będzie ilośc pozostała po wybraniu z grida dostaw

        /// <summary>
        /// Resolved from the application's Unity container in the constructor; DoLoadObject asks it
        /// for the script.
        /// </summary>
        public ScriptProvider<ISelectDeliveryScript> _scriptProvider;
        /// <summary>
        /// Backing field of Script; null means every script hook is skipped by the ?. calls.
        /// </summary>
        public ISelectDeliveryScript _script;
        /// <summary>
        /// The provider is resolved before InitializeComponent. Name is changed after it, because
        /// InitializeComponent resets Name. The grid handlers are not attached here but at the end
        /// of SetBindings, once the data is bound.
        /// </summary>
        public frmSelectDeliveryRibbon(ProductionOrderBOM _orderbomline, int _frmType, decimal _qty = 0, ProductionInventoryTransfer _transfer = null) : base()
        {
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<ISelectDeliveryScript>>();
            InitializeComponent();
            // Both start equal, so with the default _qty of 0 nothing is auto-allocated when rows
            // are selected.
            QtyToGetLeft = QtyToGet = _qty;
            // InitializeComponent set Name to "frmSelectDeliveryRibbon", so a type-2 form ends up
            // named "frmSelectDeliveryRibbon2".
            Name += _frmType.ToString();
            // ID becomes "gvDeliveries".
            ID = gvDeliveries.Name;
            OtherMenuButtonClick += FrmSelectDeliveryRibbon_OtherMenuButtonClick;
            AddGridView(gvDeliveries);
            frmType = _frmType;
            bomline = _orderbomline;
            transfer = _transfer;
            this.Load += FrmSelectDelivery_Load;
            this.FormClosed += FrmSelectDeliveryRibbon_FormClosed;
        }

        /// <summary>
        /// The four handlers removed here are the ones SetBindings attached, so no selection or
        /// validation logic runs while the form is torn down. A script error is shown in a dialog
        /// and does not stop the close.
        /// </summary>
        public void FrmSelectDeliveryRibbon_FormClosed(object sender, FormClosedEventArgs e)
        {

            gvDeliveries.SelectionChanged -= GvDeliveries_SelectionChanged;
            gvDeliveries.RowCellStyle -= GvDeliveries_RowCellStyle;
            gvDeliveries.ValidatingEditor -= GvDeliveries_ValidatingEditor;
            gvDeliveries.InvalidValueException -= GvDeliveries_InvalidValueException;
            SaveLayoutToXml();
            try
            {
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                new UI.UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error).ShowDialog();
            }
        }

        #region Scripting


        /// <summary>
        /// Plain get/set with no validation; assigning null turns off FormLoaded and FormClosed.
        /// </summary>
        public ISelectDeliveryScript Script
        {
            get
            {
                return _script;
            }
            set
            {
                _script = value;

            }
        }

        /// <summary>
        /// Opens the scripting editor modally with MainObject as its context. Script is replaced
        /// only when the editor produced a compiled script, so closing it without compiling keeps
        /// the current one.
        /// </summary>
        public void ShowScriptingWindow()
        {
            var vm = new ScriptingViewModel<ISelectDeliveryScript>(new ProductionSelectDeliveryScriptBuilder());
            var view = new ScriptingView(vm);
            vm.Context = MainObject;

            view.ShowDialog();

            if (vm.CompiledScript != null)
            {
                Script = vm.CompiledScript;
            }
        }

        /// <summary>
        /// The script is loaded here rather than in the constructor; AfterLoad and FormClosed then
        /// use whatever this returned.
        /// </summary>
        public override void DoLoadObject()
        {
            Script = _scriptProvider.GetScript(new ProductionSelectDeliveryScriptBuilder(), true);
        }

        /// <summary>
        /// A failing FormLoaded hook is reported in a dialog instead of aborting the load.
        /// </summary>
        public override void AfterLoad()
        {
            try
            {
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                new UI.UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error).ShowDialog();
            }
        }


        #endregion
        /// <summary>
        /// buttonID is cast to ButtonID; values without a case are ignored.
        /// </summary>
        public void FrmSelectDeliveryRibbon_OtherMenuButtonClick(int buttonID, object itemKey)
        {

            switch ((ButtonID)buttonID)
            {
                // DialogResult is set to OK and the form closes even when BtnMakeStockDoc skipped
                // its work because of column errors or showed an error, since it handles those
                // cases itself.
                case ButtonID.clnCreateDocs:
                    BtnMakeStockDoc();
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
                // Copies the grid back into `deliveries`. A selected row keeps its QTYToGet and
                // becomes Selection true only if that quantity is non-zero after rounding. A
                // selected row with 0.00004 rounds to 0 and is cleared like an unselected one.
                // RowCount covers only rows the auto-filter row lets through, so hidden rows keep
                // their previous values in `deliveries`.
                case ButtonID.clnDone:
                    DialogResult = DialogResult.OK;

                    decimal iQty;
                    for (int i = 0; i < gvDeliveries.RowCount; i++)
                    {
                        // Reset on every pass, so the unselected branch below always writes 0.
                        iQty = 0;
                        if (gvDeliveries.IsRowSelected(i))
                        {
                            // An empty cell gives DBNull, whose text does not parse, so TryParse
                            // leaves iQty at 0.
                            decimal.TryParse(gvDeliveries.GetRowCellValue(i, "QTYToGet")?.ToString(), out iQty);

                            // Four places matches the precision of the grid's quantity mask.
                            if (Math.Round(iQty, 4) != 0)
                            {

                                deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(i, "ID")).QTYToGet = iQty;
                                deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(i, "ID")).Selection = true;

                            }
                            else
                            {
                                deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(i, "ID")).QTYToGet = 0;
                                deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(i, "ID")).Selection = false;
                            }
                        }
                        else
                        {
                            deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(i, "ID")).QTYToGet = iQty;
                            //Zmiana flażki na niewybrane dostawy z livii dostaw
                            deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(i, "ID")).Selection = false;

                        }
                    }
                    Close();
                    break;
                case ButtonID.clnCancel:
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
                // Prints the whole layout control, with header fields and grid, not just the grid.
                case ButtonID.clnReportLayout:
                    layoutControlMain.ShowRibbonPrintPreview();
                    break;
                case ButtonID.clnScript:
                    ShowScriptingWindow();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// frmType 1 and 2 each install their own delivery menu on the ribbon; any other value
        /// leaves the ribbon without these buttons.
        /// </summary>
        public override void ConfigureMenu()
        {
            switch (frmType)
            {
                case 1:
                    Manufacturing.UI.Menu.Delivery.DeliveryMenu.MenuIssueDeliveryList(RibbonControlDoc);
                    break;
                case 2:
                    Manufacturing.UI.Menu.Delivery.DeliveryMenu.MenuSelectDeliveryList(RibbonControlDoc);
                    break;
            }

        }

        /// <summary>
        /// Fills the header, builds `source` and binds it, then attaches the grid handlers last so
        /// filling the table raises none of them.
        /// </summary>
        public override void SetBindings()
        {
            Application.CommonFunctions.ConfigureGrid(grdDeliveries, true, false, true, false, true);
            if (bomline != null)
            {
                txtItemCode.EditValue = bomline.Item.ItemCode;
                txtItemName.EditValue = bomline.Item.ItemName;
                txtSiteCode.EditValue = bomline.SourceSite.SiteCode;
                txtSiteName.EditValue = bomline.SourceSite.Description;

                // Math.Round(x, 4) followed by "G29" drops trailing zeros: 12.50000 becomes
                // "12.5". Remaining is planned minus issued, so 10 minus 3.25 shows "6.75", and it
                // is negative when more was issued than planned.
                txtQTYPlanned.EditValue = Math.Round(bomline.QTYPlanned, 4).ToString("G29");
                txtQTYIssued.EditValue = Math.Round(bomline.QTYIssued, 4).ToString("G29");
                txtQTYRemaining.EditValue = Math.Round(bomline.QTYPlanned - bomline.QTYIssued, 4).ToString("G29");

                // Fetched only when the caller did not preset the list, so earlier QTYToGet and
                // Selection values survive a reopen.
                if (deliveries == null) deliveries = PrilaDex.Manufacturing.Core.Services.Inventory.GetItemDeliveriesDetails(uow, bomline.Item.HMID, bomline.SourceSite.ID);
            }
            else
            {
                txtItemCode.EditValue = transfer.Item.ItemCode;
                txtItemName.EditValue = transfer.Item.ItemName;
                txtSiteCode.EditValue = transfer.DestSite.SiteCode;
                txtSiteName.EditValue = transfer.DestSite.Description;

                if (deliveries == null) deliveries = PrilaDex.Manufacturing.Core.Services.Inventory.GetItemDeliveriesDetails(uow, transfer.Item.HMID, transfer.DestSite.ID);
            }

            // Six fixed columns. QTYToGet is filled from each delivery's own QTYToGet, so an
            // earlier allocation reappears in the grid.
            source = new System.Data.DataTable("ProductionInventoryDelivery");

            DataColumn column = null;
            column = new System.Data.DataColumn("ID", System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            column.Caption = "ID";
            source.Columns.Add(column);

            column = new System.Data.DataColumn("QTYToGet", System.Type.GetType("System.Decimal"));
            column.AllowDBNull = true;
            column.Caption = "Ilość";
            source.Columns.Add(column);

            column = new System.Data.DataColumn("QTYAvailable", System.Type.GetType("System.Decimal"));
            column.AllowDBNull = true;
            column.Caption = "Stan";
            source.Columns.Add(column);

            column = new System.Data.DataColumn("Price", System.Type.GetType("System.Decimal"));
            column.AllowDBNull = true;
            column.Caption = "Cena";
            source.Columns.Add(column);

            column = new System.Data.DataColumn("DeliveryDate", System.Type.GetType("System.DateTime"));
            column.AllowDBNull = true;
            column.Caption = "Data";
            source.Columns.Add(column);

            column = new System.Data.DataColumn("DeliveryCode", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.Caption = "Dostawa";
            source.Columns.Add(column);


            foreach (ProductionInventoryDelivery delivery in deliveries)
            {
                DataRow row = source.NewRow();
                row["ID"] = delivery.ID;
                row["QTYToGet"] = delivery.QTYToGet;
                row["QTYAvailable"] = delivery.QTYAvailable;
                row["Price"] = delivery.Price;
                row["DeliveryDate"] = delivery.DeliveryDate;
                row["DeliveryCode"] = delivery.DeliveryCode;
                source.Rows.Add(row);
            }



            // Returns Symbol, Name and DimCLRType of every dimension attached to a fixed
            // classification type. The rows are read from ResultSet[1] because the first result
            // set of ExecuteQueryWithMetadata holds column metadata.
            var itemClas = uow.ExecuteQueryWithMetadata(@"SELECT   SSCommon.STDimensions.Symbol, SSCommon.STDimensions.Name, SSCommon.STDimensions.DimCLRType
FROM SSCommon.STClasifications INNER JOIN
                         SSCommon.STDimensions INNER JOIN
                         SSCommon.STClasificationDims ON SSCommon.STDimensions.Id = SSCommon.STClasificationDims.DimensionsId AND
                         SSCommon.STDimensions.Id = SSCommon.STClasificationDims.DimensionsId ON
                         SSCommon.STClasifications.ClasificationsDefId = SSCommon.STClasificationDims.ClasificationsDefId
WHERE(SSCommon.STClasifications.TypeName = N'dostawy magazynowe')");

            // Each dimension with a non-empty name becomes a column named by its symbol and
            // captioned by its name. Only the DateTime, Boolean and Int32 type strings are
            // recognised; anything else, including an empty type, becomes a string column. A
            // symbol repeated, or equal to a fixed column name, makes Columns.Add throw.
            foreach (DevExpress.Xpo.DB.SelectStatementResultRow itemRow in itemClas.ResultSet[1].Rows)
            {
                column = new System.Data.DataColumn();
                string symbol = itemRow.Values[0].ToString();
                string name = itemRow.Values[1].ToString();
                if (!string.IsNullOrEmpty(name))
                {
                    column.Caption = name;
                    column.ColumnName = symbol;
                    column.AllowDBNull = true;
                    switch (itemRow.Values[2].ToString())
                    {
                        case "System.DateTime, mscorlib":
                            column.DataType = Type.GetType("System.DateTime");
                            break;
                        case "System.Boolean, mscorlib":
                            column.DataType = Type.GetType("System.Boolean");
                            break;
                        case "System.Int32, mscorlib":
                            column.DataType = Type.GetType("System.Int32");
                            break;
                        default:
                            column.DataType = Type.GetType("System.String");
                            break;
                    }
                    source.Columns.Add(column);
                }
            }

            // Runs one scalar query per row and per dimension, so 20 deliveries with 5 dimensions
            // cost 100 round-trips. The view column is CDim_ plus the symbol with spaces turned
            // into '#', so "Lot no" reads [CDim_Lot#no]. A dimension with an empty type reads the
            // _Title variant instead. A null result is stored as DBNull.
            foreach (DataRow row in source.Rows)
            {
                foreach (DevExpress.Xpo.DB.SelectStatementResultRow itemRow in itemClas.ResultSet[1].Rows)
                {
                    // The two branches differ only in the item HMID passed as @p2; @p0 and @p1 are
                    // the delivery ID and code from the row.
                    if (bomline != null)
                    {
                        if (string.IsNullOrEmpty(itemRow.Values[2].ToString()))
                            row[itemRow.Values[0].ToString()] = uow.ExecuteScalar($@"select [CDim_{itemRow.Values[0].ToString().Replace(' ', '#')}_Title] from [SSCommon].[KL_VIEW_HMF_WarehouseDeliveryClassification] where id = @p0 and kod = @p1 and idtw = @p2", new QueryParameterCollection(new OperandValue(row["ID"]), new OperandValue(Convert.ToString(row["DeliveryCode"])), new OperandValue(bomline.Item.HMID))) ?? DBNull.Value;
                        else
                            row[itemRow.Values[0].ToString()] = uow.ExecuteScalar($@"select [CDim_{itemRow.Values[0].ToString().Replace(' ', '#')}] from [SSCommon].[KL_VIEW_HMF_WarehouseDeliveryClassification] where id = @p0 and kod = @p1 and idtw = @p2", new QueryParameterCollection(new OperandValue(row["ID"]), new OperandValue(Convert.ToString(row["DeliveryCode"])), new OperandValue(bomline.Item.HMID))) ?? DBNull.Value;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(itemRow.Values[2].ToString()))
                            row[itemRow.Values[0].ToString()] = uow.ExecuteScalar($@"select [CDim_{itemRow.Values[0].ToString().Replace(' ', '#')}_Title] from [SSCommon].[KL_VIEW_HMF_WarehouseDeliveryClassification] where id = @p0 and kod = @p1 and idtw = @p2", new QueryParameterCollection(new OperandValue(row["ID"]), new OperandValue(Convert.ToString(row["DeliveryCode"])), new OperandValue(transfer.Item.HMID))) ?? DBNull.Value;
                        else
                            row[itemRow.Values[0].ToString()] = uow.ExecuteScalar($@"select [CDim_{itemRow.Values[0].ToString().Replace(' ', '#')}] from [SSCommon].[KL_VIEW_HMF_WarehouseDeliveryClassification] where id = @p0 and kod = @p1 and idtw = @p2", new QueryParameterCollection(new OperandValue(row["ID"]), new OperandValue(Convert.ToString(row["DeliveryCode"])), new OperandValue(transfer.Item.HMID))) ?? DBNull.Value;
                    }
                }
            }


            // Clearing first makes the grid regenerate its columns from `source`. Auto-created
            // columns are named "col" plus the field name, which the switch below relies on.
            this.gvDeliveries.Columns.Clear();
            grdDeliveries.DataSource = source;

            foreach (GridColumn col in gvDeliveries.Columns)
            {
                switch (col.Name)
                {
                    case "colID":
                        col.Visible = false;
                        break;
                    case "colQTYToGet":
                        col.OptionsColumn.ReadOnly = false;
                        // The mask allows up to four decimals, matching the rounding used
                        // everywhere else, and hides trailing zeros while editing.
                        var qtyEdit = new RepositoryItemTextEdit()
                        {
                            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder
                        };
                        qtyEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        qtyEdit.MaskSettings.Configure<MaskSettings.Numeric>((settings) =>
                        {
                            settings.MaskExpression = "###########0.####";
                            settings.AutoHideDecimalSeparator = true;
                            settings.HideInsignificantZeros = true;
                        });
                        col.ColumnEdit = qtyEdit;
                        col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        col.DisplayFormat.FormatString = "###########0.####";
                        break;
                    default:
                        // Every column except QTYToGet is read-only, including the dynamic
                        // classification columns.
                        col.OptionsColumn.ReadOnly = true;
                        break;
                }
            }


            gvDeliveries.SelectionChanged += GvDeliveries_SelectionChanged;
            gvDeliveries.RowCellStyle += GvDeliveries_RowCellStyle;
            gvDeliveries.ValidatingEditor += GvDeliveries_ValidatingEditor;
            gvDeliveries.InvalidValueException += GvDeliveries_InvalidValueException;
        }

        /// <summary>
        /// Colors DeliveryDate red when it lies in the future, parsing the cell's display text back
        /// to a date. Any parse error is swallowed, and the cell keeps its default color.
        /// </summary>
        public void GvDeliveries_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            try
            {
                GridView view = sender as GridView;
                if (e.RowHandle >= 0 && e.Column.FieldName == "DeliveryDate")
                {
                    string fiedvalue = view.GetRowCellDisplayText(e.RowHandle, e.Column);
                    if (!string.IsNullOrEmpty(fiedvalue) && Convert.ToDateTime(fiedvalue) > DateTime.Now)
                    {
                        e.Appearance.ForeColor = System.Drawing.Color.Red;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs for a focused data row or for a Refresh (select all or clear all). The Add case
        /// treats the focused row as the one just selected. It recomputes QtyToGetLeft as QtyToGet
        /// minus the QTYToGet of all selected rows, then gives the focused row the smaller of its
        /// QTYAvailable and that remainder. With a target of 10 and 6 already taken, selecting a
        /// row with 8 available assigns 4; one with 3 available assigns 3.
        /// </summary>
        private void GvDeliveries_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            //Kod analizujący wybrane dostawy.Na podstawie wybranych danych podstawiana jest ilość do pobrania
            try
            {
                if (gvDeliveries.FocusedRowHandle >= 0 || e.Action == System.ComponentModel.CollectionChangeAction.Refresh)
                {
                    switch (e.Action)
                    {
                        case System.ComponentModel.CollectionChangeAction.Add:
                            QtyToGetLeft = QtyToGet;
                            for (int j = 0; j < gvDeliveries.RowCount; j++)
                            {
                                if (gvDeliveries.IsRowSelected(j))
                                {
                                    QtyToGetLeft -= Convert.ToDecimal(gvDeliveries.GetRowCellValue(j, "QTYToGet"));
                                }
                            }
                            // Clamped because selected quantities can add up to more than the
                            // target, for example after typing a larger value.
                            if (Math.Round(QtyToGetLeft, 4) < 0)
                            {
                                QtyToGetLeft = 0;
                            }
                            if (Convert.ToDateTime(gvDeliveries.GetRowCellValue(gvDeliveries.FocusedRowHandle, "DeliveryDate")) > DateTime.Now)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Uwaga wybrana dostawa jest z datą większą '" + Convert.ToDateTime(gvDeliveries.GetRowCellValue(gvDeliveries.FocusedRowHandle, "DeliveryDate")).ToString("yyyy-MM-dd") + "' niż data obecna.", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            var focusedQty = Convert.ToDecimal(gvDeliveries.GetRowCellValue(gvDeliveries.FocusedRowHandle, "QTYAvailable"));
                            if (Math.Round(focusedQty, 4) > Math.Round(QtyToGetLeft, 4))
                            {
                                gvDeliveries.SetRowCellValue(gvDeliveries.FocusedRowHandle, "QTYToGet", Math.Round(QtyToGetLeft, 4));
                            }
                            else
                            {
                                gvDeliveries.SetRowCellValue(gvDeliveries.FocusedRowHandle, "QTYToGet", Math.Round(focusedQty, 4));
                            }

                            deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(gvDeliveries.FocusedRowHandle, "ID")).Selection = true;


                            break;
                        // The deselected row is zeroed first, so the recomputed remainder no
                        // longer subtracts it.
                        case System.ComponentModel.CollectionChangeAction.Remove:
                            gvDeliveries.SetRowCellValue(gvDeliveries.FocusedRowHandle, "QTYToGet", 0);

                            deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(gvDeliveries.FocusedRowHandle, "ID")).Selection = false;
                            QtyToGetLeft = QtyToGet;
                            for (int j = 0; j < gvDeliveries.RowCount; j++)
                            {
                                if (gvDeliveries.IsRowSelected(j))
                                {
                                    QtyToGetLeft -= Convert.ToDecimal(gvDeliveries.GetRowCellValue(j, "QTYToGet"));
                                }
                            }
                            if (Math.Round(QtyToGetLeft, 4) < 0)
                            {
                                QtyToGetLeft = 0;
                            }
                            break;
                        // If the first row is selected, this is treated as select-all and QTYToGet
                        // is filled greedily in row order. With a target of 10 and availability 4,
                        // 5, 7, 2 the rows get 4, 5, 1, 0. Otherwise every row gets 0 and the
                        // remainder resets to the target. The future-date warning is shown at most
                        // once per refresh.
                        case System.ComponentModel.CollectionChangeAction.Refresh:

                            if (gvDeliveries.RowCount > 0)
                            {

                                var selected = gvDeliveries.IsRowSelected(0);
                                var dateMsgCall = false;
                                for (int i = 0; i < gvDeliveries.RowCount; i++)
                                {
                                    if (Convert.ToDateTime(gvDeliveries.GetRowCellValue(i, "DeliveryDate")) > DateTime.Now && !dateMsgCall)
                                    {
                                        DevExpress.XtraEditors.XtraMessageBox.Show("Uwaga wybrana dostawa jest z datą większą '" + Convert.ToDateTime(gvDeliveries.GetRowCellValue(i, "DeliveryDate")).ToString("yyyy-MM-dd") + "' niż data obecna.", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        dateMsgCall = true;
                                    }
                                    if (selected)
                                    {
                                        var itemQty = Convert.ToDecimal(gvDeliveries.GetRowCellValue(i, "QTYAvailable"));
                                        if (Math.Round(itemQty, 4) > Math.Round(QtyToGetLeft, 4))
                                        {
                                            gvDeliveries.SetRowCellValue(i, "QTYToGet", Math.Round(QtyToGetLeft, 4));
                                            QtyToGetLeft = 0;
                                        }
                                        else
                                        {
                                            gvDeliveries.SetRowCellValue(i, "QTYToGet", Math.Round(itemQty, 4));
                                            QtyToGetLeft -= itemQty;
                                        }
                                    }
                                    else
                                    {
                                        gvDeliveries.SetRowCellValue(i, "QTYToGet", 0);
                                        QtyToGetLeft = QtyToGet;
                                    }

                                }

                                // The handler is detached while rows left at 0 are unselected, so
                                // UnselectRow does not re-enter this method. Selection flags are
                                // then synced from the quantities.
                                gvDeliveries.SelectionChanged -= GvDeliveries_SelectionChanged;
                                for (int i = 0; i < gvDeliveries.RowCount; i++)
                                {
                                    var itemQty = Convert.ToDecimal(gvDeliveries.GetRowCellValue(i, "QTYToGet"));
                                    if (Math.Round(itemQty, 4) == 0)
                                    {
                                        gvDeliveries.UnselectRow(i);
                                        deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(i, "ID")).Selection = false;
                                    }
                                    else
                                    {
                                        deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(i, "ID")).Selection = true;
                                    }
                                }
                                gvDeliveries.SelectionChanged += GvDeliveries_SelectionChanged;
                            }



                            break;
                        default:
                            break;
                    }

                    // Refreshes the view after the cell values set above.
                    gvDeliveries.RefreshData();
                }
            }
            catch (Exception ex)
            {
                new UI.UIErrorMessage("Błąd podczas analizy wybranych dostaw.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error).ShowDialog();
            }
        }
        /// <summary>
        /// Re-selects rows whose delivery is flagged Selection and restores its stored QTYToGet.
        /// The stored value is written after SelectRow, so it wins over any quantity a
        /// SelectionChanged handler attached by SetBindings might assign.
        /// </summary>
        private void FrmSelectDelivery_Load(object sender, EventArgs e)
        {
            try
            {
                if (transfer != null)
                {
                    // A transfer has no planned or issued quantities, so these header fields are
                    // hidden.
                    layoutControlItemQTYPlaned.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    layoutControlItemQTYIssue.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    layoutControlItemQTYAvailable.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                }
                gvDeliveries.FocusedColumnChanged += GvDeliveries_FocusedColumnChanged;
                if (gvDeliveries.RowCount > 0)
                {
                    //Podświetlenie wybranych dostaw
                    for (int i = 0; i < gvDeliveries.RowCount; i++)
                    {
                        ProductionInventoryDelivery delivery = deliveries.Where(x => x.ID == (int)gvDeliveries.GetRowCellValue(i, "ID") && x.Selection == true).FirstOrDefault();
                        if (delivery != null)
                        {
                            gvDeliveries.SelectRow(i);
                            gvDeliveries.SetRowCellValue(i, "QTYToGet", delivery.QTYToGet);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new UI.UIErrorMessage("Błąd ładowania danych.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error).ShowDialog();
            }
        }
        /// <summary>
        /// BeginInvoke defers the post until focus has finished moving, then commits the edited
        /// value and recalculates the footer summaries.
        /// </summary>
        public void GvDeliveries_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                gvDeliveries.PostEditor();
                gvDeliveries.UpdateTotalSummary();
            }));
        }
        /// <summary>
        /// Commits any open edit first so the last typed value counts. With column errors the
        /// method does nothing and shows no message. Only selected rows have their QTYToGet copied
        /// into `deliveries`, and unselected entries keep whatever they held. The whole list then
        /// goes to MakeIssueStockDocForDelivery, and the progress indicator is stopped on both
        /// paths.
        /// </summary>
        public void BtnMakeStockDoc()
        {

            if (gvDeliveries.ActiveEditor != null)
            {
                gvDeliveries.PostEditor();
            }
            gvDeliveries.UpdateCurrentRow();

            if (!gvDeliveries.HasColumnErrors)
            {

                UIGlobals.UISession.StartProgress("Wystawianie dokumentów...");
                try
                {
                    int[] rows = gvDeliveries.GetSelectedRows();
                    for (int i = 0; i < rows.Length; i++)
                    {
                        decimal iQty = 0;
                        decimal.TryParse(gvDeliveries.GetRowCellValue(rows[i], "QTYToGet")?.ToString(), out iQty);
                        deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(rows[i], "ID")).QTYToGet = iQty;
                    }
                    bomline.Order.MakeIssueStockDocForDelivery(bomline, deliveries);
                    UIGlobals.UISession.StopProgress();
                }
                catch (Exception ex)
                {
                    UIGlobals.UISession.StopProgress();
                    new UI.UIErrorMessage("Błąd podczas analizy produktów.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error).ShowDialog();
                }
            }
        }

        /// <summary>
        /// Applies only to QTYToGet. A value below zero or above the row's QTYAvailable is silently
        /// replaced by the editor's old value, since e.Valid is never set to false here. A positive
        /// value selects the row and a zero unselects it, keeping the Selection flag in step. A
        /// conversion error is swallowed, and e is left as it was.
        /// </summary>
        private void GvDeliveries_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            try
            {
                if (gvDeliveries.FocusedColumn.FieldName != "QTYToGet") return;
                if (Convert.ToDecimal(e.Value) < 0 || Convert.ToDecimal(e.Value) > Convert.ToDecimal(gvDeliveries.GetRowCellValue(gvDeliveries.FocusedRowHandle, "QTYAvailable")))
                {
                    e.Value = (sender as BaseView).ActiveEditor.OldEditValue;
                    return;
                }
                if (Convert.ToDecimal(e.Value) > 0)
                {
                    gvDeliveries.SelectRow(gvDeliveries.FocusedRowHandle);
                    deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(gvDeliveries.FocusedRowHandle, "ID")).Selection = true;
                }
                else if (Convert.ToDecimal(e.Value) == 0)
                {
                    gvDeliveries.UnselectRow(gvDeliveries.FocusedRowHandle);
                    deliveries.FirstOrDefault(x => x.ID == (int)gvDeliveries.GetRowCellValue(gvDeliveries.FocusedRowHandle, "ID")).Selection = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Shows the error text in a dialog, not just as an icon, whenever the grid reports an
        /// invalid value for a cell.
        /// </summary>
        private void GvDeliveries_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError;
            e.WindowCaption = "Błąd wprowadzania";
            e.ErrorText = "Ilość do wydania nie może przekraczać ilości dostępnej!";
        }
    }
}
