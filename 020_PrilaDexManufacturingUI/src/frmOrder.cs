/*
 * Partial WinForms document form for one production order, built on UIBaseDoc with DevExpress
 * layout, grid, bar and chart controls. The constructor resolves an order script provider from the
 * session's Unity container, builds the controls, stores the object ID and subscribes the form,
 * grid and editor handlers. Stock document rows whose corrected quantity is zero are drawn struck
 * through, and job rows assigned to inactive workers are drawn gray italic. Ticking the completed
 * flag on a job row pushes a status and the flag onto the planned job of its first started job.
 * State changes enable or disable the attachments bar, and the Script property links the script
 * and the MainObject order to each other.
 */
#region Usings
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraReports.UI;
using Prism;
using Prism.Unity;
using Unity;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Business.Orders;
using PrilaDex.Manufacturing.Core.BusinessModelControllers;
using PrilaDex.Manufacturing.Core.Controllers.Printing;
using PrilaDex.Manufacturing.Core.Controllers.Settings;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Providers;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Capacities;
using PrilaDex.Manufacturing.Core.Services.Warehouses;
using PrilaDex.Manufacturing.Core.Settings;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UI.Reports;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF;
using PrilaDex.Manufacturing.WPF.Reports.OrderAcceptance;
using PrilaDex.Manufacturing.Resources.UIBase;
#endregion
namespace PrilaDex.Manufacturing.UI
{
    using Manufacture = PrilaDex.Manufacturing.Core.Services.Manufacture;
    public partial class frmOrder: UIBaseDoc
    {
        /// <summary>
        /// Context menus for the operations, materials, trash, delivery number, costs, jobs and
        /// stock document grids, one field per grid.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu gvOperationsPopupmenu;
        public DevExpress.XtraBars.PopupMenu gvMaterialsPopupmenu;
        public DevExpress.XtraBars.PopupMenu gvTrashPopupmenu;
        public DevExpress.XtraBars.PopupMenu gvDeliveryNumberPopupmenu;
        public DevExpress.XtraBars.PopupMenu gvCostsPopupmenu;
        public DevExpress.XtraBars.PopupMenu gvJobsPopupmenu;
        public DevExpress.XtraBars.PopupMenu gvStockDocPopupmenu;
        /// <summary>
        /// Resolved in the constructor before InitializeComponent runs, so it is already set when
        /// any control or handler needs it.
        /// </summary>
        public ScriptProvider<IOrderScript> _scriptProvider;
        /// <summary>
        /// Backing field for Script; assign through the property so the order and the script stay
        /// linked.
        /// </summary>
        public IOrderScript _script;
        public bool _chartsBounded;
        /// <summary>
        /// Extended inventory document objects; GvStockDocs_RowStyle reads rows of this same type
        /// from gvStockDocs.
        /// </summary>
        public XPCollection<ProductionInventoryDocExtended> productionInventoryDocsExtended;
        /// <summary>
        /// Passed to EnableAttachmentsBar by FrmOrder_OnStateChange, which enables or disables that
        /// control's bar.
        /// </summary>
        UserControlAttachments userControl;

