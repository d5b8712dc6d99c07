/*
 * Provides the editing form for a ProductionReceipt and builds on UIBaseDoc. The constructor does
 * most of the setup. It gets a receipt script provider from the session's Prism/Unity container,
 * builds the designer controls, and hooks menu, grid, editor and save events. It then registers
 * five grid views with the base form and attaches one shared tooltip to the three UoM check boxes.
 * The MainObject and Script setters keep the base form, the receipt and its script pointing at
 * each other. Whenever the document state changes, an archived receipt gets its document bar and
 * attachments bar switched off, apart from the attachments save and print buttons.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.Xpo;
using Prism;
using Prism.Unity;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.UI.UI;
using Unity;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmReceipt : UITemplates.UIBaseDoc
    {
        /// <summary>
        /// Each form instance gets its own grid style conditions, so views on different open forms
        /// do not share them.
        /// </summary>
        public StyleFormatCondition styleConditionIsFixedPrice = new StyleFormatCondition();
        public StyleFormatCondition styleConditionStockPrice = new StyleFormatCondition();
        public StyleFormatCondition styleConditionStockQTY = new StyleFormatCondition();
        /// <summary>
        /// Has no initializer, so it stays null until something assigns a machine collection to it.
        /// </summary>
        public XPCollection<ProductionMachine> grdMachineLookupDatasource;
        /// <summary>
        /// Created with the form so the constructor can subscribe to its EditValueChanged and
        /// ButtonClick events and add a combo button to it before any grid uses it.
        /// </summary>
        public RepositoryItemLookUpEdit lookupReceiptsForMaterial = new RepositoryItemLookUpEdit();
        /// <summary>
        /// Both permission flags start as false, so any code reading them treats the permission as
        /// denied until it is assigned.
        /// </summary>
        bool _attachmentsPermission = false;
        bool _calculationPermission = false;

        public DevExpress.XtraBars.PopupMenu gvOperationsPopupmenu;
        public DevExpress.XtraBars.PopupMenu gvMaterialsPopupmenu;
        public DevExpress.XtraBars.PopupMenu gvTrashPopupmenu;
        public DevExpress.XtraBars.PopupMenu gvCostsPopupmenu;
        private ToolTipController toolTipController1 = new ToolTipController();
        /// <summary>
        /// The attachments control passed to EnableAttachmentsBar when the state changes; while it
        /// is null, that call changes nothing.
        /// </summary>
        private UserControlAttachments userControl;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These public controls have no initializers, so they stay null until InitializeComponent
        /// runs; the constructor subscribes to their events only after that call.
        /// </summary>
        public DevExpress.XtraEditors.TextEdit txtLotSize;
        public DevExpress.XtraEditors.TextEdit txtName;
        public DevExpress.XtraEditors.TextEdit txtCharge;
        public DevExpress.XtraEditors.TextEdit txtReceiptCode;
        public DevExpress.XtraEditors.TextEdit txtRevision;
        public DevExpress.XtraEditors.TextEdit txtReceiptName;
        public DevExpress.XtraEditors.ButtonEdit txtUnitPrice;
        public DevExpress.XtraEditors.ButtonEdit txtWorkhours;
        public DevExpress.XtraEditors.ButtonEdit txtCode;
        public DevExpress.XtraEditors.LookUpEdit cmbReceiptGroup;
        public DevExpress.XtraEditors.LookUpEdit cmbMaterialFlushMethod;
        public DevExpress.XtraEditors.LookUpEdit cmbDepartmentID;
        public DevExpress.XtraEditors.LookUpEdit cmbPriceCalculateType;
        public DevExpress.XtraEditors.MemoExEdit txtComments;
        public DevExpress.XtraEditors.LookUpEdit cmbDestSiteID;
        public DevExpress.XtraEditors.LookUpEdit cmbWorkUnit;
        public DevExpress.XtraEditors.LookUpEdit cmbUoM;
        public DevExpress.XtraCharts.ChartControl ChartCosts;
        public DevExpress.XtraCharts.ChartControl ChartMaterials;
        public DevExpress.XtraCharts.ChartControl ChartOperations;
        public DevExpress.XtraCharts.ChartControl ChartTimes;
        public DevExpress.XtraEditors.TextEdit txtSumMaterials;
        public DevExpress.XtraEditors.CalcEdit txtQTYToMake;
        public DevExpress.XtraEditors.TextEdit txtSumOperation;
        public DevExpress.XtraEditors.TextEdit txtSumCosts;
        public DevExpress.XtraEditors.TextEdit txtSumCostsFixed;
        public DevExpress.XtraEditors.TextEdit txtUnitTime;
        public DevExpress.XtraEditors.TextEdit txtSaleMargin;
        public DevExpress.XtraEditors.TextEdit txtCalcSalePrice;
        public DevExpress.XtraEditors.TextEdit txtTimeTotal;
        public DevExpress.XtraEditors.TextEdit txtUnitCalculatePrice;
        public DevExpress.XtraEditors.TextEdit txtSumTotal;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlReceiptOperation;
        public DevExpress.XtraBars.Bar barReceiptOperations;
        public DevExpress.XtraBars.BarButtonItem btnAddOperation;
        public DevExpress.XtraBars.BarButtonItem btnRemoveOperation;
        public DevExpress.XtraBars.BarEditItem barEditItem1;
        public DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        public DevExpress.XtraBars.Bar BarReceiptRelations;
        public DevExpress.XtraBars.BarButtonItem btnAddRelation;
        public DevExpress.XtraBars.BarButtonItem btnRemoveRelation;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlBOM;
        public DevExpress.XtraGrid.Views.Grid.GridView gvMaterials;
        public DevExpress.XtraBars.Bar barReceiptBOM;
        public DevExpress.XtraBars.BarButtonItem btnAddMaterial;
        public DevExpress.XtraBars.BarButtonItem btnRemoveMaterial;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlTrash;
        public DevExpress.XtraGrid.Views.Grid.GridView gvTrash;
        public DevExpress.XtraBars.Bar barReceiptTrash;
        public DevExpress.XtraBars.BarButtonItem btnAddTrash;
        public DevExpress.XtraBars.BarButtonItem btnRemoveTrash;
        public DevExpress.XtraBars.BarEditItem barEditItemMaterialCode;
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonMaterialCode;
        public DevExpress.XtraBars.Bar barReceiptCosts;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlCosts;
        public DevExpress.XtraGrid.GridControl grdCosts;
        public DevExpress.XtraGrid.Views.Grid.GridView gvCosts;
        public DevExpress.XtraBars.BarButtonItem btnAddCost;
        public DevExpress.XtraBars.BarButtonItem btnRemoveCost;
        public DevExpress.XtraBars.BarEditItem barEditItemTrashCode;
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonTrashCode;
        public DevExpress.XtraGrid.Views.Grid.GridView gvOperations;
        public DevExpress.XtraGrid.GridControl grdRelations;
        public DevExpress.XtraGrid.Views.Grid.GridView gvRelations;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlRelations;
        public DevExpress.XtraLayout.LayoutControl layoutControlMain;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        public DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        public DevExpress.XtraEditors.PictureEdit cmbPicture;
        public DevExpress.XtraEditors.DateEdit dtModifiedDate;
        public DevExpress.XtraEditors.DateEdit dtCreateDate;
        public DevExpress.XtraEditors.CalcEdit txtParentReceiptDelay;
        public DevExpress.XtraBars.BarButtonItem btnShowDetailCard;
        public DevExpress.XtraLayout.SimpleSeparator simpleSeparator6;
        public DevExpress.XtraEditors.LookUpEdit cmbQTYPrecision;
        public DevExpress.XtraEditors.LookUpEdit cmdReceiptStatus;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        public DevExpress.XtraGrid.GridControl grdTrash;
        public DevExpress.XtraGrid.GridControl grdOperations;
        public DevExpress.XtraGrid.GridControl grdMaterials;
        public DevExpress.XtraEditors.LookUpEdit cmbParentReceiptDelayType;
        public DevExpress.XtraBars.BarButtonItem barButtonItem1;
        /// <summary>
        /// Enabled or disabled once in the constructor by a permission check for the current user.
        /// </summary>
        public DevExpress.XtraEditors.SimpleButton btnSetCost;
        public DevExpress.XtraEditors.TextEdit txtCreatedBy;
        public DevExpress.XtraEditors.TextEdit txtModifiedBy;
        public DevExpress.XtraBars.BarButtonItem barButtonItemAttachments;
        public DevExpress.XtraBars.BarButtonItem SubstitutesButton;
        public DevExpress.XtraBars.BarButtonItem barButtonOperationUp;
        public DevExpress.XtraBars.BarButtonItem barButtonOperationDown;
        public DevExpress.XtraLayout.TabbedControlGroup tbGroupPositions;
        public DevExpress.XtraLayout.LayoutControlGroup tbParameters;
        public DevExpress.XtraLayout.SimpleSeparator simpleSeparator4;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupParams;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemWorkUoM;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemParentReceiptDelay;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemParentReceiptDelayType;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem25;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupPicture;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        public DevExpress.XtraLayout.LayoutControlGroup AdditionalFieldsGroup;
        public DevExpress.XtraLayout.LayoutControlGroup tbOperations;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem26;
        public DevExpress.XtraLayout.LayoutControlGroup tbMaterials;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem28;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem27;
        public DevExpress.XtraLayout.LayoutControlGroup tbTrash;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem30;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem29;
        public DevExpress.XtraLayout.LayoutControlGroup tbCosts;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem31;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem32;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        public DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroup2;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup8;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem44;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup9;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem45;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup10;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem46;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup11;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem47;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup13;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem38;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem39;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem42;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem43;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem34;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem36;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem37;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem35;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem33;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem40;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem41;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem49;
        public DevExpress.XtraLayout.LayoutControlGroup tbAttachments;
        public DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
        public DevExpress.XtraLayout.SimpleSeparator simpleSeparator2;
        public DevExpress.XtraEditors.TextEdit textEditUoMDefault;
        /// <summary>
        /// This check box and the other two UoM check boxes share one SuperToolTip instance built
        /// in the constructor.
        /// </summary>
        public DevExpress.XtraEditors.CheckEdit checkEditUoMDefault;
        public DevExpress.XtraEditors.TextEdit textEditUoMAdd1;
        public DevExpress.XtraEditors.TextEdit textEditUoMAdd1Converter;
        public DevExpress.XtraEditors.CheckEdit checkEditUoMAdd1;
        public DevExpress.XtraEditors.TextEdit textEditUoMAdd2;
        public DevExpress.XtraEditors.TextEdit textEditUoMAdd2Converter;
        public DevExpress.XtraEditors.CheckEdit checkEditUoMAdd2;
        public DevExpress.XtraLayout.SimpleSeparator simpleSeparator3;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemUoMDefault;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemUoMSelectedDef;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemUoMAdd1;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemUoMAdd1Converter;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemUoMSelectedAdd1;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemUoMAdd2;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemUoMAdd2Converter;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemUoMSelectedAdd2;
        public DevExpress.XtraEditors.TextEdit textEditUoMRegister;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemUoMRegister;
        public DevExpress.XtraLayout.SimpleLabelItem labelItemUoMRegistert1;
        public DevExpress.XtraLayout.SimpleLabelItem labelItemUoMRegistert2;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        public DevExpress.XtraEditors.TextEdit textEditDestSiteCode;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlDestSiteCode;

        /// <summary>
        /// Gives typed access to the receipt being edited. The setter writes both the local field
        /// and base.MainObject, so the base document logic and this form work on the same object.
        /// </summary>
        public PrilaDex.Manufacturing.Core.Business.ProductionReceipt MainObject
        {
            get { return _mainObject; }
            set
            {
                _mainObject = value;
                base.MainObject = value;
            }
        }
        public IReceiptScript _script;
        /// <summary>
        /// Links the script and the receipt in both directions. A non-null script gets Receipt set
        /// to MainObject, and MainObject.Script is always overwritten, so assigning null detaches
        /// the script from the receipt. MainObject must be assigned before this setter runs,
        /// because the setter dereferences it.
        /// </summary>
        public IReceiptScript Script
        {
            get { return _script; }
            set
            {
                _script = value;

                if (_script != null)
                {
                    Script.Receipt = MainObject;
                }

                MainObject.Script = _script;
            }
        }
        public ProductionReceipt _mainObject;
        /// <summary>
        /// Stays null unless a group was passed to the constructor.
        /// </summary>
        public ReceiptGroup? _receiptGroup;
        /// <summary>
        /// Resolved from the session's Unity container in the constructor, before
        /// InitializeComponent, so it is available to any handler wired afterwards.
        /// </summary>
        public ScriptProvider<IReceiptScript> _scriptProvider;


        /// <summary>
        /// Passing null for parm leaves _receiptGroup unset. The event subscriptions come after
        /// InitializeComponent because the grids, repository items and layout groups they target
        /// are created there.
        /// </summary>
        public frmReceipt(ReceiptGroup? parm)
        {
            if (parm != null) _receiptGroup = (ReceiptGroup)parm;

            // The session, its service container and the bootstrapper are each cast to a concrete
            // type. If the runtime types differ, an InvalidCastException ends construction before
            // any control is built.
            _scriptProvider = ((PrismBootstrapperBase)((SessionData)UIGlobals.UISession).ServiceContainer).Container.GetContainer().Resolve<ScriptProvider<IReceiptScript>>();

            InitializeComponent();
            this.ID = string.Empty;
            // Load and the three menu-button events cover the form lifecycle and the toolbar
            // actions the base document raises: other, before and after a standard button.
            this.Load += UIReceipt_Load;
            this.OtherMenuButtonClick += FrmReceipt_OtherMenuButtonClick;
            this.AfterMenuButtonClick += FrmReceipt_AfterMenuButtonClick;
            this.BeforeMenuButtonClick += FrmReceipt_BeforeMenuButtonClick;
            // Each of the four editable grids reports row count changes, so the form can react
            // when rows are added or removed in operations, materials, trash or costs.
            gvOperations.RowCountChanged += GvOperations_RowCountChanged;
            gvMaterials.RowCountChanged += GvMaterials_RowCountChanged;
            gvTrash.RowCountChanged += GvTrash_RowCountChanged;
            gvCosts.RowCountChanged += GvCosts_RowCountChanged;
            // ShownEditor and HiddenEditor are subscribed as a pair, so anything started when an
            // operations cell editor opens has a matching point to end it.
            gvOperations.ShownEditor += GvOperations_ShownEditor;
            gvOperations.HiddenEditor += GvOperations_HiddenEditor;
            // The material and trash code editors each handle both the button click and key
            // presses, so a lookup can be started from the mouse or the keyboard.
            repositoryItemButtonMaterialCode.ButtonClick += RepositoryItemButtonMaterialCode_ButtonClick;
            repositoryItemButtonMaterialCode.KeyDown += RepositoryItemButtonMaterialCode_KeyDown;
            repositoryItemButtonTrashCode.ButtonClick += RepositoryItemButtonTrashCode_ButtonClick;
            repositoryItemButtonTrashCode.KeyDown += RepositoryItemButtonTrashCode_KeyDown;
            // The materials grid customises both the text shown in its cells and the editor used
            // while a cell is being edited.
            gvMaterials.CustomColumnDisplayText += GvMaterials_CustomColumnDisplayText;
            gvMaterials.CustomRowCellEditForEditing += GvMaterials_CustomRowCellEditForEditing;
            lookupReceiptsForMaterial.EditValueChanged += RepositoryItem_EditValueChanged;
            lookupReceiptsForMaterial.ButtonClick += LookupEditButtonClick;
            // Adds a combo button to the receipt lookup; its clicks reach LookupEditButtonClick
            // through the ButtonClick subscription above.
            lookupReceiptsForMaterial.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
            // Registers each of the five grid views with the base form, relations included,
            // although relations gets no row count handler here.
            AddGridView(gvOperations);
            AddGridView(gvMaterials);
            AddGridView(gvCosts);
            AddGridView(gvTrash);
            AddGridView(gvRelations);
            this.OnAfterDocSave += FrmReceipt_OnAfterDocSave;

            this.AdditionalFieldsGroup.Click += AdditionalFieldsGroup_Click;

            //Dodawanie tooltipa dla zakładki UoM
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            // Builds one SuperToolTip from a title, an item with the info icon, a separator and a
            // second title, in that order.
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();

            toolTipTitleItem1.Text = @"Jednostka miary: domyślna dla modułu produkcyjnego";
            toolTipItem1.ImageOptions.SvgImage = Resources.Images.GetSVGImage(PrilaDex.Manufacturing.Resources.ButtonID.Info);
            toolTipItem1.Text = @"Wybrana jednostka umożliwi użytkownikowi przeliczanie w module PZF/PMF podczas wystawiania dokumentu.";

            toolTipTitleItem2.Text = @"Domyślną jednostką na dokumencie nadal zostanie jednostka ewidencyjna.";

            // The order of these Add calls is the order the parts appear in the tooltip.
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipTitleItem2);

            // All three check boxes reference the same tooltip object, so a change to it shows on
            // each of them.
            this.checkEditUoMAdd1.SuperTip = superToolTip1;
            this.checkEditUoMAdd2.SuperTip = superToolTip1;
            this.checkEditUoMDefault.SuperTip = superToolTip1;

            // Evaluated once at construction, so a permission change while the form is open does
            // not update the button.
            this.btnSetCost.Enabled = PrilaDex.Manufacturing.Module.HelperPermissions.CheckPermission(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, "ProductionReceiptUnitPrice");

            // Subscribed last, after the controls and permissions are set up, so state handling
            // works on a fully built form.
            this.OnEndCancelDataChanges += FrmReceipt_OnEndCancelDataChanges;
            this.OnStateChange += FrmReceipt_OnStateChange;
        }

        /// <summary>
        /// Acts only when MainObject is non-null and archived. A null receipt makes the conditional
        /// access yield null, which is not true, so nothing happens. For a receipt that is not
        /// archived the controls are not re-enabled here; they keep whatever state they already
        /// had.
        /// </summary>
        public void FrmReceipt_OnStateChange(ObjectState state)
        {

            if (MainObject?.Archive == true)
            {
                // dla dokumentu w archwiwum blokujemy przyciski Załączników i na BarManagerDoc
                EnableAttachmentsBar(userControl, false);
                // Disables every item on the document bar as well as the attachments bar, so an
                // archived receipt cannot be changed through either toolbar.
                EnableBarManagerDoc(false);
            }
        }

        /// <summary>
        /// Sets every BarItem on the attachments bar manager to value, except the save and print
        /// buttons, which are forced on. It then makes the attachments navigation grid read-only
        /// when value is false. A null control means nothing changes. One try wraps the whole body,
        /// so an exception on any item ends the remaining updates, including the read-only step,
        /// without being reported.
        /// </summary>
        public void EnableAttachmentsBar(UserControlAttachments userControlAttachments, bool value)
        {
            try
            {
                if (userControlAttachments != null)
                {
                    foreach (var item in userControlAttachments.barManager.Items)
                    {
                        // Items that are not BarItem instances are skipped instead of causing a
                        // cast failure.
                        if (item as BarItem != null)
                        {
                            switch (((BarItem)item).Name)
                            {
                                // save and print always stay enabled
                                case "barButtonSaveAttachment":
                                // With value true or false, these two buttons end up enabled.
                                case "barButtonPrintAttachments":
                                    ((BarItem)item).Enabled = true;
                                    break;
                                default:
                                    ((BarItem)item).Enabled = value;
                                    break;
                            }
                        }
                    }
                    // Kept as the inverse of value, so a disabled bar also means the attachments
                    // grid cannot be edited.
                    userControlAttachments.gvAttachmentsNav.OptionsBehavior.ReadOnly = !value;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Sets Enabled on every item of the document bar manager, and does nothing when the
        /// manager is null.
        /// </summary>
        public void EnableBarManagerDoc(bool value)
        {
            if (BarManagerDoc == null)
                return;

            foreach (BarItem item in BarManagerDoc.Items)
            {
                // The try sits inside the loop, so an exception from one item is discarded and the
                // remaining items are still updated.
                try
                {
                    item.Enabled = value;
                }
                catch
                {
                }
            }
        }

    }
}
