/*
 * Backs a ribbon document that builds one batch stock-transfer (MM) document moving materials from
 * a chosen source site to a work-in-progress destination site. The "load" menu action fills
 * `positions` from `Inventory.GetTransferDocPositions`, and the grid edits that list in place.
 * Users enter quantities by hand, auto-fill them with `FillQTY`, or pick deliveries through the
 * row button. The "generate" action validates, then calls `MakeMM`. `MakeMM` turns each non-zero
 * row into a `ProductionInventoryDoc` in `muow`, sends one document model to the integration
 * service, and copies the returned numbers back before committing. Changing the source site clears
 * the grid, so loaded rows always match the current source.
 */
using DevExpress.Data;
using DevExpress.Utils.Layout;
using DevExpress.Xpo;
using KS.Gantt.Core;
using Prism.Unity;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Integration;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
    public partial class UIMM : UIBaseRibbonDoc
    {
        /// <summary>
        /// Rows shown in the grid and edited in place; null until loaded and again after
        /// `ClearGrid`, which is why the menu actions test it for null before use.
        /// </summary>
        private List<ProductionInventoryTransfer> positions;

        /// <summary>
        /// Unit of work owned by this form and used for loading positions, looking up sites and doc
        /// types, and creating the transfer docs; it is separate from the base `uow` used by
        /// `GetRelatedMm` and the link-status dialog.
        /// </summary>
        public UnitOfWork muow;
        
        /// <summary>
        /// Resolved in the constructor and used by `DoLoadObject` to fetch the stored script for
        /// this screen.
        /// </summary>
        public ScriptProvider<IUIMMScript> _scriptProvider;
        public IUIMMScript _script;

        #region overrideMethods
        /// <summary>
        /// Menu setup errors are caught and shown in a dialog instead of stopping the form from
        /// opening.
        /// </summary>
        public override void ConfigureMenu()
        {
            try
            {
                Toolbars.MenuMMInitialize(this.RibbonControlDoc);
            }
            catch (Exception e)
            {
                UIErrorMessage msg = new UIErrorMessage("Błąd podczas konfiguracji menu.", e.Message + "\n\n" + e.StackTrace, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// Binds both site lookups to the inventory site list with `ID` as the value, replacing the
        /// value members set in the designer; `EditValue` on both is then the site key that
        /// `GetObjectByKey` and the int casts elsewhere expect.
        /// </summary>
        public override void SetBindings()
        {
            cmbDestinationSiteID.Properties.DataSource = PrilaDex.Manufacturing.Core.Services.Inventory.GetInventorySites();
            cmbDestinationSiteID.Properties.DisplayMember = "Description";
            cmbDestinationSiteID.Properties.ValueMember = "ID";

            // `PopulateColumns` creates a column for every field; the key column is then removed
            // so the dropdown shows only the descriptive fields.
            cmbDestinationSiteID.Properties.PopulateColumns();

            DevExpress.XtraEditors.Controls.LookUpColumnInfo prop = cmbDestinationSiteID.Properties.Columns.FirstOrDefault(x => x.FieldName == "ID");
            if (prop != null)
                cmbDestinationSiteID.Properties.Columns.Remove(prop);

            // A second call fills the source list, so each lookup gets its own site list.
            cmbSourceSiteID.Properties.DataSource = PrilaDex.Manufacturing.Core.Services.Inventory.GetInventorySites();
            cmbSourceSiteID.Properties.DisplayMember = "Description";
            cmbSourceSiteID.Properties.ValueMember = "ID";

            cmbSourceSiteID.Properties.PopulateColumns();

            prop = cmbSourceSiteID.Properties.Columns.FirstOrDefault(x => x.FieldName == "ID");
            if (prop != null)
                cmbSourceSiteID.Properties.Columns.Remove(prop);

        }

        #endregion
        /// <summary>
        /// Supplies a rich tooltip only for grid column headers whose `ToolTip` text is not empty;
        /// for cells, empty headers or other controls `e.Info` is left unset and no custom tip
        /// appears.
        /// </summary>
        public void ToolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {

            if (e.SelectedControl != grdMM)
                return;

            DevExpress.Utils.ToolTipControlInfo info = null;
            DevExpress.XtraGrid.Views.Grid.GridView view = grdMM.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo pnt = view.CalcHitInfo(e.ControlMousePosition);
            if (pnt.InColumn)
            {
                //column header
                if (pnt.Column.ToolTip != string.Empty)
                {

                    // The caption becomes the title and the column tooltip the body; HTML is
                    // enabled because the column tooltips carry tags such as `<B>`.
                    string s = pnt.Column.ToolTip;
                    string title = pnt.Column.Caption;

                    info = new DevExpress.Utils.ToolTipControlInfo();
                    info.Object = pnt.Column;
                    info.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;

                    // Creates a super tip.
                    info.SuperTip = new DevExpress.Utils.SuperToolTip();

                    // Creates objects.
                    DevExpress.Utils.ToolTipTitleItem superTipItem1 = new DevExpress.Utils.ToolTipTitleItem();
                    superTipItem1.Text = title;
                    superTipItem1.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;

                    DevExpress.Utils.ToolTipItem s1 = new DevExpress.Utils.ToolTipItem();
                    s1.Text = s;
                    s1.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;

                    info.SuperTip.Items.Add(superTipItem1);
                    info.SuperTip.Items.Add(s1);

                    //fill tooltip title and descriptive content
                    info.IconType = DevExpress.Utils.ToolTipIconType.Information;
                    info.ImmediateToolTip = true;
                    info.Title = title;
                    info.Text = s;
                    info.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
                    e.Info = info;

                }
            }
        }
        /// <summary>
        /// Preselects the destination site from a system parameter; the unboxing cast requires the
        /// parameter to hold an int.
        /// </summary>
        public void UIMM_Load(object sender, EventArgs e)
        {
            cmbDestinationSiteID.EditValue = (int)UIGlobals.GetSystemParameters(Module.Defs.ParametersTemporarySiteForTransfer);
        }
        /// <summary>
        /// Returns true only when the stock link buffer is empty; generation is blocked otherwise.
        /// </summary>
        public bool CheckStockStatus()
        {
            bool result = false;

            if (Orders.GetStockLinkBuffer().Count == 0)
                result = true;

            return result;
        }
        /// <summary>
        /// Returns false as soon as any row is negative or exceeds its source stock, and true only
        /// if every row is in range and at least one is positive. Example: source 10 with moves 0
        /// and 5 gives true; moves 0 and 0 gives false; a move of 12 gives false. Callers check
        /// `positions` for null first.
        /// </summary>
        public bool Validate()
        {
            bool result = false;

            foreach (ProductionInventoryTransfer pos in positions)
            {
                if (pos.QTYToMove < 0)
                    return false;

                if (pos.QTYToMove > pos.SourceSiteQTY)
                    return false;

                if (pos.QTYToMove > 0)
                    result = true;
            }

            return result;
        }
        /// <summary>
        /// Suppresses the grid's default invalid-row dialog; the column error set in
        /// `GvMM_ValidateRow` still marks the cell and the row stays invalid.
        /// </summary>
        public void GvMM_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e)
        {
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }
        /// <summary>
        /// Reads both values by field name; `Convert.ToDecimal` turns a null cell into 0. If both
        /// checks fail, the second `SetColumnError` text replaces the first.
        /// </summary>
        public void GvMM_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)sender;
            DevExpress.XtraGrid.Columns.GridColumn col1 = view.Columns["SourceSiteQTY"];
            DevExpress.XtraGrid.Columns.GridColumn col2 = view.Columns["QTYToMove"];

            decimal Column1Val = Convert.ToDecimal(view.GetRowCellValue(e.RowHandle, col1));
            decimal Column2Val = Convert.ToDecimal(view.GetRowCellValue(e.RowHandle, col2));

            if (Column2Val > Column1Val)
            {
                e.Valid = false;
                view.SetColumnError(col2, "Ilość do pobrania nie może przekraczać ilości dostępnej w magazynie źródłowym!");
            }

            if (Column2Val < 0)
            {
                e.Valid = false;
                view.SetColumnError(col2, "Ilość do pobrania nie może być mniejsza od 0!!!!");
            }
        }
        /// <summary>
        /// The collection is only used to reload after a failed commit. The docs are created in
        /// `muow` first, the integration call follows, and `CommitChanges` runs only after the
        /// integration reports success.
        /// </summary>
        public void MakeMM()
        {
            using (XPCollection col = new XPCollection(muow, typeof(ProductionInventoryDoc)))
            {
                ProductionInventoryDoc doc;

                var docsAndDeliveries = new List<Tuple<ProductionInventoryDoc, List<ProductionInventoryDelivery>>>();

                try
                {
                    // Progress is stopped in the `finally` block, so every early return below also
                    // ends it.
                    UIGlobals.UISession.StartProgress("Tworzenie dokumentów...");

                    //grupowanie LP
                    string guID = Guid.NewGuid().ToString();
                    // Counts only rows with a positive quantity, so `DocLP` runs 1, 2, 3... over
                    // the docs in the order they are added to `docsAndDeliveries` and later to
                    // `documentModel.DocumentPositions`.
                    int iLp = 0;

                    foreach (ProductionInventoryTransfer t in positions)
                    {
                        if (t.QTYToMove > 0)
                        {
                            iLp++;
                            doc = new ProductionInventoryDoc(muow);
                            doc.InternalDocID = guID;

                            // A missing transfer doc type parameter stops the whole run before
                            // anything is sent to the integration service.
                            if (UIGlobals.GetSystemParameters(Module.Defs.ParametersInventoryTransferDocType) == null)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Brak zdefiniowanego typu dokumentu przesunięcia");
                                return;
                            }

                            doc.DocExtType = ((ProductionStockDocType)muow.GetObjectByKey(typeof(ProductionStockDocType), UIGlobals.GetSystemParameters(Module.Defs.ParametersInventoryTransferDocType)))
                                .Code;

                            doc.QTY = t.QTYToMove;
                            doc.DocStatus = StockDocStatus.Awaiting;
                            doc.UoM = t.UoM;
                            doc.Item = t.Item;

                            doc.Site = (ProductionSites)muow.GetObjectByKey(typeof(ProductionSites), cmbSourceSiteID.EditValue);
                            doc.DestSite = (ProductionSites)muow.GetObjectByKey(typeof(ProductionSites), cmbDestinationSiteID.EditValue);
                            doc.StockDocKind = StockDocKind.Transfer;
                            doc.DocLP = iLp;

                            // Efemeryczne, nie idą do bazy tylko do integratora
                            docsAndDeliveries.Add(new Tuple<ProductionInventoryDoc, List<ProductionInventoryDelivery>>(doc, t.ProductionInventoryDeliveries));
                        }
                    }


                    // One integration document carries every position: the source site code, the
                    // current user name and the same doc type code as the local docs.
                    var documentModel = new InventoryDocument();

                    documentModel.InventoryCode =
                            ((ProductionSites)muow.GetObjectByKey(typeof(ProductionSites), cmbSourceSiteID.EditValue)).SiteCode;
                    documentModel.ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName;
                    documentModel.DocumentType = ((ProductionStockDocType)muow.GetObjectByKey(typeof(ProductionStockDocType), UIGlobals.GetSystemParameters(Module.Defs.ParametersInventoryTransferDocType)))
                            .Code;

                    foreach (var tuple in docsAndDeliveries)
                    {
                        // Positions follow `docsAndDeliveries` order; deliveries picked through
                        // the row button map to integration deliveries, and rows without them send
                        // null.
                        documentModel.DocumentPositions.Add(new InventoryDocumentPosition
                        {
                            Quantity = tuple.Item1.QTY,
                            ProductId = tuple.Item1.Item.HMID,
                            ProductCode = tuple.Item1.Item.ItemCode,
                            UnitOfMeasure = tuple.Item1.UoM,
                            Deliveries = tuple.Item2?.ConvertAll(input => new IntegrationDelivery()
                            {
                                DeliveryId = input.ID,
                                DeliveryName = input.DeliveryCode,
                                Quantity = input.QTYToGet
                            })
                        });
                    }

                    // The destination site code is passed separately, and `GetRelatedMm` is handed
                    // over as a delegate so the service can look up the linked document by id.
                    var result = GlobalIntegration.IntegrationService.CreateMMDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection),
                        documentModel,
                        "PZF",
                        ((ProductionSites)muow.GetObjectByKey(typeof(ProductionSites), cmbDestinationSiteID.EditValue)).SiteCode, GetRelatedMm, false);

                    // Only a `Success` whose return value is an `IssueDocumentInfo` goes on to
                    // update and commit; any other outcome shows a message and returns without
                    // committing.
                    if (result is Success success)
                    {
                        var innerModel = success.ReturnValue as Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo;

                        if (innerModel != null)
                        {
                            // Sets the current user on the issued document, and on the linked
                            // document when `GetRelatedMm` finds one (non-zero id).
                            GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, innerModel.StockDocumentId,
                                Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");

                            var relatedMmDocId = GetRelatedMm(innerModel.StockDocumentId);

                            if (relatedMmDocId != 0)
                                GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, relatedMmDocId,
                                    Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");


                            // Each returned pair gives an LP and position details; the doc with
                            // the matching `DocLP` gets the document number, line id, doc id,
                            // price and `Issued` status. LPs with no matching doc are skipped.
                            foreach (var lpToPositionIdTuple in innerModel.LpToPositionInfoList)
                            {
                                var matchedDoc = docsAndDeliveries.FirstOrDefault(c => c.Item1.DocLP == lpToPositionIdTuple.Item1)?.Item1;

                                if (matchedDoc != null)
                                {
                                    matchedDoc.DocNumber = innerModel.DocumentNumber;
                                    matchedDoc.DocDate = DateTime.Now;
                                    matchedDoc.StockDocLineID = lpToPositionIdTuple.Item2.DocumentPositionId;
                                    matchedDoc.StockDocID = innerModel.StockDocumentId;
                                    matchedDoc.DocStatus = StockDocStatus.Issued;
                                    matchedDoc.ItemPrice = lpToPositionIdTuple.Item2.ItemPrice;
                                }
                            }
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Problem podczas wystawieniem dokumentu." + Environment.NewLine +
                                                                       "Obiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                            return;
                        }
                    }
                    else
                    {
                        if (result is Error error)
                            DevExpress.XtraEditors.XtraMessageBox.Show("Nie można wystawić dokumentu." + Environment.NewLine + error.Message);
                        else
                            DevExpress.XtraEditors.XtraMessageBox.Show("Nie można wystawić dokumentu." + Environment.NewLine +
                                                                       "Obiekt interacji OLE Automation nie może wystawić dokumentu.");
                        return;
                    }

                    // A commit failure shows the error, then drops the identity map and reloads
                    // the collection so cached objects are re-read from the database.
                    try
                    {
                        muow.CommitChanges();
                        UIGlobals.UISession.StopProgress();                        
                        DevExpress.XtraEditors.XtraMessageBox.Show("Dokument został utworzony pomyślnie.");
                    }
                    catch (Exception e)
                    {
                        UIErrorMessage msg = new UIErrorMessage("Błąd podczas tworzenia dokumentu.", e.Message + "\n\n" + e.StackTrace, "Błąd", MessageBoxIcon.Error);
                        msg.ShowDialog();

                        muow.DropIdentityMap();
                        col.Reload();
                    }
                }
                finally
                {
                    UIGlobals.UISession.StopProgress();
                }
            }
        }
        /// <summary>
        /// Looks up the id of the document linked to the given transfer document; it returns 0 when
        /// the query throws, returns no rows or returns a non-int value.
        /// </summary>
        public int GetRelatedMm(int mmDocId)
        {
            try
            {
                //HM.ZZ:  BAZA1 id 33 - dokument przesunięcia.
                var result = this.uow.ExecuteQuery(string.Format(
                    string.Format("exec ('select id1 from HM.ZZ where id2 = {{0}} and baza1 = 33')", mmDocId), mmDocId));

                // Indexing the first row throws on an empty result; the empty catch turns that
                // into the 0 return.
                object obj = result.ResultSet[0].Rows[0].Values[0];

                int number;
                if (obj is int)
                {
                    number = (int) obj;
                    return number;
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }
        /// <summary>
        /// Proposes a move quantity only for rows whose requirement exceeds the work-in-progress
        /// stock and whose source has stock, capped at the source quantity. Example: required 10,
        /// on temp site 4, source 3 gives 6, capped to 3. Other rows keep their current value.
        /// </summary>
        public void FillQTY()
        {
            foreach (ProductionInventoryTransfer t in positions)
            {
                if (t.QTYRequired > t.QTYOnTempSite && t.SourceSiteQTY > 0)
                {
                    t.QTYToMove = t.QTYRequired - t.QTYOnTempSite;
                    if (t.SourceSiteQTY - t.QTYToMove < 0)
                        t.QTYToMove = t.SourceSiteQTY;
                }
            }

            // The rows are edited directly, so the view must be refreshed to show the new values.
            gvMM.RefreshData();
        }
        /// <summary>
        /// Discards loaded rows whenever the source changes, since their source quantities belong
        /// to the old site.
        /// </summary>
        public void CmbSourceSiteID_EditValueChanged(object sender, EventArgs e)
        {
            ClearGrid();
        }
        public void ClearGrid()
        {
            positions = null;
            grdMM.DataSource = null;
            grdMM.RefreshDataSource();
        }
        /// <summary>
        /// Dispatches ribbon buttons for this screen; unknown ids fall through with no action.
        /// </summary>
        public void UIMM_OtherMenuButtonClick(int buttonID, Object itemKEey)
        {
            switch (buttonID)
            {
                case ((int)ButtonID.b_RIB_MATERIAL_TRANSFER_EXECUTE): // załaduj materiały
                    try
                    {
                        // Both sites are required before loading; the int casts below rely on the
                        // key values set in `SetBindings`.
                        if ((cmbSourceSiteID.EditValue == null) || (cmbDestinationSiteID.EditValue == null))
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Proszę wybrać magazyny!");
                            return;
                        }

                        UIGlobals.UISession.StartProgress("Obliczanie...");
                        positions = Inventory.GetTransferDocPositions(this.muow, (int)cmbSourceSiteID.EditValue, (int)cmbDestinationSiteID.EditValue);
                        grdMM.DataSource = positions;
                        grdMM.RefreshDataSource();
                        // Turns off master-detail so rows show flat without expandable details.
                        gvMM.OptionsDetail.EnableMasterViewMode = false;
                    }
                    catch (Exception e)
                    {
                        UIErrorMessage msg = new UIErrorMessage("Błąd podczas obsługi zdarzenia menu.", e.Message + "\n\n" + e.StackTrace, "Błąd", MessageBoxIcon.Error);
                        msg.ShowDialog();
                    }
                    finally
                    {
                        UIGlobals.UISession.StopProgress();
                    }
                    break;

                case ((int)ButtonID.b_RIB_MATERIAL_TRANSFER_GENERATE): // wygeneruj
                    // Commits any cell still being edited into the row object before `Validate`
                    // reads `positions`.
                    gvMM.PostEditor();

                    if (positions == null || positions.Count == 0)
                        DevExpress.XtraEditors.XtraMessageBox.Show("Brak pozycji...");
                    else if (!Validate())
                        DevExpress.XtraEditors.XtraMessageBox.Show("W celu wygenerowania dokumentu musisz podać przynajmniej jedną pozycję z ilością większą od 0 i nie przekraczającą ilości dostępnej w magazynie");
                    else if (ProductionSites.CheckSitePermission(cmbSourceSiteID.EditValue.ToString()) == false)
                        DevExpress.XtraEditors.XtraMessageBox.Show("Nie można wystawić dokumentu. Użytkownik nie posiada prawa do magazynu '" + this.cmbSourceSiteID.Text + "'");
                    else if (ProductionSites.CheckSitePermission(cmbDestinationSiteID.EditValue.ToString()) == false)
                        DevExpress.XtraEditors.XtraMessageBox.Show("Nie można wystawić dokumentu. Użytkownik nie posiada prawa do magazynu '" + this.cmbDestinationSiteID.Text + "'");
                    else
                    {
                        // Checks run in order: rows exist, quantities valid, user rights on the
                        // source site, then on the destination site; only then does it ask for
                        // confirmation and check the link buffer.
                        if (DevExpress.XtraEditors.XtraMessageBox.Show("Czy na pewno wygenerować dokument MM?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            if (CheckStockStatus() == false)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show("Niewystawione dokumenty magazynowe w buforze!");
                                return;
                            }

                            // Posted again because the confirmation dialog may have left an editor
                            // active.
                            gvMM.PostEditor();

                            MakeMM();

                            // The grid is cleared after `MakeMM` whatever its outcome, so the user
                            // must reload before generating again.
                            ClearGrid();
                        }
                    }
                    break;

                case ((int)ButtonID.b_RIB_MATERIAL_TRANSFER_LOAD1X):
                    if (positions == null || positions.Count == 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Brak pozycji...");
                    }
                    else
                        FillQTY();

                    break;

                case ((int)ButtonID.b_CLASSIC_STOCK_LINK_STATUS): //status powiązań
                    using (UIStockLinkStatus sl = new UIStockLinkStatus(uow))
                    {
                        sl.ShowDialog();
                    }
                    break;


                case ((int)ButtonID.b_RIB_MATERIAL_TRANSFER_PRINT):
                    gvMM.ShowRibbonPrintPreview();
                    break;

                case ((int)ButtonID.EDIT_SCRIPT):
                    ShowScriptingWindow();
                    break;
            }
        }

        #region xtragrid
        /// <summary>
        /// The screen key passed to the base class identifies this document. The script provider is
        /// resolved before `InitializeComponent`, and the grid view is registered with the base
        /// after it.
        /// </summary>
        public UIMM() : base("MANUFACTURE_UIMM")
        {
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IUIMMScript>>();

            InitializeComponent();

            this.AddGridView(gvMM);
           
            // A dedicated unit of work on the default data layer, used by every site and doc
            // lookup on this form.
            muow = new UnitOfWork(DevExpress.Xpo.XpoDefault.DataLayer);
           
            this.Load += UIMM_Load;
            this.OtherMenuButtonClick += new UIBaseRibbonDoc.OtherMenuButtonClickEventHandler(UIMM_OtherMenuButtonClick);
         
            // Replaces the designer's button editor on the move column with a fresh one holding a
            // single glyph button that opens delivery selection.
            DevExpress.XtraEditors.Controls.EditorButton eb = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);

            QTYToMove.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.Default;
            eb.IsDefaultButton = true;
            QTYToMove.ColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            ((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)QTYToMove.ColumnEdit).Buttons.Clear();
            ((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)QTYToMove.ColumnEdit).Buttons.Add(eb);
            ((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)QTYToMove.ColumnEdit).ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(EditorButton_Click);             
            // Runs on every value change of the move cell so a typed quantity can invalidate
            // previously chosen deliveries.
            QTYToMove.ColumnEdit.EditValueChanged += ColumnEdit_Leave;

            gvMM.RowCellStyle += GvMaterials_RowCellStyle;
            this.FormClosed += UIMM_FormClosed;
        }

        /// <summary>
        /// Holds the active script; it may be null, so every call site checks it before use.
        /// </summary>
        public IUIMMScript Script
        {
            get { return _script; }
            set { _script = value; }
        }

        /// <summary>
        /// Opens the script editor with this form's context; a compiled result replaces the active
        /// script, and closing without one keeps the old script.
        /// </summary>
        public void ShowScriptingWindow()
        {
            var viewModel = new ScriptingViewModel<IUIMMScript>(new ProductionMMScriptBuilder());
            var view = new ScriptingView(viewModel);
            viewModel.Context = MainObject;
            view.ShowDialog();

            if (viewModel.CompiledScript != null)
                Script = viewModel.CompiledScript;
        }

        /// <summary>
        /// Loads the stored script for this screen when the document object is loaded, before
        /// `AfterLoad` runs it.
        /// </summary>
        public override void DoLoadObject()
        {
            Script = _scriptProvider.GetScript(new ProductionMMScriptBuilder(), true);
        }

        /// <summary>
        /// Script errors are shown in a dialog and not rethrown, so a faulty script does not stop
        /// the form.
        /// </summary>
        public override void AfterLoad()
        {
            try
            {
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                var msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// Same error handling as `AfterLoad`, so closing always completes even if the script
        /// fails.
        /// </summary>
        public void UIMM_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (Script != null)
                    Script.FormClosed(this);
            }
            catch (Exception ex)
            {
                var msg = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                msg.ShowDialog();
            }
        }   
        /// <summary>
        /// Colours the move cell light green when the row has deliveries picked through the button,
        /// and transparent otherwise; exceptions are swallowed so painting continues.
        /// </summary>
        public void GvMaterials_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            try
            {
                var row = gvMM.GetRow(e.RowHandle);
                var record = row as ProductionInventoryTransfer;
                if (record != null)
                {
                    if (e.Column.FieldName == "QTYToMove")
                    {
                        e.Appearance.BackColor = (record.ProductionInventoryDeliveries != null) ? Color.LightGreen : Color.Transparent;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Drops the picked deliveries when the typed quantity no longer equals their `QTYToGet`
        /// total. Example: deliveries 2 and 3 give 5; typing 4 clears them and the cell turns
        /// transparent. Parse errors are swallowed.
        /// </summary>
        public void ColumnEdit_Leave(object sender, EventArgs e)
        {           
            try
            {
                var row = gvMM.GetFocusedRow();
                var record = row as ProductionInventoryTransfer;
                if (record != null)
                {
                    if (record.ProductionInventoryDeliveries != null)
                    {
                        var currentSender = sender as DevExpress.XtraEditors.ButtonEdit;
                        if (currentSender != null)
                        {
                            var sum = record.ProductionInventoryDeliveries.Sum(c => c.QTYToGet);
                            if (decimal.Parse(currentSender.EditValue.ToString()) != sum)
                                record.ProductionInventoryDeliveries = null;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens delivery selection for the focused row; nothing happens unless the source lookup
        /// holds an int key that resolves to a site.
        /// </summary>
        public void EditorButton_Click(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var row = gvMM.GetFocusedRow();
            var record = row as ProductionInventoryTransfer;
            if (record != null)
            {
                var currentSender = sender as DevExpress.XtraEditors.ButtonEdit;
                if (currentSender != null)
                {
                    if (cmbSourceSiteID.EditValue is int)
                    {
                        var site = (ProductionSites)muow.GetObjectByKey(typeof(ProductionSites), cmbSourceSiteID.EditValue); 
                        if (site != null)
                        {
                            record.DestSite = site;                            
                            // An empty editor value starts the dialog with quantity 0.
                            var qty = currentSender.EditValue.ToString() != string.Empty ? decimal.Parse(currentSender.EditValue.ToString()) : 0;
                            var form = new frmSelectDeliveryRibbon(null, 2, qty, record);
                            form.deliveries = record.ProductionInventoryDeliveries;
                            var result = form.ShowDialog();

                            // Only an OK with at least one delivery changes the row; the move
                            // quantity then becomes the deliveries' total, so `ColumnEdit_Leave`
                            // sees a matching sum.
                            if (result == DialogResult.OK)
                            {
                                if (form.deliveries != null && form.deliveries.Any())
                                {
                                    record.ProductionInventoryDeliveries = form.deliveries;
                                    record.QTYToMove = record.ProductionInventoryDeliveries.Sum(c => c.QTYToGet);
                                    gvMM.RefreshRow(gvMM.FocusedRowHandle);                                 
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Rejects a source equal to the destination before the value changes, so
        /// `EditValueChanged` and the grid clear are not triggered; both values are unboxed as int.
        /// </summary>
        public void CmbSourceSiteID_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if (((int)e.NewValue) == (int)cmbDestinationSiteID.EditValue)
            {
                e.Cancel = true;
                DevExpress.XtraEditors.XtraMessageBox.Show("Magazyn źródłowy i docelowe nie mogą być takie same!");
            }
        }

    }
}