        /// <summary>
        /// Layout groups and items, header editors and quantity fields making up the order header.
        /// </summary>
        public LayoutControl layoutControlMain;
        public LayoutControlGroup layoutControlGroup1;
        public DateEdit dpPeriod;
        public DateEdit dtDueDate;
        public LookUpEdit cmbMFOrderStatus;
        public DateEdit dtDateStart;
        public DateEdit dtDateStop;
        public DateEdit dtCreateDate;
        public TextEdit txtCreatedBy;
        public LookUpEdit cmbOrderType;
        public TextEdit txtFullNumber;
        public LayoutControlItem layoutControlItemOrderType;
        public LayoutControlItem layoutControlItemFullNumber;
        public LookUpEdit cmbPriceCalculateType;
        public MemoExEdit txtComments;
        public LookUpEdit cmbHeaderDestSiteID;
        public ButtonEdit txtHeaderReceiptCode;
        public TextEdit txtHeaderItemCode;
        public TextEdit txtHeaderItemName;
        public LayoutControlItem layoutControlItemHeaderItemCode;
        public LayoutControlItem layoutControlItemHeaderReceiptCode;
        public LayoutControlItem layoutControlItemDueDate;
        public LayoutControlItem layoutControlItem6;
        public LayoutControlItem layoutControlItemHeaderDestSiteID;
        public LayoutControlGroup layoutControlGroupProduct;
        public LayoutControlGroup layoutControlGroupOrder;
        public LayoutControlItem layoutControlItemPlanningID;
        public LayoutControlItem layoutControlItemParentOrderLineID;
        public LayoutControlItem layoutControlItemComments;
        public LayoutControlItem layoutControlItemPriceCalculateType;
        public EmptySpaceItem emptySpaceItem4;
        public LayoutControlItem layoutControlItemMFOrderStatus;
        public LayoutControlItem layoutControlItemCreateDate;
        public LayoutControlItem layoutControlItemDateStart;
        public LayoutControlItem layoutControlItemDateStop;
        public LayoutControlItem layoutControlItemCreatedBy;
        public LayoutControlItem layoutControlItemPeriod;
        public TextEdit txtHeaderQTYAll;
        public TextEdit txtHeaderQTYTrash;
        public TextEdit txtHeaderQTYProduced;
        public TextEdit txtHeaderQTYPlaned;
        public LayoutControlItem layoutControlItemHeaderQTYPlaned;
        public LayoutControlItem layoutControlItemHeaderQTYProduced;
        public LayoutControlItem layoutControlItemHeaderQTYAll;
        public LayoutControlItem layoutControlItemHeaderQTYTrash;
        /// <summary>
        /// Standalone docks and panels that host the toolbars placed over each position grid.
        /// </summary>
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlBOM;
        public PanelControl panelControl1;
        public LayoutControlItem layoutControlItem24;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlOperations;
        public PanelControl panelControl2;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlCosts;
        public PanelControl panelControl3;
        public LayoutControlItem layoutControlItem26;
        /// <summary>
        /// Grids and views for the order positions; several of them have handlers subscribed in the
        /// constructor.
        /// </summary>
        public DevExpress.XtraGrid.GridControl grdCosts;
        public DevExpress.XtraGrid.Views.Grid.GridView gvCosts;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlTrash;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlDeliveryNumber;
        public PanelControl panelControl4;
        public PanelControl panelControl6;
        public LayoutControlItem layoutControlItem27;
        public LayoutControlItem layoutControlItem33;
        public PanelControl panelControl5;
        public LayoutControlItem layoutControlItem28;
        public LayoutControlItem layoutControlItemLotSize;
        public TextEdit txtLotSize;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlInventory;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlJobs;
        public LayoutControlItem layoutControlItem29;
        public LayoutControlItem layoutControlItem25;
        public LayoutControlGroup AdditionalFieldsGroup;
        public DevExpress.XtraGrid.GridControl grdMaterials;
        public DevExpress.XtraGrid.Views.Grid.GridView gvMaterials;
        public DevExpress.XtraGrid.GridControl grdTrash;
        public DevExpress.XtraGrid.GridControl grdDeliveryNumber;
        public DevExpress.XtraGrid.Views.Grid.GridView gvTrash;
        public DevExpress.XtraGrid.Views.Grid.GridView gvDeliveryNumber;
        public DevExpress.XtraGrid.GridControl grdJobs;
        public DevExpress.XtraGrid.Views.Grid.GridView gvJobs;
        public DevExpress.XtraGrid.GridControl grdStartedOperation;
        public DevExpress.XtraGrid.Views.Grid.GridView gvStartedOperation;
        public DevExpress.XtraGrid.GridControl grdStockDocs;
        public DevExpress.XtraGrid.Views.Grid.GridView gvStockDocs;
        public LayoutControlGroup layoutControlGroupQTY;
        public LayoutControlGroup layoutControlGroupGlobalInfo;
        public LayoutControlGroup layoutControlGroupOrdersAndPlansItem;
        public DevExpress.XtraGrid.GridControl grdPlanDemands;
        public DevExpress.XtraGrid.Views.Grid.GridView gvPlanDemands;
        public LayoutControlItem layoutControlItem30;
        public LayoutControlGroup layoutControlGroupDeadline;
        /// <summary>
        /// Toolbars for the BOM, costs, trash, delivery number and jobs sections.
        /// </summary>
        public DevExpress.XtraBars.Bar BarBOM;
        public DevExpress.XtraBars.Bar BarCosts;
        public DevExpress.XtraBars.Bar BarTrash;
        public DevExpress.XtraBars.Bar BarDeliveryNumber;
        public DevExpress.XtraBars.Bar BarJobs;
        public DevExpress.XtraGrid.GridControl grdOperations;
        public DevExpress.XtraGrid.Views.Grid.GridView gvOperations;
        public DevExpress.XtraGrid.GridControl grdMachines;
        public DevExpress.XtraGrid.Views.Grid.GridView gvMachines;
        public DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        public DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
        public DevExpress.XtraGrid.GridControl grdRelations;
        public DevExpress.XtraGrid.Views.Grid.GridView gvRelations;
        public DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroup2;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup11;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup12;
        public DevExpress.XtraCharts.ChartControl chartMaterials;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem31;
        public DevExpress.XtraCharts.ChartControl ChartOperations;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItem32;
        public DevExpress.XtraEditors.LookUpEdit cmbMaterialFlushMethod;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemMaterialFlushMethod;
        public DevExpress.XtraEditors.TextEdit txtMainProduct;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemMainProduct;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemMainOrder;
        public DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
        public DevExpress.XtraEditors.ButtonEdit txtMainOrder;
        public DevExpress.XtraEditors.ButtonEdit txtParentOrderLineID;
        public DevExpress.XtraEditors.ButtonEdit txtPlanningID;
        public DevExpress.XtraBars.Bar bar3;
        public DevExpress.XtraLayout.SimpleSeparator simpleSeparator3;
        public DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        public DevExpress.XtraEditors.LookUpEdit cmbPriority;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemPriority;
        public DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroupPositions;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlOrderParams;
        public DevExpress.XtraLayout.LayoutControlGroup tpMaterials;
        public DevExpress.XtraLayout.LayoutControlGroup tpCosts;
        public DevExpress.XtraLayout.LayoutControlGroup tpTrash;
        public DevExpress.XtraLayout.LayoutControlGroup tpDeliveryNumber;
        public DevExpress.XtraLayout.LayoutControlGroup tpStockDocs;
        public DevExpress.XtraLayout.LayoutControlGroup tpJobs;
        public DevExpress.XtraLayout.LayoutControlGroup tpOperations;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlReceiptOperation;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlRelations;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl2;
        public DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl3;
        public DevExpress.XtraLayout.LayoutControlGroup Root1;
        public DevExpress.XtraBars.Bar bar1;
        public DevExpress.XtraBars.BarButtonItem barButtonItem1;
        public DevExpress.XtraBars.BarButtonItem barButtonItem2;
        public DevExpress.XtraBars.Bar bar2;
        public DevExpress.XtraBars.BarButtonItem barButtonItem3;
        public DevExpress.XtraBars.BarButtonItem barButtonItem4;
        public DevExpress.XtraBars.Bar bar4;
        public DevExpress.XtraBars.BarButtonItem barButtonItem5;
        public DevExpress.XtraBars.BarEditItem barEditItem1;
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        public DevExpress.XtraBars.BarButtonItem barButtonItem6;
        public DevExpress.XtraBars.BarButtonItem barButtonItem7;
        public DevExpress.XtraBars.Bar bar5;
        public DevExpress.XtraBars.BarButtonItem barButtonItem8;
        public DevExpress.XtraBars.BarEditItem barEditItem2;
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit2;
        public DevExpress.XtraBars.BarButtonItem barButtonItem9;
        public DevExpress.XtraBars.Bar bar6;
        public DevExpress.XtraBars.BarButtonItem barButtonItem10;
        public DevExpress.XtraBars.BarButtonItem barButtonItem11;
        public DevExpress.XtraBars.BarEditItem barEditItem3;
        public DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        public DevExpress.XtraBars.Bar BarOperations;
        public DevExpress.XtraLayout.LayoutControlGroup tbAttachments;
        public DevExpress.XtraEditors.TextEdit textEditDestSiteCode;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlDestSiteCode;

