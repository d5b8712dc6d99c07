/*
 * Shows a form that lists pending stock-link entries from Orders.GetStockLinkBuffer in a
 * multi-select grid and can, for the ticked rows, either issue external stock documents or delete
 * the entries. Load configures the grid, rebuilds its columns through AddColumn (which applies
 * per-field rights and picks an editor per presentation type) and hides both toolbar buttons. The
 * recreate handler loads each selected ProductionInventoryDoc through the shared UnitOfWork,
 * dispatches on its StockDocKind to the matching integration call, writes results back, commits,
 * and runs optional Script hooks before and after each document. The delete handler marks the
 * selected entries deleted and commits once for all of them.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Manufacturing.UI.Application;
using DevExpress.XtraEditors.Controls;
using PrilaDex.Manufacturing.UI.Enums;
using DevExpress.Utils;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.UI.UI;
using System.Linq;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Integration.Utils;

namespace PrilaDex.Manufacturing.UI
{
    public partial class UIStockLinkStatus : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this instance is replaced at once
        /// by the caller's unit of work; every load, change and commit in the handlers goes through
        /// that shared instance, and the form's Dispose only disposes designer components, not it.
        /// </summary>
        UnitOfWork uow = new UnitOfWork();

        /// <summary>
        /// Optional hooks; every call site uses ?. so a null Script skips the hooks and never
        /// blocks document creation.
        /// </summary>
        public PrilaDex.Manufacturing.Core.Scripting.IOrderScript Script { get; set; }

        /// <summary>
        /// The caller owns the unit of work passed in; objects fetched with GetObjectByKey live in
        /// it, so its pending changes are committed or dropped by this form's handlers.
        /// </summary>
        public UIStockLinkStatus(UnitOfWork _uow)
        {
            uow = _uow;

            // Load fires when the form is first shown, after InitializeComponent has created the
            // grid and bars, so hooking it before InitializeComponent is harmless.
            this.Load += new EventHandler(UIStockLinkStatus_Load);

            InitializeComponent();
        }

        /// <summary>
        /// Runs once on first show: applies grid and toolbar settings, binds the buffer data,
        /// replaces the columns with a fixed set of six, and disables and hides both toolbar
        /// buttons.
        /// </summary>
        public void UIStockLinkStatus_Load(object sender, EventArgs e)
        {
            // The settings that follow are applied after ConfigureGrid, so they take effect over
            // whatever that call sets for the same options.
            CommonFunctions.ConfigureGrid(grdOrderItems, true, false, true, false, true);
            gvOrderItems.OptionsView.ShowGroupPanel = false;
            gvOrderItems.OptionsSelection.EnableAppearanceFocusedRow = false;
            gvOrderItems.OptionsCustomization.AllowQuickHideColumns = true;
            gvOrderItems.OptionsMenu.EnableColumnMenu = true;
            gvOrderItems.OptionsSelection.MultiSelect = true;
            gvOrderItems.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DevExpress.Utils.DefaultBoolean.True;
            gvOrderItems.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            // Locks the toolbar so users cannot customize, move or toggle bars at run time.
            barManager1.AllowCustomization = false;
            barManager1.AllowMoveBarOnToolbar = false;
            barManager1.AllowQuickCustomization = false;
            barManager1.AllowShowToolbarsPopup = false;

            // The data source is bound before the columns are cleared, so any columns the grid
            // auto-creates from the source are removed by Clear below and only the six columns
            // added here remain.
            grdOrderItems.DataSource = Orders.GetStockLinkBuffer();
            grdOrderItems.RefreshDataSource();

            gvOrderItems.Columns.Clear();
            // typeof(ProductionInventoryDoc) supplies the class name used as the rights key
            // together with each field name in AddColumn, so rights are looked up per field of
            // that class.
            _ = AddColumn(ref gvOrderItems, typeof(ProductionInventoryDoc), "OrderNumber", "Nr Zlecenia", UIColumnPresentationType.Text, true, false, "", 80, null, null, null);
            _ = AddColumn(ref gvOrderItems, typeof(ProductionInventoryDoc), "ItemCode", "Kod pozycji", UIColumnPresentationType.Text, true, false, "", 80, null, null, null);
            // QTY passes mask n5, so a quantity of 1.5 displays as 1.50000; SiteID passes an empty
            // mask and falls back to n2, so 3 displays as 3.00.
            _ = AddColumn(ref gvOrderItems, typeof(ProductionInventoryDoc), "QTY", "Ilość", UIColumnPresentationType.Number, true, false, "n5", 80, null, null, null);
            _ = AddColumn(ref gvOrderItems, typeof(ProductionInventoryDoc), "SiteID", "Id magazynu", UIColumnPresentationType.Number, true, false, "", 80, null, null, null);
            _ = AddColumn(ref gvOrderItems, typeof(ProductionInventoryDoc), "DocExtType", "Typ dok.", UIColumnPresentationType.Text, true, false, "", 80, null, null, null);
            // ID is kept as a hidden column: the delete handler reads it by field name with
            // GetRowCellValue, which still works for columns that are not visible.
            var ok = AddColumn(ref gvOrderItems, typeof(ProductionInventoryDoc), "ID", "ID", UIColumnPresentationType.Number, true, false, "", 80, null, null, null);
            ok.Visible = false;
            gvOrderItems.OptionsView.ColumnAutoWidth = true;

            // Both buttons are disabled and set to Never visibility here, so their handlers only
            // run if something re-enables and shows them after Load.
            btReCreateDocument.Enabled = false;
            btReCreateDocument.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

            btDeleteDocument.Enabled = false;
            btDeleteDocument.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }

        /// <summary>
        /// Builds one grid column and appends it to gridview; the ref parameter is never
        /// reassigned, so it behaves like a normal reference. The field's right decides binding,
        /// caption and editability, columntype decides the in-place editor and display format, and
        /// showSummary adds a footer sum. The new column is returned so callers can adjust it, as
        /// Load does to hide ID.
        /// </summary>
        public DevExpress.XtraGrid.Columns.GridColumn AddColumn(ref DevExpress.XtraGrid.Views.Grid.GridView gridview, Type gridObjectType, string fieldName, string caption, UIColumnPresentationType columntype, bool colReadOnly, bool showSummary, string mask, int colwidth, object columnDatasource, string valueMember, string displayMember)
        {


            DevExpress.XtraGrid.Columns.GridColumn col = new DevExpress.XtraGrid.Columns.GridColumn();
            // NoAccess is only a starting value; GetRight overwrites it before the switch reads
            // it.
            ControlRights columnRights = ControlRights.NoAccess;

            string ClassName = gridObjectType.Name;
            // The right is looked up by form object type, class name and field name, for example
            // ProductionInventoryDoc and QTY.
            columnRights = SystemService.GetRight(RightObjectType.Form, ClassName, fieldName);

            switch (columnRights)
            {
                // HiddenValues never sets FieldName, so the column is not bound to data; the
                // caption is wrapped in asterisks, so Ilość shows as *Ilość*, and editing is
                // blocked.
                case ControlRights.HiddenValues:
                    col.Caption = String.Format("*{0}*", caption);
                    col.OptionsColumn.ReadOnly = true;
                    col.OptionsColumn.AllowEdit = false;
                    break;
                // ReadOnly binds the field but forbids editing and prefixes the caption, so Ilość
                // shows as *Ilość*.
                case ControlRights.ReadOnly:
                    col.FieldName = fieldName;
                    col.Caption = "*" + caption;
                    col.OptionsColumn.ReadOnly = true;
                    col.OptionsColumn.AllowEdit = false;
                    break;
                // Edit makes the column editable regardless of the colReadOnly argument.
                case ControlRights.Edit:
                    col.FieldName = fieldName;
                    col.Caption = caption;
                    col.OptionsColumn.ReadOnly = false;
                    col.OptionsColumn.AllowEdit = true;
                    break;
                // Only NoAccess uses the caller's colReadOnly flag; a right matched by no case
                // leaves FieldName and Caption unset and the default column options in place.
                case ControlRights.NoAccess:
                    col.FieldName = fieldName;
                    col.Caption = caption;
                    col.OptionsColumn.ReadOnly = colReadOnly;
                    col.OptionsColumn.AllowEdit = !colReadOnly;
                    break;
            }

            // Filtering is turned off for every column built here, whatever its type.
            col.OptionsFilter.AllowFilter = false;
            col.Width = colwidth;

            switch (columntype)
            {
                // The same mask drives the edit mask and the display format, defaulting to n2 when
                // mask is null or empty.
                case UIColumnPresentationType.Number:

                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit numberEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                    numberEdit.BorderStyle = BorderStyles.NoBorder;
                    numberEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    numberEdit.Mask.EditMask = String.IsNullOrEmpty(mask) ? "n2" : mask;
                    // Every editor wired to repositoryItem_EditValueChanged posts each change to
                    // the grid as soon as it happens rather than when the cell is left.
                    numberEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.ColumnEdit = numberEdit;
                    col.DisplayFormat.FormatType = FormatType.Numeric;
                    col.DisplayFormat.FormatString = String.IsNullOrEmpty(mask) ? "n2" : mask;
                    break;
                // Integer columns ignore the mask argument and always use n0, so 12.7 displays as
                // 13.
                case UIColumnPresentationType.Integer:

                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit integerEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                    integerEdit.BorderStyle = BorderStyles.NoBorder;
                    integerEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    integerEdit.Mask.EditMask = "n0";
                    integerEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.ColumnEdit = integerEdit;
                    col.DisplayFormat.FormatType = FormatType.Numeric;
                    col.DisplayFormat.FormatString = "n0";
                    break;
                case UIColumnPresentationType.Text:
                    {
                        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                        textEdit.BorderStyle = BorderStyles.NoBorder;
                        textEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                        col.ColumnEdit = textEdit;
                    }
                    break;
                // Currency uses a calculator editor with the same mask fallback to n2 as Number.
                case UIColumnPresentationType.Currency:
                    DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit calcEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
                    calcEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    calcEdit.Mask.EditMask = String.IsNullOrEmpty(mask) ? "n2" : mask;
                    col.ColumnEdit = calcEdit;
                    calcEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.DisplayFormat.FormatType = FormatType.Numeric;
                    col.DisplayFormat.FormatString = String.IsNullOrEmpty(mask) ? "n2" : mask;
                    break;
                case UIColumnPresentationType.CheckBox:
                    DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
                    checkEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.ColumnEdit = checkEdit;
                    break;
                // With a null mask the column display format falls back to d; a non-null mask is
                // applied to the editor's display format instead of the column's.
                case UIColumnPresentationType.Date:
                    DevExpress.XtraEditors.Repository.RepositoryItemDateEdit dateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
                    dateEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    col.DisplayFormat.FormatType = FormatType.DateTime;
                    if (mask != null)
                        dateEdit.DisplayFormat.FormatString = mask;
                    else
                        col.DisplayFormat.FormatString = "d";
                    dateEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.ColumnEdit = dateEdit;
                    break;
                // With a null mask the editor uses the general g pattern for mask, display and
                // edit formats; otherwise only its display format takes the mask.
                case UIColumnPresentationType.DateTime:
                    DevExpress.XtraEditors.Repository.RepositoryItemDateEdit datetimeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
                    datetimeEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    col.DisplayFormat.FormatType = FormatType.DateTime;
                    if (mask != null)
                        datetimeEdit.DisplayFormat.FormatString = mask;
                    else
                    {
                        datetimeEdit.Mask.EditMask = "g";
                        datetimeEdit.DisplayFormat.FormatString = "g";
                        datetimeEdit.EditFormat.FormatString = "g";
                    }
                    datetimeEdit.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
                    datetimeEdit.VistaEditTime = DevExpress.Utils.DefaultBoolean.True;
                    datetimeEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.ColumnEdit = datetimeEdit;
                    break;
                case UIColumnPresentationType.Time:
                    DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit timeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit();
                    timeEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);

                    col.ColumnEdit = timeEdit;
                    break;
                // Lookup is the only case that uses columnDatasource, valueMember and
                // displayMember; NullText is set so a missing match shows blank.
                case UIColumnPresentationType.Lookup:
                    DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit lookupEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
                    lookupEdit.BestFitMode = BestFitMode.BestFitResizePopup;
                    lookupEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    lookupEdit.DataSource = columnDatasource;
                    lookupEdit.DisplayMember = displayMember;
                    lookupEdit.ValueMember = valueMember;
                    lookupEdit.NullText = "";
                    col.ColumnEdit = lookupEdit;
                    break;
                // The grid lookup editor gets no data source here, so any caller using this type
                // has to supply one on the returned column.
                case UIColumnPresentationType.GridLookup:
                    DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit gridlookupEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
                    gridlookupEdit.BestFitMode = BestFitMode.BestFitResizePopup;
                    gridlookupEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.ColumnEdit = gridlookupEdit;
                    break;
                case UIColumnPresentationType.Memo:
                    DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit memoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
                    col.ColumnEdit = memoEdit;
                    break;
                case UIColumnPresentationType.MemoEx:
                    DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit memoExEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
                    memoExEdit.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
                    memoExEdit.ShowIcon = false;
                    memoExEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.ColumnEdit = memoExEdit;
                    break;
                case UIColumnPresentationType.Picture:
                    DevExpress.XtraEditors.Repository.RepositoryItemImageEdit imageEdit = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
                    imageEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.ColumnEdit = imageEdit;
                    break;
                case UIColumnPresentationType.PictureComboBox:
                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox imageComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    imageComboBox.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    col.ColumnEdit = imageComboBox;
                    break;
                case UIColumnPresentationType.Password:
                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit passwordEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                    passwordEdit.BorderStyle = BorderStyles.NoBorder;
                    passwordEdit.EditValueChanged += new EventHandler(repositoryItem_EditValueChanged);
                    passwordEdit.PasswordChar = '*';
                    col.ColumnEdit = passwordEdit;
                    break;
                // Progress bars show their value as a percentage and get no change handler, since
                // they are display-only.
                case UIColumnPresentationType.ProgressBar:
                    DevExpress.XtraEditors.Repository.RepositoryItemProgressBar progressBarEdit = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
                    progressBarEdit.BorderStyle = BorderStyles.NoBorder;
                    progressBarEdit.PercentView = true;
                    col.ColumnEdit = progressBarEdit;
                    break;
                // Types with no case get a read-only text editor that cannot take focus.
                default:
                    DevExpress.XtraEditors.Repository.RepositoryItemTextEdit defaultEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                    defaultEdit.AllowFocused = false;
                    defaultEdit.ReadOnly = true;
                    col.ColumnEdit = defaultEdit;
                    break;
            }

            // A summary turns on the view's footer and keeps the total updated; the sum is always
            // formatted as n2, for example 1.5 and 2.25 show as 3.75.
            if (showSummary)
            {
                gridview.OptionsView.ShowFooter = true;
                gridview.OptionsBehavior.AutoUpdateTotalSummary = true;
                col.SummaryItem.DisplayFormat = @"{0:n2}";
                col.SummaryItem.FieldName = fieldName;
                col.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            }

            // For HiddenValues the editor's text is masked with asterisks; the cast succeeds only
            // for editors derived from RepositoryItemTextEdit, and any other editor throws here
            // and the exception is discarded so the column is still added.
            if (columnRights == ControlRights.HiddenValues)
            {
                try { ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)col.ColumnEdit).PasswordChar = '*'; }
                catch (Exception) { }
            }


            // The count is read before Add, so the first column added gets VisibleIndex 1 and the
            // sixth gets 6, which keeps columns in the order AddColumn is called.
            col.VisibleIndex = gridview.Columns.Count + 1;
            gridview.Columns.Add(col);
            return col;
        }

        /// <summary>
        /// Posts the editor's current value into its host control right after each change, so the
        /// bound row updates immediately; the Parent type is compared exactly, so only a plain
        /// GridControl or TreeList host is matched.
        /// </summary>
        public void repositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            if ((sender as DevExpress.XtraEditors.BaseEdit).Parent != null && (sender as DevExpress.XtraEditors.BaseEdit).Parent.GetType() == typeof(DevExpress.XtraGrid.GridControl))
            {
                DevExpress.XtraEditors.BaseEdit internalEditor = (DevExpress.XtraEditors.BaseEdit)sender;
                ((DevExpress.XtraGrid.GridControl)internalEditor.Parent).DefaultView.PostEditor();
            }

            if ((sender as DevExpress.XtraEditors.BaseEdit).Parent != null && (sender as DevExpress.XtraEditors.BaseEdit).Parent.GetType() == typeof(DevExpress.XtraTreeList.TreeList))
            {
                DevExpress.XtraEditors.BaseEdit internalEditor = (DevExpress.XtraEditors.BaseEdit)sender;
                ((DevExpress.XtraTreeList.TreeList)internalEditor.Parent).PostEditor();
            }
        }

        /// <summary>
        /// For each selected row, loads the document entry, builds an external inventory document
        /// matching its kind, creates it through the integration service, and on success writes the
        /// returned numbers back and commits. Each row commits separately, so rows processed before
        /// a later failure stay committed.
        /// </summary>
        public void BtReCreateDocument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Row handles come from the checkbox selection set up in Load; the loop follows
                // their order.
                var indexes = gvOrderItems.GetSelectedRows();
                for (int j = 0; j < indexes.Length; j++)
                {
                    // The key comes from the row's ID column via GetDataRow, which returns a
                    // DataRow only when the grid is bound to a DataTable or DataView.
                    var doc = (ProductionInventoryDoc)uow
                        .GetObjectByKey(typeof(ProductionInventoryDoc), gvOrderItems.GetDataRow(indexes[j])["ID"]);

                    switch (doc.StockDocKind)
                    {
                        case StockDocKind.Issue:
                            // A null Script makes the comparison false, so creation goes on; only
                            // an explicit false from the hook stops it, and return leaves the
                            // whole handler, skipping any remaining selected rows and the grid
                            // reload at the end.
                            if (Script?.BeforeIssueDocumentCreation() == false)
                            {
                                return;
                            }

                            // An issue document has a single position built from the entry: its
                            // quantity, item identifiers, price and unit, with the site code as
                            // inventory code and the current user as receiver.
                            var inventoryDocument = new InventoryDocument
                            {
                                InventoryCode = doc.Site.SiteCode,
                                ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName
                            };
                            inventoryDocument.DocumentPositions.Add(new InventoryDocumentPosition { Quantity = doc.QTY, ProductId = doc.Item.HMID, ProductCode = doc.Item.ItemCode, Price = doc.ItemPrice, UnitOfMeasure = doc.UoM });

                            // result and wg are declared in this section; switch sections share
                            // one scope, so later sections assign them without var. If Order,
                            // Receipt or ReceiptGroup is null the group falls back to 0.
                            var wg = (int?)doc?.Order?.Receipt?.ReceiptGroup ?? 0;

                            var result = PrilaDex.Manufacturing.Common.GlobalIntegration.IntegrationService.CreateIssueDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), inventoryDocument, doc.Order.ID, doc.Order.DocNumber, "PZF", false, 0, "", wg);
                            // Only a Success whose ReturnValue is IncomeDocumentInfo updates the
                            // entry; a Success with any other return value leaves the entry
                            // pending and shows no message.
                            if (result is Integration.Utils.Result.Success success && success.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo documentInfo)
                            {
                                // li carries one result with the stock document id and its single
                                // line id, which is what the after-hook receives.
                                List<HMDocResultInfo> li = new List<HMDocResultInfo>();
                                HMDocResultInfo h = new HMDocResultInfo();
                                h.IdMG = documentInfo.StockDocumentId;
                                h.IdsMZ.Add(documentInfo.StockDocLineId);
                                li.Add(h);
                                // These writes record the created document on the entry and mark
                                // it Issued, so the buffer reload after the loop reflects the new
                                // status.
                                doc.DocNumber = documentInfo.DocumentNumber;
                                doc.DocDate = DateTime.Now;
                                doc.StockDocLineID = documentInfo.StockDocLineId;
                                doc.StockDocID = documentInfo.StockDocumentId;
                                doc.DocStatus = StockDocStatus.Issued;
                                doc.ItemPrice = doc.ItemPrice;
                                doc.DocLineValue = doc.DocLineValue;
                                doc.DocLP = documentInfo.DocumentLp;
                                // The external document's user is changed to the current user
                                // before the local commit, so if the commit then throws, the
                                // external change is already done while the entry's changes are
                                // dropped in the outer catch.
                                PrilaDex.Manufacturing.Common.GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, documentInfo.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");
                                uow.CommitChanges();
                                // A failing after-hook is reported but not rethrown, so the commit
                                // above stands and the loop moves on to the next row.
                                try
                                {
                                    Script?.AfterIssueDocumentCreation(li);
                                }
                                catch (Exception ex)
                                {
                                    DevExpress.XtraEditors.XtraMessageBox.Show($"Błąd podczas wykonywania skryptu 'AfterIssueDocumentCreation'. \n\"{ex.Message}\"");
                                }
                            }
                            // An Error result only shows its message; nothing is committed for
                            // this row and the loop continues.
                            if (result is Integration.Utils.Result.Error error)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show($"Nie można wystawić dokumentu. \n\"{error.Message}\"");
                            }
                            break;

                        case StockDocKind.IssueCorrection:
                            if (Script?.BeforeIssueCorrectionDocumentCreation() == false)
                            {
                                return;
                            }

                            // The correction targets the original line through CorrectionToLP and
                            // corrects quantity only, using the entry's QTY both as position
                            // quantity and as correction quantity.
                            var inventoryCorrectionDocument = new InventoryDocument { InventoryCode = doc.Site.SiteCode, ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName };
                            inventoryCorrectionDocument.DocumentPositions.Add(new InventoryDocumentPosition
                            {
                                Quantity = doc.QTY,
                                Price = doc.ItemPrice,
                                ProductId = doc.Item.HMID,
                                ProductCode = doc.Item.ItemCode,
                                UnitOfMeasure = doc.Item.UoM,
                                PositionCorrectionInfo = new IntegrationPositionCorrectionInfo(Integration.Model.Enums.IsAfterCorrection.Before)
                                {
                                    CorrectionToLp = doc.CorrectionToLP,
                                    CorrectionType = Integration.Model.Enums.CorrectionType.Quantity,
                                    Quantity = doc.QTY
                                }
                            });

                            // CorrectionToID identifies the document being corrected; the argument
                            // order differs from the issue call, with PZF before the order number.
                            result = PrilaDex.Manufacturing.Common.GlobalIntegration.IntegrationService.CreateIssueCorrectionDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), inventoryCorrectionDocument, doc.Order.ID, "PZF", doc.Order.DocNumber, doc.CorrectionToID, false, "");

                            if (result is Integration.Utils.Result.Success success1 && success1.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo documentInfo1)
                            {
                                List<HMDocResultInfo> li = new List<HMDocResultInfo>();
                                HMDocResultInfo h = new HMDocResultInfo();
                                h.IdMG = documentInfo1.StockDocumentId;
                                h.IdsMZ.Add(documentInfo1.StockDocLineId);
                                li.Add(h);
                                doc.DocNumber = documentInfo1.DocumentNumber;
                                doc.DocDate = DateTime.Now;
                                doc.StockDocLineID = documentInfo1.StockDocLineId;
                                doc.StockDocID = documentInfo1.StockDocumentId;
                                doc.DocStatus = StockDocStatus.Issued;
                                // After a successful issue correction the entry's price is set to
                                // zero.
                                doc.ItemPrice = decimal.Zero;
                                doc.DocLineValue = doc.DocLineValue;
                                doc.DocLP = documentInfo1.DocumentLp;
                                PrilaDex.Manufacturing.Common.GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, documentInfo1.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");
                                uow.CommitChanges();
                                try
                                {
                                    Script?.AfterIssueCorrectionDocumentCreation(li);
                                }
                                catch (Exception ex)
                                {
                                    DevExpress.XtraEditors.XtraMessageBox.Show($"Błąd podczas wykonywania skryptu 'AfterIssueCorrectionDocumentCreation'. \n\"{ex.Message}\"");
                                }
                            }
                            if (result is Integration.Utils.Result.Error error1)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show($"Nie można wystawić dokumentu. \n\"{error1.Message}\"");
                            }
                            break;
                        // Income documents also carry the entry's external document type and a
                        // fixed comment.
                        case StockDocKind.Income:
                            if (Script?.BeforeIncomeDocumentCreation() == false)
                            {
                                return;
                            }


                            var type = "";

            var incomeDocument = new InventoryDocument()
            {
                InventoryCode = doc.Site.SiteCode,
                DocumentType = doc.DocExtType,
                Comment = "Opis PZF",
                ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName
            };
            incomeDocument.DocumentPositions.Add(new InventoryDocumentPosition { Quantity = doc.QTY, Price = doc.ItemPrice, ProductId = doc.Item.HMID, ProductCode = doc.Item.ItemCode, UnitOfMeasure = doc.Item.UoM });

            // One branch passes the order's serial and lot flags, its sequence pattern and the
            // last-delivery-number getter and setter for numbering; the other passes two null
            // flags only.
            var numberInfo = default(DocumentNumberInfo);
            if (type == null)
            {
                numberInfo = new DocumentNumberInfo(
                    doc.Order.EnableSerialNumbers ?? false,
                    doc.Order.EnableLotNumbers ?? false,
                    doc.Order.SequencePattern,
                    ProductionOrder.GetLastDeliveryNumber,
                    ProductionOrder.SetLastDeliveryNumber);
            }
            else
            {
                numberInfo = new DocumentNumberInfo((bool?)null, (bool?)null);
            }

            wg = (int?)doc?.Order?.Receipt?.ReceiptGroup ?? 0;

            // The buffer flag comes from the transfer-to-buffer setting through CanDocBuffor, and
            // wg is recomputed from this entry's receipt group.
            result = PrilaDex.Manufacturing.Common.GlobalIntegration.IntegrationService.CreateIncomeDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), incomeDocument, doc.Order.ID, doc.Order.DocNumber, numberInfo, "PZF", Globals.CanDocBuffor(Module.Defs.SETTINGS_MANUFACTURE_TRANSFERTOBUFOR), type, 0, "", wg, "");
            // Any Success commits pending changes and runs the after-hook, even when ReturnValue
            // is not IncomeDocumentInfo, in which case hm stays empty and no user change is made.
            if (result is Integration.Utils.Result.Success success2)
            {
                HMDocResultInfo hm = new HMDocResultInfo();
                if (success2.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo && success2.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo
                    doc4)
                {
                    hm.IdMG = doc4.StockDocumentId;
                    hm.IdsMZ.Add(doc4.StockDocumentId);

                    PrilaDex.Manufacturing.Common.GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, doc4.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");
                }

                uow.CommitChanges();
                try
                {
                    Script?.AfterIncomeDocumentCreation(hm);
                }
                catch (Exception ex)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show($"Błąd podczas wykonywania skryptu 'AfterIncomeDocumentCreation'. \n\"{ex.Message}\"");
                }
            }

            if (result is Integration.Utils.Result.Error error2)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show($"Problem z wystawianym dokumentem. \n\"{error2.Message}\"");
            }

            break;

        // Same flow as income, with a single correction position and its own buffer setting.
        case StockDocKind.IncomeCorrection:
            if (Script?.BeforeIncomeCorrectionDocumentCreation() == false)
            {
                return;
            }

            var incomeCorrectionDocument = new InventoryDocument()
            {
                InventoryCode = doc.Site.SiteCode,
                DocumentType = doc.DocExtType,
                Comment = "Opis PZF",
                ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName
            };
            // Prices are zero and the quantity is QTYAfterCorrection, which must have a value for
            // the decimal cast; the correction type is cast number for number between the two
            // enums. The object initializer runs after the constructor, so IsAfterCorrection ends
            // up as Before.
            incomeCorrectionDocument.DocumentPositions.Add(new InventoryDocumentPosition { ProductId = doc.Item.HMID, UnitOfMeasure = doc.Item.UoM, Price = decimal.Zero, PositionCorrectionInfo = new IntegrationPositionCorrectionInfo(Integration.Model.Enums.IsAfterCorrection.After) { CorrectionToLp = doc.CorrectionToLP, CorrectionType = (Integration.Model.Enums.CorrectionType)doc.CorrectionType, Quantity = (decimal)doc.QTYAfterCorrection, IsAfterCorrection = Integration.Model.Enums.IsAfterCorrection.Before, Price = decimal.Zero, UnitOfMeasure = doc.Item.UoM } });

            // CorrectionToID names the income document being corrected.
            result = PrilaDex.Manufacturing.Common.GlobalIntegration.IntegrationService.CreateIncomeCorrectionDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), incomeCorrectionDocument, doc.Order.ID, "PZF", doc.Order.DocNumber, doc.CorrectionToID, Globals.CanDocBuffor(Module.Defs.SETTINGS_MANUFACTURE_INCOMECORRECTIONTOBUFOR), 0, "");

            if (result is Integration.Utils.Result.Success success3)
            {
                HMDocResultInfo hm = new HMDocResultInfo();
                if (success3.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo && success3.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo
                    doc5)
                {
                    hm.IdMG = doc5.StockDocumentId;
                    hm.IdsMZ.Add(doc5.StockDocumentId);

                    PrilaDex.Manufacturing.Common.GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, doc5.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");
                }
                uow.CommitChanges();
                try
                {
                    Script?.AfterIncomeCorrectionDocumentCreation(hm);
                }
                catch (Exception ex)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show($"Błąd podczas wykonywania skryptu 'AfterIncomeCorrectionDocumentCreation'. \n\"{ex.Message}\"");
                }
            }

            if (result is Integration.Utils.Result.Error error4)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show($"Nie można wystawić dokumentu. \n\"{error4.Message}\"");
            }

            break;
                    }
                }

                // Reached only when no before-hook returned false and nothing threw; the buffer is
                // reloaded so issued entries drop out or change status.
                grdOrderItems.DataSource = Orders.GetStockLinkBuffer();
                grdOrderItems.RefreshDataSource();
            }
            catch (Exception ex)
            {
                // Drops only uncommitted changes: rows already committed in earlier iterations and
                // documents already created externally remain.
                uow.DropChanges();
                UIErrorMessage errorMessage = new UIErrorMessage("Błąd podczas próby wystawiania dokumentów.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                errorMessage.ShowDialog();
            }
        }

        /// <summary>
        /// Marks every selected entry deleted in the shared unit of work and commits once, so the
        /// deletions are saved together.
        /// </summary>
        public void BtDeleteDocument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Negative handles, such as group rows selected through their checkbox, are
                // skipped so only data rows are deleted.
                var rows = gvOrderItems.GetSelectedRows().Where(x => x >= 0);
                foreach (var row in rows)
                {
                    // The key is read by field name from the hidden ID column.
                    var doc = (ProductionInventoryDoc)uow
                        .GetObjectByKey(typeof(ProductionInventoryDoc), gvOrderItems.GetRowCellValue(row, "ID"));
                    doc.Delete();
                }



                // The single commit runs after the loop; if any lookup or delete throws first,
                // nothing is committed here and the error is shown.
                uow.CommitChanges();
                // The buffer is queried again so the deleted entries no longer appear.
                grdOrderItems.DataSource = Orders.GetStockLinkBuffer();
            }
            catch (Exception ex)
            {
                UIErrorMessage errorMessage = new UIErrorMessage("Błąd podczas próby usuwania dokumentów.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                errorMessage.ShowDialog();
            }
        }
    }
}
