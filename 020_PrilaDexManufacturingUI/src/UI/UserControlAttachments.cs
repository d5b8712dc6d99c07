/*
 * Shows the attachments of one production business object in a left-docked grid beside a
 * navigation pane of attachment groups, and opens the focused attachment in a tab of a tabbed
 * document view. On Load, VerifyPermissions hides toolbar buttons. BindDataSource then adds a nav
 * group for the object's own group plus groups for related objects, and binds the grid to the
 * object's attachment collection. Changing the active nav group rebinds the grid through
 * ChangedDataSource, a catalog link click filters it, and focusing a row opens its tab through
 * RefreshData. Toolbar handlers add, delete, save, edit, print and set a default picture for the
 * focused row.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.EditForm.Helpers.Layout;
using DevExpress.XtraLayout.Helpers;
using DevExpress.XtraNavBar;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Operationals;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.UITemplates;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using PrilaDex.Manufacturing.Common.Enumerations;

namespace PrilaDex.Manufacturing.UI.UI
{
    /// <summary>
    /// The constructor runs InitializeComponent before anything else, so every designer field below
    /// exists by the time the Load handler and the toolbar handlers use it. Because they are
    /// public, they can also be reached from outside the control.
    /// </summary>
    public class UserControlAttachments : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// The business object whose attachments are shown. It is read through dynamic for Session
        /// and ID, and cast to ProductionReceipt, ProductionOrder, ProductionReceiptOperation,
        /// ProductionOrderOperation or ProductionOperation according to whichGroup. A mismatching
        /// cast throws and ends in the error dialog of the calling method.
        /// </summary>
        private object mainObject;
        /// <summary>
        /// Group type name of mainObject, e.g. "Zlecenia". It picks the branch in BindDataSource
        /// and ChangedDataSource, and it is compared with the active nav group caption to decide
        /// whether adding and deleting are allowed.
        /// </summary>
        private string whichGroup;
        /// <summary>
        /// Name of the grid column that links an attachment to its owner. BindDataSource sets the
        /// plain name, e.g. "OrderID", and ChangedDataSource sets the path form, e.g. "OrderID.ID".
        /// The add handler writes mainObject's ID into whichever name was set last.
        /// </summary>
        private string wichFieldNameId;
        /// <summary>
        /// When true, only the set-default-picture button is affected:
        /// StateBarButtonSetDefaultPicture keeps it disabled.
        /// </summary>
        private bool formReadOnly;

        /// <summary>
        /// InitializeComponent must run first because the controls it creates are used from Load
        /// onward. Uow comes from the Session member of mainObject, resolved at run time through
        /// dynamic, so an object without that member throws a runtime binder exception here rather
        /// than failing to compile.
        /// </summary>
        public UserControlAttachments(object MainObject, string WhichGroup, bool FormReadOnly = false)
        {
            InitializeComponent();
            mainObject = MainObject;
            whichGroup = WhichGroup;
            Uow = (mainObject as dynamic).Session;
            formReadOnly = FormReadOnly;
            // The DockWindowBorder element belongs to the skin of the default look and feel rather
            // than to this control, so the changed top margin is not limited to this control's
            // panel. The following call makes controls that use the default look and feel pick the
            // change up.
            DevExpress.Skins.SkinElement element = DevExpress.Skins.SkinManager.GetSkinElement(DevExpress.Skins.SkinProductId.Docking, DevExpress.LookAndFeel.UserLookAndFeel.Default, "DockWindowBorder");
            element.ContentMargins.Top = -18;

            DevExpress.LookAndFeel.LookAndFeelHelper.ForceDefaultLookAndFeelChanged();
        }

        public DevExpress.XtraBars.Docking.DockPanel dockPanelAttachNav;
        public DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        public DevExpress.XtraBars.Docking.DockManager dockManager;
        public DevExpress.XtraBars.BarDockControl barDockControlLeft;
        public DevExpress.XtraBars.BarManager barManager;
        public DevExpress.XtraBars.Bar barAttachments;
        public DevExpress.XtraBars.BarDockControl barDockControlTop;
        public DevExpress.XtraBars.BarDockControl barDockControlBottom;
        public DevExpress.XtraBars.BarDockControl barDockControlRight;
        public DevExpress.XtraGrid.GridControl gcAttachmentsNav;
        public DevExpress.XtraGrid.Views.Grid.GridView gvAttachmentsNav;
        public DevExpress.XtraNavBar.NavBarControl navBarControl;
        public DevExpress.XtraBars.BarButtonItem btnAddDocFile;
        public DevExpress.XtraBars.BarButtonItem btnAddAtachment;
        public DevExpress.XtraBars.BarButtonItem btnDeleteAttachment;
        public DevExpress.XtraBars.BarButtonItem btnSaveAttachment;
        public DevExpress.XtraBars.BarButtonItem btnSetDefaultPicture;
        public DevExpress.XtraBars.BarButtonItem btnEditAttachment;
        public DevExpress.XtraBars.BarButtonItem btnPrintAttachments;
        public DevExpress.Utils.ImageCollection imageCollection;

        /// <summary>
        /// Result of the most recent ProductionGroupType query. BindDataSource sets it for
        /// whichGroup, and ChangedDataSource replaces it for the active group caption. Only its
        /// first element is read: for the catalog lookup column, and to map a clicked nav link back
        /// to a catalog ID.
        /// </summary>
        private XPCollection<ProductionGroupType> groupCollection;

        /// <summary>
        /// The session of mainObject. Group type queries, XPO metadata lookups in AddColumn and the
        /// add-attachment dialog all use it, so the queried objects come from the same unit of work
        /// as the owner.
        /// </summary>
        public DevExpress.Xpo.UnitOfWork Uow;

        public DevExpress.XtraBars.Docking2010.DocumentManager documentManager;
        public DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView tabbedView1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Rebuilds the grid's column set for one attachment source. Only Description is visible,
        /// and it is the first sort column. The owner id column named by fieldNameId, and the file,
        /// metadata and catalog columns, are hidden but still bound, so other methods can read and
        /// set them through GetRowCellValue and SetRowCellValue. Every column is registered against
        /// ProductionReceiptAttachments, the type AddColumn uses for its size cache key and field
        /// rights, whatever collection is bound afterwards.
        /// </summary>
        private void ConfigurationGrid(ref DevExpress.XtraGrid.Views.Grid.GridView gridView, string fieldNameId, UIColumnPresentationType filedNameType, XPCollection<ProductionGroupType> collection)
        {
            try
            {
                gridView.OptionsView.ShowDetailButtons = false;
                gridView.OptionsView.ShowGroupPanel = false;
                gridView.OptionsView.ShowAutoFilterRow = false;
                // Clearing first is required because this runs again on every nav group change;
                // without it the columns would be added a second time.
                gridView.Columns.Clear();
                DevExpress.XtraGrid.Columns.GridColumn col;
                // Description is the only column created visible, 100 px wide and editable unless
                // field rights say otherwise. SortIndex 0 makes it the first sort column, compared
                // by value.
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "Description", 0, "Opis", UIColumnPresentationType.TextEdit, false, false, null, 100, true);
                col.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
                col.SortIndex = 0;
                // The owner link column uses the field name as its own caption, e.g. "ReceiptID"
                // or "ReceiptID.ID".
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), fieldNameId, 1, fieldNameId, filedNameType, true, false, null, 0, false);
                // Picture holds the stored file bytes. Hiding it from the customization form keeps
                // the user from making the raw byte column visible.
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "Picture", 2, "Obraz", UIColumnPresentationType.TextEdit, true, false, null, 0, false);
                col.OptionsColumn.ShowInCustomizationForm = false;
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "Extension", 3, "Rozszerzenie", UIColumnPresentationType.TextEdit, true, false, null, 0, false);
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "Link", 4, "Lokalizacja", UIColumnPresentationType.TextEdit, true, false, null, 0, false);
                // PictureType is kept out of the customization form in the same way.
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "PictureType", 5, "Typ", UIColumnPresentationType.Intiger, true, false, null, 0, false);
                col.OptionsColumn.ShowInCustomizationForm = false;
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "CreatedBy", 6, "Tworzący", UIColumnPresentationType.TextEdit, true, false, null, 0, false);
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "CreateDate", 7, "Data utworzenia", UIColumnPresentationType.DateTimeEdit, true, false, null, 0, false);
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "ModifiedBy", 8, "Modyfikujący", UIColumnPresentationType.TextEdit, true, false, null, 0, false);
                col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "ModifiedDate", 9, "Data modyfikacji", UIColumnPresentationType.DateTimeEdit, true, false, null, 0, false);
                // When a group type matches, the catalog column gets a lookup bound to the
                // catalogs of the first matching group type only, mapping ID to GroupDescription.
                // With no matching group type it falls back to an unbound grid lookup.
                if (collection.Count > 0)
                {
                    col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "GroupID!Key", 10, "Katalog", UIColumnPresentationType.LookUpEdit, false, false, null, 0, (collection[0] as ProductionGroupType).ProductionAttachmentsGroups, "ID", "GroupDescription", true); //.GroupDescription(po ID z ProductionGroupTypu)
                    (col.ColumnEdit as RepositoryItemLookUpEdit).Columns.Clear();
                    (col.ColumnEdit as RepositoryItemLookUpEdit).DataSource = (collection[0] as ProductionGroupType).ProductionAttachmentsGroups;
                    (col.ColumnEdit as RepositoryItemLookUpEdit).ValueMember = "ID";
                    (col.ColumnEdit as RepositoryItemLookUpEdit).DisplayMember = "GroupDescription";
                    (col.ColumnEdit as RepositoryItemLookUpEdit).Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo() { FieldName = "GroupDescription", Caption = "",Width = 300});
                }
                else
                {
                    col = AddColumn(ref gridView, typeof(ProductionReceiptAttachments), "GroupID!Key", 10, "Katalog", UIColumnPresentationType.GridLookUp, false, false, null, 0, null, "ID", "GroupDescription", false);
                }
                // Hidden in both cases. The column still serves the "[GroupID!Key] = n" filter set
                // in navBarControl_MouseDown, and it receives the catalog chosen in the add
                // dialog.
                col.Visible = false;
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas obsługi zakładek.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// Tworzenie menu kategorii z nazwą zakładki
        /// </summary>
        /// <param name="navBarCtrl ">kolekcja slużąca do wyświetlania nazw zakładek w menu</param>
        /// <param name="menuItemList ">kolekcja zawerajaca nazwy zakładek</param>
        /// <param name="barCaption">nazwa zakladki menu</param>
        private void CreateNavBarMenu(ref NavBarControl navBarCtrl, XPCollection<ProductionGroupType> menuItemList, string barCaption)
        {
            // Adds exactly one nav group per call, captioned barCaption. An empty menuItemList
            // still adds the group, just without links. The links come from the catalogs of the
            // first group type only.
            try
            {
                NavBarGroup groupControl = new NavBarGroup(barCaption);
                if (menuItemList.Count > 0)
                {
                    foreach (ProductionAttachmentsGroup street in menuItemList[0].ProductionAttachmentsGroups)
                    {
                        NavBarItem item = new NavBarItem(street.GroupDescription);
                        // Every link shares Item_LinkClicked. A link carries only its caption, so
                        // navBarControl_MouseDown matches it back to a catalog by comparing the
                        // caption with GroupDescription.
                        item.LinkClicked += new NavBarLinkEventHandler(Item_LinkClicked);
                        groupControl.ItemLinks.Add(item);
                    }
                }
                navBarCtrl.Groups.Add(groupControl);
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas ładowania menu.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// Runs when any catalog link is clicked and opens the grid's row handle 0 in a tab. Handle
        /// 0 is the first row of the view as it is currently sorted and filtered, not a fixed
        /// record.
        /// </summary>
        private void Item_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            try
            {
                // With no visible rows, handle 0 refers to nothing, so the tab step is skipped.
                if (gvAttachmentsNav.RowCount > 0)
                {
                    RefreshData(gvAttachmentsNav, 0);
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas obsługi zakładek.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }

        }

        /// <summary>
        /// Empties the nav pane so that BindDataSource can rebuild it without keeping groups from
        /// an earlier bind.
        /// </summary>
        private void RemoveNavBarMenu(ref NavBarControl navBarCtrl)
        {
            try
            {
                foreach (NavBarGroup nbg in navBarCtrl.Groups)
                {
                    navBarCtrl.Groups.Remove(nbg);
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas odświeżania menu.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// Pobranie przygotowywanie danych do wyświetlenia
        /// </summary>
        private void BindDataSource()
        {
            try
            {
                // The grid is unbound before its columns are rebuilt, and it is bound again only
                // at the end of the matching case.
                gcAttachmentsNav.DataSource = null;
                RemoveNavBarMenu(ref navBarControl);
                // Parameterized criteria: groupCollection becomes the group types whose
                // GroupTypName equals whichGroup. ConfigurationGrid and the first nav group are
                // both built from it.
                CriteriaOperator filterWhereCriteria = CriteriaOperator.Parse("[GroupTypName] = ?", whichGroup);
                groupCollection = new XPCollection<ProductionGroupType>(Uow, filterWhereCriteria);
                // Each case sets the plain owner column name, builds the own nav group first, then
                // adds groups for related objects, then binds the grid. The own group therefore
                // sits at index 0, which the Load handler activates. For "Operacje zlecenia" the
                // pane ends with three groups: "Operacje zlecenia", "Operacje technologia" and
                // "Operacje główne". A whichGroup with no case leaves the grid unbound and the
                // pane empty.
                switch (whichGroup)
                {
                    case "Technologia":
                        wichFieldNameId = "ReceiptID";
                        this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                        this.CreateNavBarMenu(ref navBarControl, groupCollection, "Technologia");
                        gcAttachmentsNav.DataSource = ((ProductionReceipt)mainObject).ProductionReceiptAttachmentsCollection;
                        break;
                    case "Zlecenia":
                        wichFieldNameId = "OrderID";
                        this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                        this.CreateNavBarMenu(ref navBarControl, groupCollection, "Zlecenia");
                        // A related group gets a one-off query that only fills its menu; the query
                        // result is not stored in groupCollection.
                        filterWhereCriteria = CriteriaOperator.Parse(string.Format("[GroupTypName] = '{0}'", "Technologia"));
                        this.CreateNavBarMenu(ref navBarControl, new XPCollection<ProductionGroupType>(Uow, filterWhereCriteria), "Technologia");
                        gcAttachmentsNav.DataSource = ((ProductionOrder)mainObject).ProductionOrderAttachmentsCollection;
                        break;
                    case "Operacje technologia":
                        wichFieldNameId = "ReceiptOperationID";
                        this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                        this.CreateNavBarMenu(ref navBarControl, groupCollection, "Operacje technologia");
                        filterWhereCriteria = CriteriaOperator.Parse(string.Format("[GroupTypName] = '{0}'", "Operacje główne"));
                        this.CreateNavBarMenu(ref navBarControl, new XPCollection<ProductionGroupType>(Uow, filterWhereCriteria), "Operacje główne");
                        gcAttachmentsNav.DataSource = ((ProductionReceiptOperation)mainObject).ProductionReceiptOperationAttachmentsCollection;
                        break;
                    case "Operacje zlecenia":
                        wichFieldNameId = "OrderOperationID";
                        this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                        this.CreateNavBarMenu(ref navBarControl, groupCollection, "Operacje zlecenia");
                        filterWhereCriteria = CriteriaOperator.Parse(string.Format("[GroupTypName] = '{0}'", "Operacje technologia"));
                        this.CreateNavBarMenu(ref navBarControl, new XPCollection<ProductionGroupType>(Uow, filterWhereCriteria), "Operacje technologia");
                        filterWhereCriteria = CriteriaOperator.Parse(string.Format("[GroupTypName] = '{0}'", "Operacje główne"));
                        this.CreateNavBarMenu(ref navBarControl, new XPCollection<ProductionGroupType>(Uow, filterWhereCriteria), "Operacje główne");
                        gcAttachmentsNav.DataSource = ((ProductionOrderOperation)mainObject).ProductionOrderOperationAttachmentsCollection;
                        break;
                    case "Operacje główne":
                        wichFieldNameId = "OperationID";
                        this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                        this.CreateNavBarMenu(ref navBarControl, groupCollection, "Operacje główne");
                        gcAttachmentsNav.DataSource = ((ProductionOperation)mainObject).ProductionOperationAttachmentsCollection;
                        break;
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas ładowania danych.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }


        /// <summary>
        /// Rebinds the grid when the active nav group changes. barCaption serves as the group type
        /// name for the catalog query and, together with whichGroup, picks the collection to show.
        /// That collection is either the owner's own attachments or those of a related object
        /// reached through Receipt, Operation or ReceiptOperation. Example: whichGroup "Zlecenia"
        /// and caption "Technologia" give owner column "ReceiptID.ID" and the attachments of the
        /// order's Receipt.
        /// </summary>
        private void ChangedDataSource(string barCaption)
        {
            try
            {
                gcAttachmentsNav.DataSource = null;
                // All open tabs are closed because they were opened for rows of the previous
                // collection, and RefreshData matches tabs only by their "ID_Description" tag.
                tabbedView1.Controller.CloseAll();
                CriteriaOperator filterWhereCriteria = CriteriaOperator.Parse("[GroupTypName] = ?", barCaption);
                // groupCollection now follows the active group, so the grid's catalog lookup and
                // the link-to-ID mapping in navBarControl_MouseDown refer to that group's
                // catalogs.
                groupCollection = new XPCollection<ProductionGroupType>(Uow, filterWhereCriteria);

                // Because the grid was unbound above, a caption not handled for the current
                // whichGroup leaves it empty. The default case does the same for a whichGroup that
                // is not listed.
                switch (whichGroup)
                {
                    case "Zlecenia":
                        if (barCaption == "Zlecenia")
                        {
                            wichFieldNameId = "OrderID.ID";
                            this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                            gcAttachmentsNav.DataSource = ((ProductionOrder)mainObject).ProductionOrderAttachmentsCollection;
                        }
                        if (barCaption == "Technologia")
                        {
                            wichFieldNameId = "ReceiptID.ID";
                            this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                            // The receipt is reached through the order; a null Receipt throws here
                            // and ends in the error dialog.
                            gcAttachmentsNav.DataSource = ((ProductionOrder)mainObject).Receipt.ProductionReceiptAttachmentsCollection;
                        }
                        break;
                    case "Operacje główne":
                        if (barCaption == "Operacje główne")
                        {
                            wichFieldNameId = "OperationID.ID";
                            this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                            gcAttachmentsNav.DataSource = ((ProductionOperation)mainObject).ProductionOperationAttachmentsCollection;
                        }
                        break;
                    case "Operacje technologia":
                        if (barCaption == "Operacje technologia")
                        {
                            wichFieldNameId = "ReceiptOperationID.ID";
                            this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                            gcAttachmentsNav.DataSource = ((ProductionReceiptOperation)mainObject).ProductionReceiptOperationAttachmentsCollection;
                        }
                        if (barCaption == "Operacje główne")
                        {
                            wichFieldNameId = "OperationID.ID";
                            this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                            // Here the operation's attachments are reached through the receipt
                            // operation's Operation property.
                            gcAttachmentsNav.DataSource = ((ProductionReceiptOperation)mainObject).Operation.ProductionOperationAttachmentsCollection;
                        }
                        break;
                    case "Operacje zlecenia":
                        if (barCaption == "Operacje technologia")
                        {
                            wichFieldNameId = "ReceiptOperationID.ID";
                            this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                            gcAttachmentsNav.DataSource = ((ProductionOrderOperation)mainObject).ReceiptOperation.ProductionReceiptOperationAttachmentsCollection;
                        }
                        if (barCaption == "Operacje zlecenia")
                        {
                            wichFieldNameId = "OrderOperationID.ID";
                            this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                            gcAttachmentsNav.DataSource = ((ProductionOrderOperation)mainObject).ProductionOrderOperationAttachmentsCollection;
                        }
                        if (barCaption == "Operacje główne")
                        {
                            wichFieldNameId = "OperationID.ID";
                            this.ConfigurationGrid(ref gvAttachmentsNav, wichFieldNameId, UIColumnPresentationType.Intiger, groupCollection);
                            gcAttachmentsNav.DataSource = ((ProductionOrderOperation)mainObject).Operation.ProductionOperationAttachmentsCollection;
                        }
                        break;
                    default:
                        gcAttachmentsNav.DataSource = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas ładowania danych.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// Hides toolbar buttons for the current user; administrators skip every check. For each of
        /// the add, remove and edit operations, the operation code is the module code plus a
        /// suffix. If that operation is registered, FOPermissions.VerifyAccess sets needControl,
        /// and a false value hides the button. An unregistered operation leaves its button as it
        /// is.
        /// </summary>
        private void VerifyPermissions()
        {
            bool needControl = false;
            if (!Application.CommonFunctions.UISession.UserInfo.CurrentUserData.IsAdmin)
            {
                IOperation operation;
                FEKOperations.GetOperation(Module.Defs.ModuleCode + "AttachmentsAdd", out operation);
                if (operation != null)
                {
                    FOPermissions.VerifyAccess(Modules.Forte.Manufacturing.Session.UserId, out needControl, new IIdentifier[] { operation.Id });
                    if (!needControl)
                    {
                        btnAddAtachment.Visibility = BarItemVisibility.Never;
                    }

                }

                FEKOperations.GetOperation(Module.Defs.ModuleCode + "AttachmentsRemove", out operation);
                if (operation != null)
                {
                    FOPermissions.VerifyAccess(Modules.Forte.Manufacturing.Session.UserId, out needControl, new IIdentifier[] { operation.Id });
                    if (!needControl)
                    {
                        btnDeleteAttachment.Visibility = BarItemVisibility.Never;
                    }

                }
                FEKOperations.GetOperation(Module.Defs.ModuleCode + "AttachmentsEdit", out operation);
                if (operation != null)
                {
                    FOPermissions.VerifyAccess(Modules.Forte.Manufacturing.Session.UserId, out needControl, new IIdentifier[] { operation.Id });
                    if (!needControl)
                    {
                        btnEditAttachment.Visibility = BarItemVisibility.Never;
                        // Without edit rights the whole grid also becomes read-only, so cell
                        // values such as Description cannot be changed either.
                        gvAttachmentsNav.OptionsBehavior.ReadOnly = true;
                    }

                }
            }
        }

        /// <summary>
        /// The order matters. Permissions are applied first, then BindDataSource fills the pane and
        /// grid, and only after that can the first group, the object's own group, be made active.
        /// The set-default-picture button starts disabled until a focused image row enables it
        /// through StateBarButtonSetDefaultPicture.
        /// </summary>
        private void UserControlAttachments_Load(object sender, EventArgs e)
        {
            try
            {
                VerifyPermissions();
                BindDataSource();
                if (navBarControl.Groups.Count > 0)
                {
                    navBarControl.ActiveGroup = navBarControl.Groups[0];
                }
                navBarControl.OptionsNavPane.ShowGroupImageInHeader = false;
                navBarControl.OptionsNavPane.ShowOverflowButton = false;
                btnSetDefaultPicture.Enabled = false;
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas ładowania okna.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }

        }

        /// <summary>
        /// Returns "" for null and the upper-cased text otherwise, e.g. ".jpg" becomes ".JPG", so
        /// extension tests can compare against upper-case constants.
        /// </summary>
        private string NullToString(object Value)
        {
            return Value == null ? "" : Value.ToString().ToUpper();
        }

        /// <summary>
        /// Enables the set-default-picture button only when all of these hold: the form is not
        /// read-only; mainObject's type name is ProductionReceipt or ProductionReceiptOperation;
        /// the receipt involved is not Aproved; rowhandle is a real data row with a selection; and
        /// the focused row's extension is a listed image type. Example: ".png" on a receipt that is
        /// not approved enables it, while ".pdf" disables it. The type is tested by its Name
        /// string, so a derived type does not match.
        /// </summary>
        public void StateBarButtonSetDefaultPicture(int rowhandle)
        {
            try
            {
                if (formReadOnly || (mainObject.GetType().Name != "ProductionReceipt" && mainObject.GetType().Name != "ProductionReceiptOperation"))
                {
                    btnSetDefaultPicture.Enabled = false;
                    return;
                }
                if (mainObject.GetType().Name == "ProductionReceipt")
                {
                    if ((mainObject as ProductionReceipt).Status == ReceiptStatus.Aproved)
                    {
                        btnSetDefaultPicture.Enabled = false;
                        return;
                    }
                }
                if (mainObject.GetType().Name == "ProductionReceiptOperation")
                {
                    // For an operation, the status checked is that of its parent Receipt.
                    if ((mainObject as ProductionReceiptOperation).Receipt.Status == ReceiptStatus.Aproved)
                    {
                        btnSetDefaultPicture.Enabled = false;
                        return;
                    }
                }

                if (rowhandle >= 0 && gvAttachmentsNav.SelectedRowsCount > 0 && !gvAttachmentsNav.IsNewItemRow(rowhandle))
                {
                    string Extension = (this.NullToString(gvAttachmentsNav.GetFocusedRowCellValue("Extension"))).ToUpper();
                    if (Extension == ".JPG" || Extension == ".PNG" || Extension == ".BMP" || Extension == ".TIFF" || Extension == ".GIF" || Extension == ".TIF")
                    {
                        btnSetDefaultPicture.Enabled = true;
                    }
                    else
                    {
                        btnSetDefaultPicture.Enabled = false;
                    }

                }
                else
                {
                    btnSetDefaultPicture.Enabled = false;
                }

            }
            catch (Exception)
            {
                btnSetDefaultPicture.Enabled = false;
            }
        }
        /// <summary>
        /// Odświeżenie danych wyświetlanych na zakładkach po zmianie danych w konumnie nav bar
        /// </summary>
        /// <param name="view">widok GridView</param>
        /// <param name="rowhandle">focus na widoku gridview</param>
        private void RefreshData(GridView view, int rowhandle)
        {
            try
            {
                // Only real data rows open a tab; the new-item row and negative handles are
                // skipped. The button state below is still updated for them.
                if (!view.IsNewItemRow(rowhandle) && rowhandle >= 0)
                {

                    // A tab is identified by its Tag, made of the row's ID and Description joined
                    // by an underscore. A row with ID 15 and Description "Plan" looks for
                    // "15_Plan", and a match is activated instead of a second tab being opened for
                    // the same row.
                    int LinkExist = 0;
                    for (int i = 0; i < tabbedView1.Documents.Count; i++)
                    {
                        string LinkID = gvAttachmentsNav.GetRowCellValue(rowhandle, "ID").ToString() + "_" + gvAttachmentsNav.GetRowCellValue(rowhandle, "Description").ToString();
                        if (tabbedView1.Documents[i].Tag.ToString() == LinkID)
                        {
                            tabbedView1.Controller.Activate(tabbedView1.Documents[i]);
                            LinkExist = 1;
                            break;
                        }
                    }

                    // If it is not then add a new tab
                    if (LinkExist == 0)
                    {
                        // A new tab gets a UserControlAttachmentsView built from the row's
                        // description, upper-cased extension, link and stored bytes. Link and
                        // Picture are cast directly, so either may arrive as null.
                        UserControlAttachmentsView usrAttachmentView = new UserControlAttachmentsView(gvAttachmentsNav.GetRowCellValue(rowhandle, "Description").ToString(), NullToString(gvAttachmentsNav.GetRowCellValue(rowhandle, "Extension")), (string)gvAttachmentsNav.GetRowCellValue(rowhandle, "Link"), (byte[])gvAttachmentsNav.GetRowCellValue(rowhandle, "Picture"));
                        usrAttachmentView.Dock = DockStyle.Fill;
                        // Adding new Tab
                        DevExpress.XtraBars.Docking2010.Views.BaseDocument document = tabbedView1.AddDocument(usrAttachmentView);
                        document.Caption = gvAttachmentsNav.GetRowCellValue(rowhandle, "Description").ToString();

                        // The Tag must be built the same way as LinkID above and in the delete
                        // handler, or those lookups would stop finding this tab.
                        document.Tag = gvAttachmentsNav.GetRowCellValue(rowhandle, "ID").ToString() + "_" + gvAttachmentsNav.GetRowCellValue(rowhandle, "Description").ToString();

                        // Activation
                        tabbedView1.Controller.Activate(document);
                    }
                }
                // Runs for every row handle, including the skipped ones, so the button follows the
                // row just processed.
                StateBarButtonSetDefaultPicture(rowhandle);
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas odświeżania danych.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// Every focus change, whether made by the user or caused by a rebind, opens or activates
        /// the tab for the newly focused row.
        /// </summary>
        private void GvAttachmentsNav_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                GridView view = sender as GridView;
                int rowhandle = e.FocusedRowHandle;
                RefreshData(view, rowhandle);
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas ładowania pliku.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// The group caption is passed on as the group type name, so nav group captions must match
        /// GroupTypName values exactly.
        /// </summary>
        private void NavBarControl_ActiveGroupChanged(object sender, NavBarGroupEventArgs e)
        {
            try
            {
                ChangedDataSource(e.Group.Caption);
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas obsługi zakładek.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// Shorter form for columns without a lookup source; it passes null for the data source,
        /// value member and display member.
        /// </summary>
        public DevExpress.XtraGrid.Columns.GridColumn AddColumn(ref DevExpress.XtraGrid.Views.Grid.GridView gridview, Type gridObjectType, string fieldName, int fieldIndex, string caption, UIColumnPresentationType columntype, bool colReadOnly, bool showSummary, string mask, int colwidth, bool visible)
        {
            return AddColumn(ref gridview, gridObjectType, fieldName, fieldIndex, caption, columntype, colReadOnly, showSummary, mask, colwidth, null, null, null, visible);
        }

        /// <summary>
        /// Creates one grid column and adds it to gridview in four steps. It finds the field's
        /// maximum length, applies the field rights from SystemService, chooses the in-place editor
        /// from columntype, and adds a sum footer when showSummary is set. The returned column is
        /// already in gridview.Columns, so callers only adjust extra options on it.
        /// </summary>
        public DevExpress.XtraGrid.Columns.GridColumn AddColumn(ref DevExpress.XtraGrid.Views.Grid.GridView gridview, Type gridObjectType, string fieldName, int fieldIndex, string caption, UIColumnPresentationType columntype, bool colReadOnly, bool showSummary, string mask, int colwidth, object columnDatasource, string valueMember, string displayMember, bool visible)
        {
            DevExpress.XtraGrid.Columns.GridColumn gridcolumn = new DevExpress.XtraGrid.Columns.GridColumn();

            ControlRights rights = ControlRights.Undefined;
            // The cache key is the type name and field name separated by a space, e.g.
            // "ProductionReceiptAttachments Description". The cache is held by UIBaseDoc, so a
            // size found once is reused by later columns with the same key.
            var key = gridObjectType.Name + " " + fieldName;
            int size = 0;
            int temp = 0;
            try
            {
                if (UITemplates.UIBaseDoc.SizeCache.TryGetValue(key, ref temp))
                {
                    size = temp;
                }
                else
                {
                    // On a cache miss the size comes from the SizeAttribute on the XPO member. It
                    // stays 0 when the class info, member or attribute is missing, or when the
                    // declared size is not positive.
                    XPClassInfo xpc = Uow.GetClassInfo(gridObjectType);
                    if (xpc != null)
                    {
                        // FindMember checks that the member exists before GetMember is asked for
                        // it.
                        if (xpc.FindMember(fieldName) != null)
                        {
                            DevExpress.Xpo.Metadata.XPMemberInfo memberInfo = xpc.GetMember(fieldName);
                            if (memberInfo != null && memberInfo.FindAttributeInfo(typeof(SizeAttribute)) != null)
                            {
                                SizeAttribute sizeAttribute = memberInfo.GetAttributeInfo(typeof(SizeAttribute)) as SizeAttribute;
                                // With a null attribute the null-conditional comparison is false,
                                // so size stays 0.
                                if (sizeAttribute?.Size > 0)
                                {
                                    size = sizeAttribute.Size;
                                }
                            }
                        }
                    }
                    // The result is cached even when it is 0, so the metadata lookup runs only
                    // once per key.
                    UITemplates.UIBaseDoc.SizeCache.Add(key, size);
                }
            }
            catch (Exception ex)
            {
                // After a metadata failure, the size found so far is still cached and the error
                // goes only to debug output.
                UITemplates.UIBaseDoc.SizeCache.Add(key, size);
                Debug.Write(ex.Message);
            }
            string objectName = gridObjectType.Name;
            // Rights are looked up per business object type name and field name, independently of
            // the cached size.
            rights = SystemService.GetRight(RightObjectType.BusinessObject, objectName, fieldName);
            switch (rights)
            {
                case ControlRights.Hidden:
                    // A hidden field gets no FieldName, so the column shows no data. Its caption
                    // is wrapped in asterisks, e.g. "Opis" becomes "*Opis*", and it cannot be
                    // edited.
                    gridcolumn.Caption = string.Format("*{0}*", caption);
                    gridcolumn.OptionsColumn.ReadOnly = true;
                    gridcolumn.OptionsColumn.AllowEdit = false;
                    break;

                case ControlRights.Readonly:
                    {
                        gridcolumn.FieldName = fieldName;
                        // Read-only rights mark the caption with a leading asterisk, e.g. "*Opis",
                        // and block editing regardless of colReadOnly.
                        gridcolumn.Caption = "*" + caption;
                        gridcolumn.OptionsColumn.ReadOnly = true;
                        gridcolumn.OptionsColumn.AllowEdit = false;
                    }
                    break;

                case ControlRights.Write:
                    {
                        // Write rights make the column editable even when colReadOnly asks
                        // otherwise.
                        gridcolumn.FieldName = fieldName;
                        gridcolumn.Caption = caption;
                        gridcolumn.OptionsColumn.ReadOnly = false;
                        gridcolumn.OptionsColumn.AllowEdit = true;
                    }
                    break;

                case ControlRights.Undefined:
                    {
                        // Without defined rights, the caller's colReadOnly decides; ReadOnly and
                        // AllowEdit are kept as opposites.
                        gridcolumn.FieldName = fieldName;
                        gridcolumn.Caption = caption;
                        gridcolumn.OptionsColumn.ReadOnly = colReadOnly;
                        gridcolumn.OptionsColumn.AllowEdit = !colReadOnly;
                    }
                    break;
            }

            gridcolumn.OptionsFilter.AllowFilter = true;
            // Width and visibility are applied for every rights case, including hidden fields.
            gridcolumn.Width = colwidth;
            gridcolumn.Visible = visible;
            // Most editors attach RepositoryItem_EditValueChanged, so each change is posted to the
            // row at once.
            switch (columntype)
            {
                case UIColumnPresentationType.NumericUpDown:
                    {
                        RepositoryItemTextEdit cTextNumberEditor = new RepositoryItemTextEdit() { BorderStyle = BorderStyles.NoBorder };
                        //Set how numbers are edited, in this case use decimal mask
                        cTextNumberEditor.Mask.MaskType = MaskType.Numeric;
                        // Without a mask, "n2" edits and shows two decimal places, e.g. 1234.5 as
                        // 1,234.50 under a culture with comma grouping.
                        cTextNumberEditor.Mask.EditMask = String.IsNullOrEmpty(mask) ? "n2" : mask;
                        cTextNumberEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                        gridcolumn.ColumnEdit = cTextNumberEditor;
                        //Set how number is displayed when not being edited, in this case display with two decimal places
                        gridcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        gridcolumn.DisplayFormat.FormatString = String.IsNullOrEmpty(mask) ? "n2" : mask;
                    }
                    break;
                case UIColumnPresentationType.Intiger:
                    {
                        // Intiger columns, used for every owner id column in this control, edit
                        // and show whole numbers with "n0", e.g. 1234 as 1,234 under comma
                        // grouping.
                        RepositoryItemTextEdit cTextNumberEditor = new RepositoryItemTextEdit() { BorderStyle = BorderStyles.NoBorder };
                        cTextNumberEditor.Mask.MaskType = MaskType.Numeric;
                        cTextNumberEditor.Mask.EditMask = "n0";
                        cTextNumberEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                        gridcolumn.ColumnEdit = cTextNumberEditor;
                        gridcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        gridcolumn.DisplayFormat.FormatString = "n0";
                    }
                    break;

                case UIColumnPresentationType.TextEdit:
                    RepositoryItemTextEdit psw = new RepositoryItemTextEdit() { BorderStyle = BorderStyles.NoBorder };
                    // MaxLength follows the cached SizeAttribute: a field declared with size 100
                    // accepts at most 100 characters, and size 0 sets no limit.
                    if (size > 0)
                    {
                        psw.MaxLength = size;
                    }
                    psw.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                    gridcolumn.ColumnEdit = psw;
                    break;

                case UIColumnPresentationType.CalcEdit:
                    {
                        RepositoryItemCalcEdit cCalcEditor = new RepositoryItemCalcEdit();
                        cCalcEditor.Mask.MaskType = MaskType.Numeric;
                        // The calculator editor uses the same "n2" default as NumericUpDown.
                        cCalcEditor.Mask.EditMask = String.IsNullOrEmpty(mask) ? "n2" : mask;
                        gridcolumn.ColumnEdit = cCalcEditor;
                        cCalcEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                        gridcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        gridcolumn.DisplayFormat.FormatString = String.IsNullOrEmpty(mask) ? "n2" : mask;
                    }
                    break;

                case UIColumnPresentationType.BooleanEdit:
                    RepositoryItemCheckEdit cBooleanEditor = new RepositoryItemCheckEdit();
                    cBooleanEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                    gridcolumn.ColumnEdit = cBooleanEditor;
                    break;

                case UIColumnPresentationType.DateEdit:
                    {
                        RepositoryItemDateEdit cDtEditor = new RepositoryItemDateEdit();
                        cDtEditor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                        gridcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                        // With a mask, the format goes to the editor's display format; without
                        // one, the column shows short dates through the "d" format.
                        if (mask != null)
                        {
                            cDtEditor.DisplayFormat.FormatString = mask;
                        }
                        else
                        {
                            gridcolumn.DisplayFormat.FormatString = "d";
                        }
                        cDtEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                        gridcolumn.ColumnEdit = cDtEditor;
                    }
                    break;
                case UIColumnPresentationType.DateTimeEdit:
                    {
                        RepositoryItemDateEdit cDtEditor = new RepositoryItemDateEdit();
                        cDtEditor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                        gridcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                        if (mask != null)
                        {
                            cDtEditor.DisplayFormat.FormatString = mask;
                        }
                        else
                        {
                            // Without a mask, the edit mask, display format and edit format all
                            // use "g", the general date with short time, and the drop-down also
                            // edits the time. CreateDate and ModifiedDate use this case.
                            cDtEditor.Mask.EditMask = "g";
                            cDtEditor.DisplayFormat.FormatString = "g";
                            cDtEditor.EditFormat.FormatString = "g";
                        }
                        cDtEditor.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
                        cDtEditor.VistaEditTime = DevExpress.Utils.DefaultBoolean.True;
                        cDtEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                        gridcolumn.ColumnEdit = cDtEditor;
                    }
                    break;
                case UIColumnPresentationType.TimeEdit:
                    RepositoryItemTimeEdit cTimeEditor = new RepositoryItemTimeEdit();
                    cTimeEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                    gridcolumn.ColumnEdit = cTimeEditor;
                    break;

                case UIColumnPresentationType.LookUpEdit:
                    RepositoryItemLookUpEdit combo = new RepositoryItemLookUpEdit();
                    combo.BestFitMode = BestFitMode.BestFitResizePopup;
                    combo.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                    // The lookup stores valueMember and shows displayMember from columnDatasource;
                    // NullText "" shows an unassigned value as an empty cell.
                    combo.DataSource = columnDatasource;
                    combo.DisplayMember = displayMember;
                    combo.ValueMember = valueMember;
                    combo.NullText = "";
                    gridcolumn.ColumnEdit = combo;
                    break;


                case UIColumnPresentationType.GridLookUp:
                    // The grid lookup receives no data source or members here, so
                    // columnDatasource, valueMember and displayMember are not used in this case.
                    RepositoryItemGridLookUpEdit cLookupEditor = new RepositoryItemGridLookUpEdit();
                    cLookupEditor.BestFitMode = BestFitMode.BestFitResizePopup;
                    cLookupEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                    gridcolumn.ColumnEdit = cLookupEditor;
                    break;
                case UIColumnPresentationType.MemoEdit:
                    // The memo editor, the progress bar and the default editor are the cases that
                    // attach no EditValueChanged handler.
                    RepositoryItemMemoEdit cMemoEditor = new RepositoryItemMemoEdit();
                    gridcolumn.ColumnEdit = cMemoEditor;
                    break;

                case UIColumnPresentationType.MemoExEdit:
                    RepositoryItemMemoExEdit cMemoExEditor = new RepositoryItemMemoExEdit() { AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True, ShowIcon = false };
                    cMemoExEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                    gridcolumn.ColumnEdit = cMemoExEditor;
                    break;

                case UIColumnPresentationType.ImageEdit:
                    RepositoryItemImageEdit cImEditor = new RepositoryItemImageEdit();
                    cImEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                    gridcolumn.ColumnEdit = cImEditor;
                    break;

                case UIColumnPresentationType.ImageComboBox:
                    RepositoryItemImageComboBox cImageComboBoxEditor = new RepositoryItemImageComboBox();
                    cImageComboBoxEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                    gridcolumn.ColumnEdit = cImageComboBoxEditor;
                    break;

                case UIColumnPresentationType.PasswordEdit:
                    RepositoryItemTextEdit password = new RepositoryItemTextEdit() { BorderStyle = BorderStyles.NoBorder };
                    if (size > 0)
                    {
                        password.MaxLength = size;
                    }
                    password.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);
                    // Characters typed or shown in the cell are masked with '*'.
                    password.PasswordChar = '*';
                    gridcolumn.ColumnEdit = password;
                    break;

                case UIColumnPresentationType.ProgressEdit:
                    RepositoryItemProgressBar cPbEditor = new RepositoryItemProgressBar() { BorderStyle = BorderStyles.NoBorder };
                    cPbEditor.PercentView = true;
                    gridcolumn.ColumnEdit = cPbEditor;
                    break;

                default:
                    // Any other columntype gets a read-only text editor that cannot take focus.
                    RepositoryItemTextEdit cDefEditor = new RepositoryItemTextEdit() { AllowFocused = false, ReadOnly = true };
                    gridcolumn.ColumnEdit = cDefEditor;
                    break;
            }

            // A summary turns on the footer and sums the field with two decimals.
            // ConfigurationGrid passes false for every column, so no footer appears in this
            // control.
            if (showSummary)
            {
                gridview.OptionsView.ShowFooter = true;
                gridview.OptionsBehavior.AutoUpdateTotalSummary = true;
                gridcolumn.SummaryItem.DisplayFormat = "{0:n2}";
                gridcolumn.SummaryItem.FieldName = fieldName;
                gridcolumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            }
            // For hidden fields a text editor is also masked with '*'. With a non-text editor the
            // as cast yields null, and the resulting exception is ignored by the empty catch.
            if (rights == ControlRights.Hidden)
            {
                try
                {
                    (gridcolumn.ColumnEdit as RepositoryItemTextEdit).PasswordChar = '*';
                }
                catch (Exception)
                {

                }
            }

            gridview.Columns.Add(gridcolumn);

            return gridcolumn;
        }

        /// <summary>
        /// Posts an editor's value to the data source as soon as it changes, instead of when the
        /// cell is left. The parent's type must equal GridControl or TreeList exactly, so an editor
        /// inside a derived control is not posted here. For a grid, the posting goes through its
        /// DefaultView.
        /// </summary>
        public void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            if ((sender as BaseEdit).Parent != null && (sender as BaseEdit).Parent.GetType() == typeof(GridControl))
            {
                BaseEdit mEdit = (BaseEdit)sender;
                GridControl myGrid = (GridControl)mEdit.Parent;
                myGrid.DefaultView.PostEditor();
            }
            if ((sender as BaseEdit).Parent != null && (sender as BaseEdit).Parent.GetType() == typeof(DevExpress.XtraTreeList.TreeList))
            {
                BaseEdit mEdit = (BaseEdit)sender;
                DevExpress.XtraTreeList.TreeList myTreelist = (DevExpress.XtraTreeList.TreeList)mEdit.Parent;
                myTreelist.PostEditor();
            }
        }

        private void DocumentManager_ViewChanged(object sender, ViewEventArgs args)
        {
        }

        /// <summary>
        /// Adds an attachment only while the object's own group is active; when another group is
        /// active the grid shows a related object's attachments, so the handler stops with a
        /// message. A null ActiveGroup makes the cast yield null, and the exception lands in the
        /// error dialog.
        /// </summary>
        private void BarButtonAddAtachment_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {

                if (whichGroup != (navBarControl.ActiveGroup as NavBarGroup).Caption)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Nie można dodawać załączników do wybranej grupy z tego poziomu", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // frmAddDocument receives the group caption, the session and the grid. On OK, its
                // Description, Picture, Extension, Link, PicureType and GroupID properties feed
                // the new row.
                frmAddDocument frmadddoc = new frmAddDocument((navBarControl.ActiveGroup as NavBarGroup).Caption, Uow, gvAttachmentsNav);
                System.Windows.Forms.DialogResult result = frmadddoc.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {

                    // BeginUpdate and EndUpdate bracket the edits so the grid redraws once. The
                    // new-item row handle is focused so that the following SetRowCellValue calls
                    // fill that row.
                    gvAttachmentsNav.BeginUpdate();
                    gvAttachmentsNav.AddNewRow();
                    gvAttachmentsNav.FocusedRowHandle = DevExpress.XtraGrid.GridControl.NewItemRowHandle;
                    int rowhandle = gvAttachmentsNav.FocusedRowHandle;

                    // The owner link is mainObject's ID, read through dynamic. It is written to
                    // the column named by wichFieldNameId, as last set by BindDataSource or
                    // ChangedDataSource.
                    gvAttachmentsNav.SetRowCellValue(rowhandle, wichFieldNameId, (mainObject as dynamic).ID);
                    gvAttachmentsNav.SetRowCellValue(rowhandle, "Description", frmadddoc.Description);
                    gvAttachmentsNav.SetRowCellValue(rowhandle, "Picture", frmadddoc.Picture);
                    gvAttachmentsNav.SetRowCellValue(rowhandle, "Extension", frmadddoc.Extension);
                    gvAttachmentsNav.SetRowCellValue(rowhandle, "Link", frmadddoc.Link);
                    gvAttachmentsNav.SetRowCellValue(rowhandle, "PictureTyp", frmadddoc.PicureType);
                    gvAttachmentsNav.SetRowCellValue(rowhandle, "GroupID!Key", frmadddoc.GroupID);

                    // UpdateCurrentRow commits the new row to the bound collection.
                    gvAttachmentsNav.UpdateCurrentRow();
                    gvAttachmentsNav.EndUpdate();

                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas dodawania pliku dokumentacji.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// Deletes the focused attachment, again only while the object's own group is active. Open
        /// tabs whose Tag equals the row's "ID_Description" are closed first. The row is then
        /// removed from the view, and the XPO object is marked deleted in its session, so the
        /// deletion reaches the database when that unit of work is committed.
        /// </summary>
        private void BarButtonDeleteAttachment_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (whichGroup != (navBarControl.ActiveGroup as NavBarGroup).Caption)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Nie można usuwać załączników z wybranej grupy.", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                int rowhandle = gvAttachmentsNav.FocusedRowHandle;
                if (!gvAttachmentsNav.IsNewItemRow(rowhandle) && rowhandle >= 0)
                {
                    for (int i = 0; i < tabbedView1.Documents.Count; i++)
                    {
                        string LinkID = gvAttachmentsNav.GetRowCellValue(rowhandle, "ID").ToString() + "_" + gvAttachmentsNav.GetRowCellValue(rowhandle, "Description").ToString();
                        if (tabbedView1.Documents[i].Tag.ToString() == LinkID)
                        {
                            tabbedView1.Controller.Close(tabbedView1.Documents[i]);
                        }
                    }


                    // The row object is fetched before DeleteRow, because after removal the handle
                    // no longer points to it.
                    DevExpress.Xpo.XPBaseObject selectedrow = gvAttachmentsNav.GetRow(rowhandle) as DevExpress.Xpo.XPBaseObject;
                    gvAttachmentsNav.DeleteRow(rowhandle);
                    if (selectedrow != null)
                        selectedrow.Delete();
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas usuwania pliku dokumentacji.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }

        }

        /// <summary>
        /// Saves the focused attachment to a file the user picks. The proposed name is Description
        /// plus Extension with every invalid file-name and path character removed, e.g. "Plan: A"
        /// and ".pdf" give "Plan A.pdf". Stored bytes are written when Link is empty; otherwise the
        /// linked file is copied. File.Copy does not overwrite an existing file, so choosing one
        /// ends in the error dialog.
        /// </summary>
        private void BarButtonSaveAttachment_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (gvAttachmentsNav.SelectedRowsCount > 0)
                {

                    DevExpress.XtraEditors.XtraSaveFileDialog saveFileDialog = new DevExpress.XtraEditors.XtraSaveFileDialog();
                    saveFileDialog.Title = "Zapisz plik dokumentacji";
                    string attfilename = (string)gvAttachmentsNav.GetFocusedRowCellValue("Description") + (string)gvAttachmentsNav.GetFocusedRowCellValue("Extension");
                    var InvalidChars = new string(System.IO.Path.GetInvalidFileNameChars()) + new string(System.IO.Path.GetInvalidPathChars());

                    foreach (char c in InvalidChars)
                    {
                        attfilename = attfilename.Replace(c.ToString(), "");
                    }



                    saveFileDialog.FileName = attfilename;
                    DialogResult result = saveFileDialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        if (string.IsNullOrEmpty((string)gvAttachmentsNav.GetFocusedRowCellValue("Link")))
                        {
                            File.WriteAllBytes(saveFileDialog.FileName + (string)gvAttachmentsNav.GetFocusedRowCellValue("Extension"), (byte[])gvAttachmentsNav.GetFocusedRowCellValue("Picture"));
                        }
                        else
                        {
                            File.Copy((string)gvAttachmentsNav.GetFocusedRowCellValue("Link"), saveFileDialog.FileName + (string)gvAttachmentsNav.GetFocusedRowCellValue("Extension"));
                        }
                    }
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Wskaż plik do zapisania.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas pobierania pliku dokumentacji.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }

        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream that stays open, because Image.FromStream needs its
        /// stream for as long as the image is in use.
        /// </summary>
        private Image byteArrayToImage(byte[] byteArrayIn)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(byteArrayIn);
            Image returnImage = Image.FromStream(ms);
            return returnImage;
        }

        /// <summary>
        /// Makes the focused attachment the Picture of mainObject. The image is decoded from the
        /// stored bytes when Link is empty, and otherwise loaded from the linked file; data that is
        /// not an image throws and ends in the error dialog. Only ProductionReceipt and
        /// ProductionReceiptOperation accept it, the same types for which
        /// StateBarButtonSetDefaultPicture enables the button.
        /// </summary>
        private void BarButtonSetDefaultPicture_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (gvAttachmentsNav.SelectedRowsCount > 0)
                {
                    System.Drawing.Image img = null;
                    if (string.IsNullOrEmpty((string)gvAttachmentsNav.GetFocusedRowCellValue("Link")))
                    {
                        img = byteArrayToImage((byte[])gvAttachmentsNav.GetFocusedRowCellValue("Picture"));
                    }
                    else
                    {
                        img = System.Drawing.Image.FromFile((string)gvAttachmentsNav.GetFocusedRowCellValue("Link"));
                    }
                    if (img != null)
                    {
                        switch (mainObject.GetType().Name)
                        {
                            case "ProductionReceipt":
                                (mainObject as ProductionReceipt).Picture = img;
                                break;
                            case "ProductionReceiptOperation":
                                (mainObject as ProductionReceiptOperation).Picture = img;
                                break;
                            default:
                                DevExpress.XtraEditors.XtraMessageBox.Show(String.Format("Nie można ustawić domyślnego obrazu dla obiektu: {0}", mainObject.GetType().Name));
                                break;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas zmiany domyślnego obrazu.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// Filters the grid from the nav pane, acting only within the active group. A click on the
        /// group caption clears the filter and shows all attachments of the bound collection. A
        /// click on a link finds the catalog with the same description in groupCollection and
        /// filters on its ID, e.g. ID 7 gives "[GroupID!Key] = 7". With duplicate descriptions, the
        /// first catalog found wins.
        /// </summary>
        private void navBarControl_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                NavBarHitInfo hitInfo = navBarControl.CalcHitInfo(e.Location);
                if (hitInfo.Group == navBarControl.ActiveGroup)
                {
                    if (hitInfo.InGroupCaption)
                    {
                        gvAttachmentsNav.ActiveFilterString = "";
                    }
                    if (hitInfo.InLink)
                    {
                        if (groupCollection.Count > 0)
                        {
                            foreach (ProductionAttachmentsGroup element in groupCollection[0].ProductionAttachmentsGroups)
                            {
                                if (element.GroupDescription == hitInfo.Link.Item.Caption)
                                {
                                    gvAttachmentsNav.ActiveFilterString = string.Format("[GroupID!Key] = {0}", element.ID);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas czyszczenia filtra.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }


        /// <summary>
        /// Stores edited document bytes in the row's Picture column, commits the row with
        /// UpdateCurrentRow and redraws the grid once. The edit handler passes the focused row
        /// handle, the row UpdateCurrentRow commits.
        /// </summary>
        private void SaveEditDocumentToData(int rowhandle, byte[] document)
        {
            gvAttachmentsNav.BeginUpdate();
            gvAttachmentsNav.SetRowCellValue(rowhandle, "Picture", document);
            gvAttachmentsNav.UpdateCurrentRow();
            gvAttachmentsNav.EndUpdate();

        }



        /// <summary>
        /// Toggles in-place editing, using the button caption as the mode flag. In edit mode the
        /// focused row's extension must be one of the listed office or text types; the button then
        /// shows the apply icon, imageCollection index 1, and the editors in the active tab become
        /// writable. The second click saves the document and restores the edit icon, the caption
        /// and read-only editors. The editors are taken from the active tab, which RefreshData
        /// activates on each row focus.
        /// </summary>
        private void barButtonEditAttachment_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (btnEditAttachment.Caption == "Edytuj załącznik")
                {
                    int rowhandle = gvAttachmentsNav.FocusedRowHandle;
                    if (!gvAttachmentsNav.IsNewItemRow(rowhandle) && rowhandle >= 0)
                    {


                        // A null Extension throws here and ends in the error dialog.
                        string AttachmentType = gvAttachmentsNav.GetRowCellValue(rowhandle, "Extension").ToString().ToUpper();
                        if (AttachmentType == ".XLS" || AttachmentType == ".XLSX" || AttachmentType == ".TXT" || AttachmentType == ".INI" || AttachmentType == ".DOC" ||
                            AttachmentType == ".DOCX" || AttachmentType == ".RTF" || AttachmentType == ".XML")
                        {
                            btnEditAttachment.ImageOptions.Image = imageCollection.Images[1];
                            btnEditAttachment.Caption = "Zakończ edycję";
                            UserControlAttachmentsView docEditor = (tabbedView1.ActiveDocument.Control as UserControlAttachmentsView);
                            docEditor.RichEditControl.ReadOnly = false;
                            docEditor.SpreadsheetControl.ReadOnly = false;

                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show("Nie można edytować wybranego dokumentu.", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Wskaż plik do edycji.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    UserControlAttachmentsView docEditor = (tabbedView1.ActiveDocument.Control as UserControlAttachmentsView);
                    int rowhandle = gvAttachmentsNav.FocusedRowHandle;
                    if (!gvAttachmentsNav.IsNewItemRow(rowhandle) && rowhandle >= 0)
                    {
                        // An attachment without a Link lives in the Picture bytes, so the edited
                        // content is serialized back into them. A null Link throws on ToString and
                        // ends in the error dialog.
                        if (string.IsNullOrEmpty(gvAttachmentsNav.GetRowCellValue(rowhandle, "Link").ToString()))
                        {
                            byte[] editedDocument = null;
                            // The format follows the extension: .TXT, .INI and .XML as plain text,
                            // .DOC and .DOCX as OpenXml, .RTF as RTF, and anything else as the
                            // UTF-16 bytes of the control's text.
                            if (docEditor.RichEditControl.Visible)
                            {
                                switch (gvAttachmentsNav.GetRowCellValue(rowhandle, "Extension").ToString().ToUpper())
                                {
                                    case ".TXT":
                                    case ".INI":
                                        using (MemoryStream stream = new MemoryStream())
                                        {
                                            docEditor.RichEditControl.SaveDocument(stream, DevExpress.XtraRichEdit.DocumentFormat.PlainText);
                                            editedDocument = stream.ToArray();
                                        }
                                        break;

                                    case ".DOC":
                                    case ".DOCX":
                                        using (MemoryStream stream = new MemoryStream())
                                        {
                                            docEditor.RichEditControl.SaveDocument(stream, DevExpress.XtraRichEdit.DocumentFormat.OpenXml);
                                            editedDocument = stream.ToArray();
                                        }
                                        break;

                                    case ".RTF":
                                        using (MemoryStream stream = new MemoryStream())
                                        {
                                            docEditor.RichEditControl.SaveDocument(stream, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
                                            editedDocument = stream.ToArray();
                                        }
                                        break;
                                    case ".XML":
                                        using (MemoryStream stream = new MemoryStream())
                                        {
                                            docEditor.RichEditControl.SaveDocument(stream, DevExpress.XtraRichEdit.DocumentFormat.PlainText);
                                            editedDocument = stream.ToArray();
                                        }
                                        break;
                                    default:
                                        editedDocument = System.Text.Encoding.Unicode.GetBytes(docEditor.RichEditControl.Text);
                                        break;
                                }

                            }

                            // A visible spreadsheet overrides any rich-text result and is saved as
                            // OpenXml, the xlsx format.
                            if (docEditor.SpreadsheetControl.Visible)
                            {
                                editedDocument = docEditor.SpreadsheetControl.SaveDocument(DevExpress.Spreadsheet.DocumentFormat.OpenXml);
                            }

                            // Nothing is stored when neither editor is visible.
                            if (editedDocument != null)
                            {
                                SaveEditDocumentToData(rowhandle, editedDocument);
                            }

                        }
                        else
                        {
                            // A linked attachment is saved through the rich text control's
                            // parameterless SaveDocument, so the row's bytes are not changed.
                            docEditor.RichEditControl.SaveDocument();
                        }


                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Wskaż plik do zapisu zmian.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // The button and editors return to view mode even when the row check above
                    // failed.
                    btnEditAttachment.ImageOptions.Image = imageCollection.Images[0];
                    btnEditAttachment.Caption = "Edytuj załącznik";
                    docEditor.RichEditControl.ReadOnly = true;
                    docEditor.SpreadsheetControl.ReadOnly = true;
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas edycji załącznika.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }

        }

        /// <summary>
        /// Prints the document in the active tab through its PrintAttachments method, provided a
        /// real data row is focused. With no active tab, reading its Control throws, and the call
        /// ends in the error dialog.
        /// </summary>
        private void barButtonPrintAttachments_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                int rowhandle = gvAttachmentsNav.FocusedRowHandle;
                if (rowhandle >= 0 && tabbedView1 != null && !gvAttachmentsNav.IsNewItemRow(rowhandle))
                {
                    UserControlAttachmentsView docEditor = (tabbedView1.ActiveDocument.Control as UserControlAttachmentsView);
                    docEditor.PrintAttachments();
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Wskaż plik do wydruku.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch (Exception ex)
            {
                UIErrorMessage err = new UIErrorMessage("Błąd podczas drukowania.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                err.ShowDialog();
            }
        }

        /// <summary>
        /// Disposes the designer container, which holds the document manager, bar manager, dock
        /// manager, tabbed view and image collection, and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout with three areas. A top toolbar holds six buttons. A left dock panel
        /// holds the 156 px nav pane, with the grid filling the rest of that panel. A document
        /// manager's tabbed view holds the attachment tabs. imageCollection keeps the edit icon at
        /// index 0 and the apply icon at index 1, which the edit handler swaps between. Handlers
        /// for Load, focused row change, active group change, nav mouse down and each button click
        /// are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            FormResourceManager resources = new FormResourceManager(typeof(UserControlAttachments));
            documentManager = new DevExpress.XtraBars.Docking2010.DocumentManager(components);
            barManager = new DevExpress.XtraBars.BarManager(components);
            barAttachments = new DevExpress.XtraBars.Bar();
            btnAddAtachment = new DevExpress.XtraBars.BarButtonItem();
            btnEditAttachment = new DevExpress.XtraBars.BarButtonItem();
            btnDeleteAttachment = new DevExpress.XtraBars.BarButtonItem();
            btnSaveAttachment = new DevExpress.XtraBars.BarButtonItem();
            btnSetDefaultPicture = new DevExpress.XtraBars.BarButtonItem();
            btnPrintAttachments = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            dockManager = new DevExpress.XtraBars.Docking.DockManager(components);
            dockPanelAttachNav = new DevExpress.XtraBars.Docking.DockPanel();
            dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            gcAttachmentsNav = new DevExpress.XtraGrid.GridControl();
            gvAttachmentsNav = new DevExpress.XtraGrid.Views.Grid.GridView();
            navBarControl = new DevExpress.XtraNavBar.NavBarControl();
            tabbedView1 = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(components);
            btnAddDocFile = new DevExpress.XtraBars.BarButtonItem();
            imageCollection = new DevExpress.Utils.ImageCollection(components);
            ((System.ComponentModel.ISupportInitialize)(documentManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dockManager)).BeginInit();
            dockPanelAttachNav.SuspendLayout();
            dockPanel1_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gcAttachmentsNav)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gvAttachmentsNav)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(navBarControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(tabbedView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(imageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // documentManager
            // 
            documentManager.ContainerControl = this;
            documentManager.MenuManager = barManager;
            documentManager.View = tabbedView1;
            documentManager.ViewCollection.AddRange(new DevExpress.XtraBars.Docking2010.Views.BaseView[] { tabbedView1 });
            documentManager.ViewChanged += new DevExpress.XtraBars.Docking2010.ViewEventHandler(DocumentManager_ViewChanged);
            // 
            // barManager
            // 
            barManager.AllowCustomization = false;
            barManager.AllowMoveBarOnToolbar = false;
            barManager.AllowQuickCustomization = false;
            barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { barAttachments });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.DockManager = dockManager;
            barManager.Form = this;
            barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { btnAddAtachment, btnDeleteAttachment, btnSaveAttachment, btnSetDefaultPicture, btnEditAttachment, btnPrintAttachments });
            barManager.MaxItemId = 6;
            // 
            // barAttachments
            // 
            barAttachments.BarName = "barAttachments";
            barAttachments.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            barAttachments.DockCol = 0;
            barAttachments.DockRow = 0;
            barAttachments.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            barAttachments.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(btnAddAtachment),
                new DevExpress.XtraBars.LinkPersistInfo(btnEditAttachment),
                new DevExpress.XtraBars.LinkPersistInfo(btnDeleteAttachment),
                new DevExpress.XtraBars.LinkPersistInfo(btnSaveAttachment),
                new DevExpress.XtraBars.LinkPersistInfo(btnSetDefaultPicture),
                new DevExpress.XtraBars.LinkPersistInfo(btnPrintAttachments)});
            barAttachments.OptionsBar.AllowQuickCustomization = false;
            barAttachments.OptionsBar.DisableClose = true;
            barAttachments.OptionsBar.DisableCustomization = true;
            barAttachments.Text = "Narzędzia";
            // 
            // btnAddAtachment
            // 
            btnAddAtachment.Caption = "Dodaj załącznik";
            btnAddAtachment.Id = 0;
            btnAddAtachment.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonAddAtachment.ImageOptions.Image")));
            btnAddAtachment.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonAddAtachment.ImageOptions.LargeImage")));
            btnAddAtachment.Name = "barButtonAddAtachment";
            btnAddAtachment.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnAddAtachment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(BarButtonAddAtachment_ItemClick);
            // 
            // btnEditAttachment
            // 
            btnEditAttachment.Caption = "Edytuj załącznik";
            btnEditAttachment.Id = 4;
            btnEditAttachment.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonEditAttachment.ImageOptions.Image")));
            btnEditAttachment.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonEditAttachment.ImageOptions.LargeImage")));
            btnEditAttachment.Name = "barButtonEditAttachment";
            btnEditAttachment.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnEditAttachment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonEditAttachment_ItemClick);
            // 
            // btnDeleteAttachment
            // 
            btnDeleteAttachment.Caption = "Usuń załącznik";
            btnDeleteAttachment.Id = 1;
            btnDeleteAttachment.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonDeleteAttachment.ImageOptions.Image")));
            btnDeleteAttachment.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonDeleteAttachment.ImageOptions.LargeImage")));
            btnDeleteAttachment.Name = "barButtonDeleteAttachment";
            btnDeleteAttachment.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnDeleteAttachment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(BarButtonDeleteAttachment_ItemClick);
            // 
            // btnSaveAttachment
            // 
            btnSaveAttachment.Caption = "Zapisz załącznik na dysku";
            btnSaveAttachment.Id = 2;
            btnSaveAttachment.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonSaveAttachment.ImageOptions.Image")));
            btnSaveAttachment.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonSaveAttachment.ImageOptions.LargeImage")));
            btnSaveAttachment.Name = "barButtonSaveAttachment";
            btnSaveAttachment.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnSaveAttachment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(BarButtonSaveAttachment_ItemClick);
            // 
            // btnSetDefaultPicture
            // 
            btnSetDefaultPicture.Caption = "Ustaw jako obraz domyślny";
            btnSetDefaultPicture.Id = 3;
            btnSetDefaultPicture.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonSetDefaultPicture.ImageOptions.Image")));
            btnSetDefaultPicture.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonSetDefaultPicture.ImageOptions.LargeImage")));
            btnSetDefaultPicture.Name = "barButtonSetDefaultPicture";
            btnSetDefaultPicture.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnSetDefaultPicture.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(BarButtonSetDefaultPicture_ItemClick);
            // 
            // btnPrintAttachments
            // 
            btnPrintAttachments.Caption = "Drukuj";
            btnPrintAttachments.Id = 5;
            btnPrintAttachments.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonPrintAttachments.ImageOptions.Image")));
            btnPrintAttachments.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonPrintAttachments.ImageOptions.LargeImage")));
            btnPrintAttachments.Name = "barButtonPrintAttachments";
            btnPrintAttachments.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnPrintAttachments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonPrintAttachments_ItemClick);
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Size = new System.Drawing.Size(883, 31);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 585);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Size = new System.Drawing.Size(883, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 31);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 554);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(883, 31);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 554);
            // 
            // dockManager
            // 
            dockManager.DockingOptions.ShowAutoHideButton = false;
            dockManager.DockingOptions.ShowCloseButton = false;
            dockManager.DockingOptions.ShowMaximizeButton = false;
            dockManager.Form = this;
            dockManager.MenuManager = barManager;
            dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] { dockPanelAttachNav });
            dockManager.TopZIndexControls.AddRange(new string[] {
                "DevExpress.XtraBars.BarDockControl",
                "DevExpress.XtraBars.StandaloneBarDockControl",
                "System.Windows.Forms.StatusBar",
                "System.Windows.Forms.MenuStrip",
                "System.Windows.Forms.StatusStrip",
                "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
                "DevExpress.XtraBars.Ribbon.RibbonControl",
                "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
                "DevExpress.XtraBars.Navigation.TileNavPane",
                "DevExpress.XtraBars.TabFormControl"});
            // 
            // dockPanelAttachNav
            // 
            dockPanelAttachNav.Controls.Add(dockPanel1_Container);
            dockPanelAttachNav.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            dockPanelAttachNav.ID = new System.Guid("920fbd97-f0d5-43d2-aecd-160e516a79bf");
            dockPanelAttachNav.Location = new System.Drawing.Point(0, 31);
            dockPanelAttachNav.Name = "dockPanelAttachNav";
            dockPanelAttachNav.Options.AllowDockAsTabbedDocument = false;
            dockPanelAttachNav.Options.AllowDockBottom = false;
            dockPanelAttachNav.Options.AllowDockFill = false;
            dockPanelAttachNav.Options.AllowDockRight = false;
            dockPanelAttachNav.Options.AllowDockTop = false;
            dockPanelAttachNav.Options.AllowFloating = false;
            dockPanelAttachNav.Options.FloatOnDblClick = false;
            dockPanelAttachNav.Options.ShowAutoHideButton = false;
            dockPanelAttachNav.Options.ShowCloseButton = false;
            dockPanelAttachNav.Options.ShowMaximizeButton = false;
            dockPanelAttachNav.OriginalSize = new System.Drawing.Size(504, 200);
            dockPanelAttachNav.Size = new System.Drawing.Size(504, 554);
            // 
            // dockPanel1_Container
            // 
            dockPanel1_Container.Controls.Add(gcAttachmentsNav);
            dockPanel1_Container.Controls.Add(navBarControl);
            dockPanel1_Container.Location = new System.Drawing.Point(4, 23);
            dockPanel1_Container.Name = "dockPanel1_Container";
            dockPanel1_Container.Size = new System.Drawing.Size(495, 527);
            dockPanel1_Container.TabIndex = 0;
            // 
            // gcAttachmentsNav
            // 
            gcAttachmentsNav.Dock = System.Windows.Forms.DockStyle.Fill;
            gcAttachmentsNav.Location = new System.Drawing.Point(156, 0);
            gcAttachmentsNav.MainView = gvAttachmentsNav;
            gcAttachmentsNav.MenuManager = barManager;
            gcAttachmentsNav.Name = "gcAttachmentsNav";
            gcAttachmentsNav.Size = new System.Drawing.Size(339, 527);
            gcAttachmentsNav.TabIndex = 0;
            gcAttachmentsNav.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gvAttachmentsNav });
            // 
            // gvAttachmentsNav
            // 
            gvAttachmentsNav.GridControl = gcAttachmentsNav;
            gvAttachmentsNav.Name = "gvAttachmentsNav";
            gvAttachmentsNav.OptionsDetail.EnableMasterViewMode = false;
            gvAttachmentsNav.OptionsView.ShowGroupPanel = false;
            gvAttachmentsNav.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(GvAttachmentsNav_FocusedRowChanged);
            // 
            // navBarControl
            // 
            navBarControl.ActiveGroup = null;
            navBarControl.Dock = System.Windows.Forms.DockStyle.Left;
            navBarControl.Location = new System.Drawing.Point(0, 0);
            navBarControl.Name = "navBarControl";
            navBarControl.OptionsNavPane.ExpandedWidth = 156;
            navBarControl.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
            navBarControl.Size = new System.Drawing.Size(156, 527);
            navBarControl.TabIndex = 0;
            navBarControl.Text = "Nawigacja";
            navBarControl.ActiveGroupChanged += new DevExpress.XtraNavBar.NavBarGroupEventHandler(NavBarControl_ActiveGroupChanged);
            navBarControl.MouseDown += new System.Windows.Forms.MouseEventHandler(navBarControl_MouseDown);
            // 
            // tabbedView1
            // 
            tabbedView1.RootContainer.Element = null;
            // 
            // btnAddDocFile
            // 
            btnAddDocFile.Caption = "Dodaj plik";
            btnAddDocFile.Hint = "Dodaj plik";
            btnAddDocFile.Id = 20;
            btnAddDocFile.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnAddDocFile.ImageOptions.Image")));
            btnAddDocFile.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnAddDocFile.ImageOptions.LargeImage")));
            btnAddDocFile.Name = "btnAddDocFile";
            btnAddDocFile.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // imageCollection
            // 
            imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            imageCollection.InsertGalleryImage("edit_16x16.png", "images/edit/edit_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/edit/edit_16x16.png"), 0);
            imageCollection.Images.SetKeyName(0, "edit_16x16.png");
            imageCollection.InsertGalleryImage("apply_16x16.png", "images/actions/apply_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/apply_16x16.png"), 1);
            imageCollection.Images.SetKeyName(1, "apply_16x16.png");
            // 
            // UserControlAttachments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(dockPanelAttachNav);
            this.Controls.Add(barDockControlLeft);
            this.Controls.Add(barDockControlRight);
            this.Controls.Add(barDockControlBottom);
            this.Controls.Add(barDockControlTop);
            this.Name = "UserControlAttachments";
            this.Size = new System.Drawing.Size(883, 585);
            this.Load += new System.EventHandler(UserControlAttachments_Load);
            ((System.ComponentModel.ISupportInitialize)(documentManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dockManager)).EndInit();
            dockPanelAttachNav.ResumeLayout(false);
            dockPanel1_Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(gcAttachmentsNav)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gvAttachmentsNav)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(navBarControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(tabbedView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(imageCollection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }


}