        /// <summary>
        /// Created at field initialization, so it exists even before InitializeComponent runs.
        /// </summary>
        private DevExpress.Utils.ToolTipController toolTipController1 = new DevExpress.Utils.ToolTipController();
        public DevExpress.XtraEditors.TextEdit textHeaderUoM;
        public DevExpress.XtraLayout.LayoutControlItem layoutControlItemHeaderUoM;
        public DevExpress.XtraEditors.SplitContainerControl splitContainerControl3;
        public DevExpress.XtraGrid.Views.Grid.GridView gvDeliveryInfo;
        /// <summary>
        /// The four stock document style conditions are created here at field initialization,
        /// before the constructor body runs.
        /// </summary>
        public DevExpress.XtraGrid.StyleFormatCondition styleConditionStockIssued = new DevExpress.XtraGrid.StyleFormatCondition();
        public DevExpress.XtraGrid.StyleFormatCondition styleConditionStockCurrent = new DevExpress.XtraGrid.StyleFormatCondition();
        public DevExpress.XtraGrid.StyleFormatCondition styleConditionStoCkDocAfterCorrection = new DevExpress.XtraGrid.StyleFormatCondition();
        public DevExpress.XtraGrid.StyleFormatCondition styleConditionStockDocCancelled = new DevExpress.XtraGrid.StyleFormatCondition();
        public bool granted = false;



        public frmOrder(string objectID)
        {
            // The session's ServiceContainer is cast to PrismBootstrapperBase to reach the Unity
            // container; if the session holds another type, the cast throws and the form is never
            // built.
            _scriptProvider = ((PrismBootstrapperBase)((SessionData)UIGlobals.UISession).ServiceContainer).Container.GetContainer().Resolve<ScriptProvider<IOrderScript>>();
            InitializeComponent();
            // ID is set after InitializeComponent, so code run while the controls are being built
            // does not see it yet.
            ID = objectID;
            // Lifecycle and menu handlers are subscribed here, so they run for every instance,
            // including one created without the designer.
            Load += new EventHandler(this.FrmOrder_Load);
            FormClosing += new FormClosingEventHandler(this.FrmOrder_FormClosing);
            OtherMenuButtonClick += new UIBaseDoc.OtherMenuButtonClickEventHandler(this.FrmOrder_OtherMenuButtonClick);
            BeforeOtherMenuButtonClick += new UIBaseDoc.BeforeOtherMenuButtonClickEventHandler(this.FrmOrder_BeforeOtherMenuButtonClick);
            // Each position grid reports row count changes to its own handler.
            gvOperations.RowCountChanged += new EventHandler(GvOperations_RowCountChanged);
            gvMaterials.RowCountChanged += new EventHandler(GvMaterials_RowCountChanged);
            gvTrash.RowCountChanged += new EventHandler(GvTrash_RowCountChanged);
            gvDeliveryNumber.RowCountChanged += new EventHandler(GvDeliveryNumber_RowCountChanged);
            gvCosts.RowCountChanged += new EventHandler(GvCosts_RowCountChanged);
            gvStockDocs.RowCountChanged += new EventHandler(GvStockDocs_RowCountChanged);
            // RowStyle is subscribed on gvStockDocs, so the strike-through rule below applies
            // while that grid draws.
            gvStockDocs.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(GvStockDocs_RowStyle);
            gvJobs.RowCountChanged += new EventHandler(GvJobs_RowCountChanged);
            // The jobs grid gets four handlers: row count, row update, cell style for the worker
            // column, and cell value change for the completed flag.
            gvJobs.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(GvJobs_RowUpdated);
            gvJobs.RowCellStyle += GvJobs_RowCellStyle;
            gvJobs.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(GvJobs_CellValueChanged);
            // The planning and receipt code editors react to clicks on their embedded buttons.
            txtPlanningID.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TxtPlanningID_ButtonClick);
            txtHeaderReceiptCode.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TxtHeaderReceiptCode_ButtonClick);
            BeforeMenuButtonClick += new UIBaseDoc.BeforeMenuButtonClickEventHandler(this.FrmOrder_BeforeMenuButtonClick);
            // The orders and plans group is forced visible whatever the designer setting was.
            layoutControlGroupOrdersAndPlansItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            AdditionalFieldsGroup.Click += new EventHandler(AdditionalFieldsGroup_Click);
            // Subscribing OnStateChange makes FrmOrder_OnStateChange re-evaluate the attachments
            // bar on every object state change.
            OnStateChange += new OnStateChangeEventHandler(FrmOrder_OnStateChange);
        }

        /// <summary>
        /// Strikes through a stock document row once its quantity after correction is exactly zero.
        /// </summary>
        private void GvStockDocs_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            // Negative row handles mark group or special rows rather than data rows, so they are
            // skipped.
            if (e.RowHandle >= 0)
            {
                // A row of any other type gives null through the as cast and is left unstyled.
                var stockDoc = view.GetRow(e.RowHandle) as ProductionInventoryDocExtended;
                if (stockDoc == null)
                    return;
                // A null correction means no correction and keeps the normal font. For example, a
                // value of 0 is drawn struck through, while null or 5 is drawn normally.
                if (stockDoc.QTYAfterCorrection != null && stockDoc.QTYAfterCorrection == 0)
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Strikeout);
            }
        }

        /// <summary>
        /// Copies the completed flag edited in the jobs grid to the planned job behind the row.
        /// </summary>
        private void GvJobs_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            
            if(e.Column.FieldName == "OperationCompleted")
            {
                // The value is cast straight to bool, so the OperationCompleted column must
                // deliver a boolean.
                bool isCompleted = (bool)e.Value;
                var row = gvJobs.GetRow(e.RowHandle) as ProductionOrderJob;
                if(row != null)
                {
                    // Only the first started job is updated; a row with no started jobs changes
                    // nothing.
                    var startedJob = row.StartedJobs.FirstOrDefault();
                    if( startedJob != null)
                    {
                        // Ticking sets OperationStatus to 40 and clearing sets it to 30; the
                        // integer is always written together with the flag below.
                        if (isCompleted)
                            startedJob.PlannedJob.OperationStatus = 40;
                        else
                            startedJob.PlannedJob.OperationStatus = 30;
                        startedJob.PlannedJob.OperationCompleted = isCompleted;
                    }

                }
            }
        }

        /// <summary>
        /// Draws the worker cell in gray italic when the worker it holds is inactive.
        /// </summary>
        private void GvJobs_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // This column holds the worker's integer key, not the worker object, which is why the
            // cell value is cast to int below.
            if (e.Column.FieldName == "Worker!Key")
            {
                // The inactive worker list, filtered on IsActive equal to 0, is read through the
                // form's unit of work again each time a worker cell is styled.
                var inactiveWorkers = new XPCollection<ProductionWorker>(
                    uow, Manufacture.GetWorkers(uow, new BinaryOperator(nameof(ProductionWorker.IsActive), 0, BinaryOperatorType.Equal)));
                // An empty cell is compared as -1. For example, a cell holding 12 matches when an
                // inactive worker has ID 12, and the cell turns gray italic.
                if (inactiveWorkers.Where(w => w.ID == ((e.CellValue == null) ? -1 : (int)e.CellValue)).FirstOrDefault() != null)
                {
                    e.Appearance.FontStyleDelta = FontStyle.Italic;
                    e.Appearance.ForeColor = Color.Gray;
                }
            }
        }

        /// <summary>
        /// Enables the attachments bar only when the form is editable, the order is neither
        /// Cancelled nor at status value -1, and ObjectState is Normal. Every other path falls
        /// through to disabling it.
        /// </summary>
        public void FrmOrder_OnStateChange(Core.Enums.ObjectState state)
        {
            if (!FormReadOnly)
            {
                // A null MainObject passes both status checks, so a form with no order can still
                // enable the bar while it is in Normal state.
                var order = (ProductionOrder)MainObject;
                if(order == null || order.OrderStatus != ProductionOrderStatus.Cancelled)
                {
                    order = (ProductionOrder)MainObject;
                    if(order == null || (int)order.OrderStatus != -1)
                    {
                        // For example, an editable active order in Normal state enables the bar;
                        // once it has unsaved edits and ObjectState leaves Normal, the bar is
                        // disabled.
                        if (ObjectState != Core.Enums.ObjectState.Normal )
                            EnableAttachmentsBar(userControl, false); 
                        else
                            EnableAttachmentsBar(userControl, true); 
                        // Returning here keeps the final disable line for the read-only, cancelled
                        // and -1 status cases only.
                        return;
                    }  
                }  
            }  
            EnableAttachmentsBar(userControl, false);
        }

        /// <summary>
        /// Links the order script and the MainObject order both ways.
        /// </summary>
        public IOrderScript Script {
            get {
                return _script;
            }
            set {
                // The order is given to the script only when a script is set.
                _script = value; 
                if (_script != null)
                {
                    _script.Order = (ProductionOrder)(MainObject);
                }
                ((ProductionOrder)MainObject).Script = _script;
            }
        }
    }
}
