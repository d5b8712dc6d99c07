/*
 * Keeps a production plan as an XPO persistent object and turns its demand lines into production
 * orders. Demands are added with AddProduct; AggregateDemand merges them into main-product plan
 * details, and AddReceiptDetails expands each detail's receipt into component, semi-product and
 * operation details with precedence relations between operations. Once scheduling has put dates on
 * those details, GenerateOrders validates the plan, walks each main product through
 * PrepareOrdersStructure to build a tree of orders, links the order operations and commits the
 * session. The fields ordersoperations, count and bomitems carry state between these steps, so
 * GenerateOrders needs a structure already built by AggregateDemand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.EventBroker;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using static PrilaDex.Manufacturing.Core.Services.CustomEvents;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With DeferredDeletion turned off, XPO removes this object's row on delete instead of marking
    /// it as deleted. The class holds the plan header, its demand and detail collections, and the
    /// steps that build the structure and the orders.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionPlan : XPBaseObject
    {
        /// <summary>
        /// Holds the reason for the last failed check. Validate and ValidateOperationDates clear it
        /// and then fill it, and callers throw ValidationError with its text.
        /// </summary>
        [NonPersistent]
        public string ValidationMessage = "";

        /// <summary>
        /// Reset to false at the start of ValidateScheduleConflicts and set to true only when
        /// conflicting allocations are found.
        /// </summary>
        [NonPersistent]
        public bool ScheduleHasConflicts = false;

        /// <summary>
        /// The result of the last ValidateScheduleConflicts call. It stays null until that method
        /// runs.
        /// </summary>
        [NonPersistent]
        public XPDataView ScheduleConflicts = null;

        /// <summary>
        /// Order operations created during one GenerateOrders run. PrepareOrdersStructure adds to
        /// it and PrepareOrderLinks reads it. Only GenerateOrders creates the list, so
        /// PrepareOrdersStructure depends on that call having run first.
        /// </summary>
        List<ProductionOrderOperation> ordersoperations;
        /// <summary>
        /// The total passed as the second argument to OnProgressStep. AggregateDemand and
        /// GenerateOrders each overwrite it before they start reporting.
        /// </summary>
        int count = 0;
        /// <summary>
        /// Cache behind PlanMaterials. It is built on first read and rebuilt only after Reset sets
        /// it back to null.
        /// </summary>
        List<ProductionPlanBOMItem> bomitems;

        /// <summary>
        /// Optional hook. GenerateOrders calls its OrderCreated once for each new order, after the
        /// session has been committed.
        /// </summary>
        public IPlanScript Script { get; set; }

        /// <summary>
        /// Progress callback arguments: i is the 1-based step and total is the number of steps in
        /// the current run.
        /// </summary>
        public delegate void OnProgressStepEventHandler(int i, int total);

        /// <summary>
        /// Raised once per group or demand in AggregateDemand, and once per main product in
        /// GenerateOrders, but only while a handler is attached.
        /// </summary>
        public event OnProgressStepEventHandler OnProgressStep;

        /// <summary>
        /// Static, so a handler attached here runs for every plan's Validate call. Setting Cancel
        /// on the event args makes Validate return false before any built-in check runs.
        /// </summary>
        public static event OnCustomDocValidateEventHandler OnCustomDocValidate;

        public ProductionPlan(Session session) : base(session) { }

        /// <summary>
        /// Read-only view of the plan type's calendar. It yields null while no plan type is set.
        /// PrepareOrdersStructure uses the same calendar for operations that have none of their
        /// own.
        /// </summary>
        [DisplayName("Kalendarz dla typu planu")]
        public ProductionCalendarTypes DefaultCalendar
        {
            get
            {
                if (PlanType != null)
                {
                    return PlanType.DefaultCalendar;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Fills in defaults for a newly created plan: the plan type from the schedule settings,
        /// the creation time, the planning window and a new schedule object.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Fetches the configured default plan type again by its ID through this object's
            // Session, so the assigned reference belongs to the plan's own session.
            if (Globals.BISession.Parameters.ScheduleSettings.DefaultPlanningType != null)
                PlanType = (ProductionPlanType)Session.GetObjectByKey(typeof(ProductionPlanType), Globals.BISession.Parameters.ScheduleSettings.DefaultPlanningType.ID);

            CreateDate = DateTime.Now;
            // Picks the start date from the configured start type. BeginOfDay gives tomorrow.
            // BeginOfWeek gives what GetFirstDayOfWeek returns for the date seven days ahead. Any
            // other value gives the first day of next month.
            switch (Globals.BISession.Parameters.ScheduleSettings.PlanningStartType)
            {
                case PlanningStartType.BeginOfDay:
                    this.StartDate = DateTime.Today.AddDays(1);
                    break;
                case PlanningStartType.BeginOfWeek:
                    this.StartDate = Services.Manufacture.GetFirstDayOfWeek(DateTime.Today.AddDays(7));
                    break;
                default:
                    this.StartDate = new DateTime(DateTime.Today.AddMonths(1).Year, DateTime.Today.AddMonths(1).Month, 1);
                    break;
            }
            // The new schedule belongs to this plan. OnSaving copies DocNumber into its
            // description on the first save, and OnDeleting removes it along with the plan.
            Schedule = new ProductionSchedule(Session);
            // EndDate is one day after the start and ValidTo one day before it, so a fresh plan
            // passes both date checks in Validate. Setting StartDate above has already reset
            // EndDate through OnChanged; this line sets the same value again.
            this.EndDate = StartDate.AddDays(1);
            this.ValidTo = StartDate.AddDays(-1);
        }

        protected override void OnSaved()
        {
            base.OnSaved();
            // Published after every successful save, carrying this instance, so listeners to
            // ObjectSavedEvent<ProductionPlan> can react.
            EventAgregator.GetEvent<ObjectSavedEvent<ProductionPlan>>().Publish(new ObjectSavedEvent<ProductionPlan>() { SavedObject = this });
        }

        protected override void OnDeleting()
        {
            base.OnDeleting();
            // The schedule association has no Aggregated attribute, unlike the detail and demand
            // collections, so the schedule is deleted explicitly here.
            if (Schedule != null)
            {
                Session.Delete(Schedule);
            }
        }

        /// <summary>
        /// Shortcut for a manual demand. It finds a receipt for the item, then delegates to the
        /// full overload with no sales order line, an empty order number, today as order date,
        /// Manual demand type and the plan type's manual priority.
        /// </summary>
        public void AddProduct(ProductionInventoryItem item, decimal qtyrequired)
        {
            // Checked before anything else, because the due date and the priority below both read
            // PlanType.
            if (PlanType == null) throw new ValidationError("Nieokreślony typ planu");
            ProductionReceipt productionreceipt = null;

            // Any exception while looking up the receipt is caught and ignored, which leaves
            // productionreceipt null; the demand is then added without a receipt.
            try
            {
                // The item's DefaultReceipt is used as a key here. It is reloaded into this
                // session through GetObjectByKey.
                if (item.DefaultReceipt != null)
                {
                    productionreceipt = (ProductionReceipt)Session.GetObjectByKey(typeof(ProductionReceipt), item.DefaultReceipt);
                }
                else
                {
                    // Without a default receipt, one is picked only when the item has exactly one.
                    // With zero receipts, or more than one, the demand gets none, and CheckDemand
                    // will later report it.
                    if (item.ProductionReceipts.Count == 1)
                        productionreceipt = (ProductionReceipt)Session.GetObjectByKey(typeof(ProductionReceipt), item.ProductionReceipts[0].ID);
                }
            }
            catch
            { }

            AddProduct(
                item,
                productionreceipt,
                qtyrequired,
                null,
                "",
                DateTime.Today,
                Services.Manufacture.GetDefaultDueDateOther(PlanType, StartDate),
                PlanningDemandType.Manual,
                PlanType.ManualItemPriority
                );
        }

        /// <summary>
        /// Creates one demand line and appends it to ProductionPlanDemands. If a receipt is given
        /// but not approved, it only shows a message box and returns, so no demand is added.
        /// </summary>
        public void AddProduct(
            ProductionInventoryItem item,
            ProductionReceipt receipt,
            decimal qtyrequired,
            int? orderlineid,
            string ordernumber,
            DateTime orderdate,
            DateTime? duedate,
            PlanningDemandType demandtype,
            PlanningPriority? priority)
        {
            if (PlanType == null) throw new ValidationError("Nieokreślony typ planu");
            // Quantity, unit and sales-order references are copied as given. Zero or negative
            // quantities are not rejected here; CheckDemand catches them later.
            var demand = new ProductionPlanDemand(this.Session)
            {
                Item = item,
                ItemUoM = item.UoM,
                QTYRequired = qtyrequired,
                SalesOrderLine = orderlineid,
                SalesOrderNumber = ordernumber
            };
            if (receipt != null)
            {
                if (receipt.Status != ReceiptStatus.Aproved)
                {
                    XtraMessageBox.Show("Nieprawidłowy status karty: '" + receipt.ReceiptCode + "'", "Uwaga", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }

                demand.Receipt = receipt;
                // The demand's site comes from the receipt's destination site. Without a receipt,
                // Site is left unset.
                demand.Site = receipt.DestSite;
            }
            demand.OrderDate = orderdate;
            // The due date comes first from the plan type defaults: GetDefaultDueDateOrders for
            // Order demands and GetDefaultDueDateOther for every other type. The duedate argument
            // is used only when that default is null.
            demand.DueDate = null;
            if (demandtype == PlanningDemandType.Order)
                demand.DueDate = Services.Manufacture.GetDefaultDueDateOrders(PlanType, StartDate);
            if (demandtype != PlanningDemandType.Order)
                demand.DueDate = Services.Manufacture.GetDefaultDueDateOther(PlanType, StartDate);
            if (demand.DueDate == null && duedate != null)
                demand.DueDate = duedate;
            demand.DemandType = demandtype;
            // An explicit priority wins. Otherwise Order demands take the plan type's
            // SalesItemPriority and every other demand type takes ManualItemPriority.
            if (priority == null)
            {
                switch (demandtype)
                {
                    case PlanningDemandType.Order:
                        demand.Priority = PlanType.SalesItemPriority;
                        break;
                    default:
                        demand.Priority = PlanType.ManualItemPriority;
                        break;
                }

            }
            else
            {
                demand.Priority = (PlanningPriority)priority;
            }

            // The LP number is one more than the highest LP already present, not the count. For
            // example, existing LPs 1, 3 and 4 give the new demand LP 5. An empty collection gives
            // LP 1.
            if (ProductionPlanDemands.Count > 0)
            {
                ProductionPlanDemand lastlp = ProductionPlanDemands.Aggregate((i1, i2) => i1.LP > i2.LP ? i1 : i2);
                demand.LP = lastlp.LP + 1;
            }
            else
            {
                demand.LP = ProductionPlanDemands.Count + 1;
            }

            ProductionPlanDemands.Add(demand);
        }

        /// <summary>
        /// Rebuilds the plan structure from the demands. It deletes all existing details, creates
        /// one main-product detail per demand group, or per demand when grouping is disabled, and
        /// expands each through AddReceiptDetails. calculateLevels is passed on as the flag that
        /// lets semi-product receipts be expanded recursively.
        /// </summary>
        public void AggregateDemand(bool calculateLevels)
        {
            bool groupByPriority = false;
            bool groupByDay = false;
            bool groupByWeek = false;
            bool groupByMonth = false;
            bool groupByDueDate = false;
            bool groupByOrders = false;
            bool groupByAttribute = false;

            // With no demands, nothing is deleted and the structure flags are left unchanged.
            if (ProductionPlanDemands.Count == 0)
                return;

            // When scheduling is enabled, every demand whose due date falls before StartDate stops
            // the run with a ValidationError naming its LP. The demands are checked in LP order,
            // so the lowest offending LP is the one reported. The check runs before any detail is
            // deleted.
            if (Globals.BISession.Parameters.ScheduleSettings.EnableSchedule)
            {
                foreach (ProductionPlanDemand item in ProductionPlanDemands.OrderBy(x => x.LP))
                {
                    if (item.DueDate != null && item.DueDate < StartDate)
                    {
                        throw new ValidationError("Termin na pozycji wcześniejszy niż data rozpoczęcia planu. LP nr " + item.LP.ToString());
                    }
                }
            }

            // Raised while the structure is being rebuilt and lowered at the end. The flag is
            // non-persistent and exists only for this instance's lifetime.
            this.IsStructureBuilding = true;

            // Removes every detail built earlier, so repeated runs do not pile up old structure.
            if (ProductionPlanDetails.Count() > 0)
            {
                Session.Delete(ProductionPlanDetails);
            }

            // Each enabled setting switches on one extra part of the grouping key. When
            // DisableGrouping is set, the else branch makes one detail per demand instead.
            if (!Globals.BISession.Parameters.ScheduleSettings.DisableGrouping)
            {
                if (Globals.BISession.Parameters.ScheduleSettings.EnableSeparateOrdersGrouping)
                {
                    groupByOrders = true;
                }

                if (Globals.BISession.Parameters.ScheduleSettings.EnableGroupingByPriority)
                {
                    groupByPriority = true;
                }

                if (Globals.BISession.Parameters.ScheduleSettings.EnableDueDateGrouping)
                {
                    // Daily, Weekly and Monthly each switch on their own period field together
                    // with the year. Any other grouping type leaves due dates out of the key.
                    switch (Globals.BISession.Parameters.ScheduleSettings.DueDateGroupingType)
                    {
                        case PlanningDueDateGroupingType.Daily:
                            groupByDay = true;
                            groupByDueDate = true;
                            break;
                        case PlanningDueDateGroupingType.Weekly:
                            groupByWeek = true;
                            groupByDueDate = true;
                            break;
                        case PlanningDueDateGroupingType.Monthly:
                            groupByMonth = true;
                            groupByDueDate = true;
                            break;
                        default:
                            break;
                    }
                }
                if (Globals.BISession.Parameters.ScheduleSettings.EnableCustomAttrbiuteGrouping)
                {
                    groupByAttribute = true;
                }
                // Demands with equal keys become one group. The key always contains receipt, item,
                // site, calendar and unit, plus each optional part that is enabled. A disabled
                // part gets a constant value, so it never splits groups.
                var list = (from item in ProductionPlanDemands
                            group item by new
                            {
                                Ordered = (groupByOrders) ? item.DemandType == PlanningDemandType.Order : false,
                                PriorityGrouped = (groupByPriority) ? (int)item.Priority : 0,
                                item.Receipt,
                                DueDateYear = (groupByDueDate) ? (item.DueDate != null) ? item.DueDate.Value.Year : 0 : 0,
                                DueDateMonth = (groupByMonth) ? (item.DueDate != null) ? item.DueDate.Value.Month : 0 : 0,
                                DueDateWeek = (groupByWeek) ? (item.DueDate != null) ? Services.Manufacture.GetWeekOfYear(item.DueDate.Value) : 0 : 0,
                                DueDateDay = (groupByDay) ? (item.DueDate != null) ? item.DueDate.Value.Date.Ticks : 0 : 0,
                                AdditionalAttributeValue = (groupByAttribute) ? item.AdditionalAttributeValue : "",
                                item.Item,
                                item.Site,
                                item.Calendar,
                                item.ItemUoM
                            } into g
                            select new
                            {
                                // Each group reports the summed required quantity, all its demand
                                // objects, the due date of its first member and the highest
                                // priority among its members. Groups are sorted by due-date year,
                                // month, week and then priority; the day value is not a sort key.
                                // For example, quantities 40 and 60 become QTYPlanned 100 on one
                                // detail.
                                g.Key.Ordered,
                                g.Key.PriorityGrouped,
                                g.Key.Receipt,
                                g.Key.DueDateYear,
                                g.Key.DueDateMonth,
                                g.Key.DueDateWeek,
                                g.Key.DueDateDay,
                                AdditionalAttributeValue = g.Key.AdditionalAttributeValue,
                                g.Key.Item,
                                g.Key.Site,
                                g.Key.Calendar,
                                g.Key.ItemUoM,
                                QTYRequired = g.Sum(x => x.QTYRequired),
                                ItemsIds = g.Select(x => x).ToList(),
                                DueDate = g.Select(x => x.DueDate).First(),
                                Priority = g.Select(x => x.Priority).Max(),
                            }).OrderBy(x => x.DueDateYear).ThenBy(x => x.DueDateMonth).ThenBy(x => x.DueDateWeek).ThenBy(x => x.Priority)
                         .ToList();
                if (list.Count > 0)
                {
                    // Kept in the shared count field, so progress is reported as step i+1 out of
                    // the number of groups.
                    count = list.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (OnProgressStep != null)
                        {
                            OnProgressStep(i + 1, count);
                        }
                        // LP follows the sorted group order starting at 1, regardless of the
                        // demands' own LP numbers.
                        ProductionPlanDetail pd = new ProductionPlanDetail(this.Session)
                        {
                            Plan = this,
                            Item = list[i].Item,
                            QTYPlanned = list[i].QTYRequired,
                            Receipt = list[i].Receipt,
                            Priority = list[i].Priority,
                            DestSite = list[i].Site,
                            AdditionalAttributeValue = list[i].AdditionalAttributeValue,
                            LP = i + 1,
                            UOM = list[i].ItemUoM
                        };
                        // With due-date grouping on, the detail's due date is the first member's
                        // date for Daily. For Weekly it is moved to the last day of that week, and
                        // for Monthly to the last day of that month. A null due date stays null in
                        // those two cases.
                        if (Globals.BISession.Parameters.ScheduleSettings.EnableDueDateGrouping)
                        {
                            switch (Globals.BISession.Parameters.ScheduleSettings.DueDateGroupingType)
                            {
                                case PlanningDueDateGroupingType.Daily:
                                    pd.DueDate = list[i].DueDate;
                                    break;
                                case PlanningDueDateGroupingType.Weekly:
                                    if (list[i].DueDate != null)
                                    {
                                        pd.DueDate = Services.Manufacture.GetLastDayOfWeek((DateTime)list[i].DueDate);
                                    }
                                    break;
                                case PlanningDueDateGroupingType.Monthly:
                                    if (list[i].DueDate != null)
                                    {
                                        pd.DueDate = Services.Manufacture.GetLastDateOFMonth((DateTime)list[i].DueDate);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            pd.DueDate = list[i].DueDate;
                        }

                        pd.PositionType = PositionType.MainProduct;
                        pd.Calendar = list[i].Calendar;
                        // Every demand in the group is pointed back at the detail it was merged
                        // into.
                        if (list[i].ItemsIds.Count > 0)
                        {
                            for (int k = 0; k < list[i].ItemsIds.Count; k++)
                            {
                                list[i].ItemsIds[k].PlanDetail = pd;
                            }
                        }
                        // Expands the new main product's receipt right away. The components and
                        // operations are therefore added between this main product and the next
                        // one.
                        AddReceiptDetails(pd, calculateLevels);
                    }
                }
            }
            else
            {
                // Without grouping, each demand becomes its own main-product detail. It keeps its
                // own due date and gets LP i+1 in the collection's current order, not sorted by
                // the demands' LP.
                count = ProductionPlanDemands.Count;
                for (int i = 0; i < count; i++)
                {
                    if (OnProgressStep != null)
                    {
                        OnProgressStep(i + 1, count);
                    }
                    ProductionPlanDetail pd = new ProductionPlanDetail(this.Session)
                    {
                        Plan = this,
                        Item = ProductionPlanDemands[i].Item,
                        QTYPlanned = ProductionPlanDemands[i].QTYRequired,
                        Receipt = ProductionPlanDemands[i].Receipt,
                        Priority = ProductionPlanDemands[i].Priority,
                        DestSite = ProductionPlanDemands[i].Site,
                        Calendar = ProductionPlanDemands[i].Calendar,
                        UOM = ProductionPlanDemands[i].ItemUoM,
                        LP = i + 1,
                        DueDate = ProductionPlanDemands[i].DueDate,
                        PositionType = PositionType.MainProduct
                    };
                    ProductionPlanDemands[i].PlanDetail = pd;
                    AddReceiptDetails(pd, calculateLevels);
                }
            }
            this.IsStructureBuilding = false;
        }

        /// <summary>
        /// Expansion for a freshly created detail. It keeps the detail's position type, because
        /// linechange is false.
        /// </summary>
        void AddReceiptDetails(ProductionPlanDetail parentdetail, bool expandreceipts)
        {
            AddReceiptDetails(parentdetail, expandreceipts, false);
        }

        /// <summary>
        /// Adds one child detail for each BOM line whose item has receipts, and one child detail
        /// for each receipt operation. It then creates precedence relations between those
        /// operations and links child semi-products to the parent's operations. When expandreceipts
        /// is true it recurses into component receipts. Any failure is rethrown as a plain
        /// Exception that carries the original message.
        /// </summary>
        void AddReceiptDetails(ProductionPlanDetail parentdetail, bool expandreceipts, bool linechange)
        {
            try
            {
                if (parentdetail.Receipt != null)
                {
                    // linechange is set by ExpandDetailLevels. It turns an existing Receipt detail
                    // into a SemiProduct that is made in full rather than taken from stock.
                    if (linechange)
                    {
                        parentdetail.PositionType = PositionType.SemiProduct;
                        parentdetail.QTYFromSite = 0;
                        parentdetail.QTYToMake = parentdetail.QTYPlanned;
                    }

                    if (parentdetail.Receipt.ProductionReceiptBOMs != null && parentdetail.Receipt.ProductionReceiptBOMs.Count > 0)
                    {
                        foreach (ProductionReceiptBOM item in (from m in parentdetail.Receipt.ProductionReceiptBOMs select m))
                        {
                            // BOM lines whose item has no receipts are skipped here.
                            // PrepareOrdersStructure later adds those lines to the order straight
                            // from the receipt BOM, because no detail matches them.
                            if (item.Item.Receipts.Count == 0)
                            {
                                continue;
                            }
                            ProductionPlanDetail bom = new ProductionPlanDetail(this.Session)
                            {
                                Plan = this
                            };
                            bom.Item = item.Item;
                            // ElementID is one more than the current number of details. The value
                            // depends on how many details exist at this moment, including those
                            // added by earlier recursion.
                            bom.ElementID = this.ProductionPlanDetails.Count + 1;
                            // The component quantity is the parent's planned quantity times the
                            // BOM line quantity. For example, parent 10 × ItemQTY 2.5 gives 25. A
                            // null parent quantity gives null.
                            bom.QTYPlanned = (parentdetail.QTYPlanned == null) ? null : (parentdetail.QTYPlanned * item.ItemQTY);
                            // MasterProduct always points at the top main-product detail. Direct
                            // children of a main product use the parent itself, and deeper levels
                            // inherit the parent's MasterProduct.
                            if (parentdetail.PositionType == PositionType.MainProduct)
                            {
                                bom.MasterProduct = parentdetail;
                            }
                            else
                            {
                                bom.MasterProduct = parentdetail.MasterProduct;
                            }
                            // Scrap is added only with the Forte flag and scrap calculation both
                            // on. For example, 10 units with 5% scrap gives 10.5, which becomes 11
                            // for integer-precision items. Otherwise the value is rounded to the
                            // number of decimals given by the item's QTYPrecision.
                            if (Globals.BISession.Forte && Globals.BISession.Parameters.ScheduleSettings.EnableMaterialScrapCalculation)
                            {
                                if (item.ScrapPercentage > 0)
                                {
                                    if (item.Item.QTYPrecision == QuantityPrecision.PrecisionInt)
                                        bom.QTYPlanned = Math.Ceiling((decimal)(bom.QTYPlanned + (bom.QTYPlanned * (decimal)item.ScrapPercentage) / 100));
                                    else
                                        bom.QTYPlanned = Math.Round((decimal)(bom.QTYPlanned + (bom.QTYPlanned * (decimal)item.ScrapPercentage) / 100), (int)item.Item.QTYPrecision);
                                }
                            }
                            bom.QTYBase = item.ItemQTY;
                            bom.Parent = parentdetail;
                            bom.UOM = item.ItemUoM;
                            bom.SourceSite = item.SourceSite;
                            // The destination is the component's default receipt site when one
                            // exists, and its source site otherwise.
                            bom.DestSite = (item.DefaultReceipt != null) ? item.DefaultReceipt.DestSite : item.SourceSite;
                            // One level deeper than the parent. The recursion below stops once
                            // this level reaches 6.
                            bom.BOMLevel = parentdetail.BOMLevel + 1;
                            bom.Priority = parentdetail.Priority;
                            bom.Calendar = parentdetail.Calendar;
                            bom.ReceiptBOM = item;
                            bom.ReceiptOperation = item.OperationLine;
                            if (item.Item != null)
                            {
                                // A component that has receipts starts as a Receipt position taken
                                // fully from stock: QTYFromSite equals planned and QTYToMake is 0.
                                // Only when expansion is requested does it get the BOM line's
                                // default receipt.
                                if (item.Item.Receipts.Count > 0)
                                {
                                    bom.PositionType = PositionType.Receipt;
                                    bom.QTYFromSite = bom.QTYPlanned;
                                    bom.QTYToMake = 0;
                                    if (bom.Receipt == null && expandreceipts)
                                    {
                                        if (item.DefaultReceipt != null)
                                        {
                                            bom.Receipt = item.DefaultReceipt;
                                        }
                                    }
                                }
                                else
                                {
                                    bom.PositionType = PositionType.Material;
                                    bom.QTYFromSite = bom.QTYPlanned;
                                }
                            }
                            ProductionPlanDetails.Add(bom);
                            // Expands a component further only if it got a receipt, expansion is
                            // on and its level is below 6. It becomes a SemiProduct before the
                            // recursive call. Afterwards its whole planned quantity moves from
                            // stock to be made: QTYFromSite becomes 0 and QTYToMake becomes
                            // QTYPlanned.
                            if (bom.PositionType == PositionType.Receipt & expandreceipts && bom.Receipt != null && bom.BOMLevel < 6)
                            {
                                bom.PositionType = PositionType.SemiProduct;
                                AddReceiptDetails(bom, expandreceipts);
                                bom.QTYFromSite = 0;
                                bom.QTYToMake = bom.QTYPlanned;
                            }
                        }
                    }

                    // One Operation detail per receipt operation, one level below the parent. Each
                    // copies machine, sequence, setup and output settings, and each inherits the
                    // parent's priority and calendar.
                    if (parentdetail.Receipt != null && parentdetail.Receipt.ProductionReceiptOperations.Count > 0)
                    {
                        foreach (ProductionReceiptOperation item in (from o in parentdetail.Receipt.ProductionReceiptOperations select o))
                        {
                            ProductionPlanDetail oper = new ProductionPlanDetail(this.Session)
                            {
                                Plan = this
                            };
                            oper.ElementID = this.ProductionPlanDetails.Count + 1;
                            // With FixedTime set on the receipt operation, the planned time is one
                            // unit time. Otherwise it is the parent quantity times the unit time;
                            // for example, 20 units × 3 gives 60. FixedTime on the detail itself
                            // is copied from the parent detail, not from the operation.
                            oper.PlanedTime = ((item.FixedTime) ? 1 : parentdetail.QTYPlanned) * item.UnitTime;
                            oper.QTYBase = item.UnitTime;
                            oper.Parent = parentdetail;
                            oper.Calendar = parentdetail.Calendar;
                            oper.UOM = item.UnitTimeUoM;
                            oper.MachineCenter = item.MachineCenter;
                            oper.Machine = item.Machine;
                            oper.SetupTime = item.SetupTime;
                            oper.MaxEntities = item.MaxEntities;
                            oper.Operation = item.Operation;
                            oper.Sequence = item.OperationSequence;
                            oper.Priority = parentdetail.Priority;
                            oper.OutputQTY = item.OutputQTY;
                            oper.ReceiptOperation = item;
                            oper.PositionType = PositionType.Operation;
                            oper.BOMLevel = parentdetail.BOMLevel + 1;
                            oper.FixedTime = parentdetail.FixedTime;
                            ProductionPlanDetails.Add(oper);
                        }
                    }

                    if (parentdetail.Receipt != null && parentdetail.Receipt.ProductionReceiptOperations.Count > 0)
                    {
                        // Selects the operation details just created under this parent. Relations
                        // are built only among these siblings.
                        IEnumerable<ProductionPlanDetail> planoperations = from oper in ProductionPlanDetails where oper.Parent == parentdetail & oper.PositionType == PositionType.Operation select oper;

                        foreach (ProductionPlanDetail planoperation in planoperations)
                        {
                            foreach (ProductionReceiptRelation receiptrelation in planoperation.ReceiptOperation.ProductionReceiptRelationsOperations)
                            {
                                // For each receipt relation of an operation, finds the sibling
                                // detail created from the relation's predecessor operation. An
                                // operation is never linked to itself.
                                IEnumerable<ProductionPlanDetail> opers = from predecesor in planoperations where predecesor.ReceiptOperation == receiptrelation.Predecesor && predecesor != planoperation select predecesor;

                                foreach (ProductionPlanDetail operitem in opers)
                                {
                                    // The relation is created in the plan's session and not kept
                                    // in a variable. It is saved with the session and found later
                                    // through the detail's relation collection, as
                                    // PrepareOrderLinks does.
                                    ProductionPlanRelations ppr = new ProductionPlanRelations(this.Session)
                                    {
                                        OperationLine = planoperation,
                                        Predecesor = operitem,
                                        Delay = receiptrelation.Delay,
                                        Direction = receiptrelation.RelationType
                                    };
                                }
                            }
                        }

                        // Called after this parent's own operations exist, because AddReceiptLinks
                        // looks them up among the parent's child operations.
                        AddReceiptLinks(parentdetail);
                    }
                }
                // Marks the structure as calculated, which GenerateOrders requires. It is set even
                // when the parent had no receipt.
                IsStructureCalculated = true;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Problem z rozpisaniem technologii. Szczegóły:{0}{1}", Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Creates relations so that a semi-product finishes before the parent work that needs it.
        /// A semi-product without a receipt operation gets relations from each of its ending
        /// operations to each starting operation of the parent's receipt. One bound to a receipt
        /// operation gets relations from each ending operation to the parent detail made from that
        /// operation. Delay and direction come from the semi-product receipt's parent-delay
        /// settings.
        /// </summary>
        void AddReceiptLinks(ProductionPlanDetail parentdetail)
        {
            foreach (ProductionPlanDetail detailbom in parentdetail.ChildSemiProducts)
            {
                if (detailbom.ReceiptOperation == null)
                {
                    foreach (ProductionReceiptOperation endoperation in detailbom.Receipt.EndingSequenceOperations)
                    {
                        // Uses First, so an ending operation of the child receipt with no matching
                        // child operation detail throws rather than reaching the null check.
                        ProductionPlanDetail bomendoperation = (from op in detailbom.ChildOperations where op.ReceiptOperation == endoperation select op).First();
                        if (bomendoperation != null)
                        {
                            foreach (ProductionReceiptOperation startoperation in parentdetail.Receipt.StartingSequenceOperations)
                            {
                                ProductionPlanDetail mainstartoperation = (from op in parentdetail.ChildOperations where op.ReceiptOperation == startoperation select op).First();
                                if (mainstartoperation != null)
                                {
                                    ProductionPlanRelations ppr = new ProductionPlanRelations(this.Session)
                                    {
                                        OperationLine = mainstartoperation,
                                        Predecesor = bomendoperation,
                                        Delay = endoperation.Receipt.ParentReceiptDelay,
                                        Direction = endoperation.Receipt.ParentReceiptDelayType
                                    };
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (ProductionReceiptOperation endoperation in detailbom.Receipt.EndingSequenceOperations)
                    {
                        ProductionPlanDetail bomendoperation = (from op in detailbom.ChildOperations where op.ReceiptOperation == endoperation select op).First();
                        if (bomendoperation != null)
                        {
                            // Finds the parent's operation detail that was created from the
                            // receipt operation the component is consumed at.
                            ProductionPlanDetail mainoperation = (from op in parentdetail.ChildOperations where op.ReceiptOperation == detailbom.ReceiptOperation select op).First();
                            if (mainoperation != null)
                            {
                                ProductionPlanRelations ppr = new ProductionPlanRelations(this.Session)
                                {
                                    OperationLine = mainoperation,
                                    Predecesor = bomendoperation,
                                    Delay = endoperation.Receipt.ParentReceiptDelay,
                                    Direction = endoperation.Receipt.ParentReceiptDelayType
                                };
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expands, one more level, every Receipt detail that already has a receipt, without
        /// recursing. Each is converted to a SemiProduct by the linechange path. Links are then
        /// rebuilt for its parent detail, since the parent's semi-product children have changed.
        /// </summary>
        public void ExpandDetailLevels()
        {
            List<ProductionPlanDetail> objlist = (from detail in this.ProductionPlanDetails where detail.PositionType == PositionType.Receipt & detail.Receipt != null select detail).ToList();

            foreach (ProductionPlanDetail detail in objlist)
            {
                AddReceiptDetails(detail, false, true);
                AddReceiptLinks(detail.Parent);
            }
        }

        /// <summary>
        /// Returns false if any demand lacks a receipt, has a quantity of zero or less, or has a
        /// quantity above 999999999999. For example, demands with quantities 5 and 0 give false.
        /// </summary>
        public bool CheckDemand()
        {
            List<ProductionPlanDemand> objlist = (from detail in this.ProductionPlanDemands where detail.Receipt == null | detail.QTYRequired <= 0 | detail.QTYRequired > 999999999999 select detail).ToList();
            if (objlist.Count > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Numbers the plan once. The number comes from a counter keyed by table name, plan type
        /// code, prefix and suffix, and is formatted between the prefix and the suffix. Any error,
        /// including a missing plan type, is rethrown as a plain Exception with a wrapped message.
        /// </summary>
        public void GenerateNumber()
        {
            try
            {
                // A plan that already has a number keeps it, so repeated saves do not draw new
                // numbers.
                if (Number > 0) return;
                if (PlanType != null)
                {
                    if (PlanType.SufixYear)
                    {
                        // With SufixYear, the suffix is the plan type suffix, or "/" when that is
                        // empty, followed by the current year. A change of year therefore starts a
                        // separate counter key.
                        Sufix = ((string.IsNullOrEmpty(PlanType.Sufix)) ? "/" : PlanType.Sufix) + DateTime.Today.Year.ToString();
                    }
                    else
                    {
                        Sufix = PlanType.Sufix;
                    }
                    Prefix = PlanType.Prefix;
                    Number = IDGeneratorClass.GenerateID(ClassInfo.IdClass.TableName + PlanType.Code + Prefix + Sufix);
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Prefix);
                    // The format pads the number to seven digits. For example, Number 42 with
                    // prefix PP and suffix /X gives PP0000042/X.
                    sb.Append(Number.ToString("000000#"));
                    sb.Append(Sufix);
                    DocNumber = sb.ToString();
                }
                else
                {
                    throw new Exception(string.Format("Brak typu dokumentu!{0}Nie zostanie nadany numer!", Environment.NewLine));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Problem z generowaniem numeru planu. Szczegóły:{0}{1}", Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Fills one order from a plan detail: its operations, costs, waste lines, BOM lines and,
        /// for each semi-product child, a sub-order built by recursion. Every new order is appended
        /// to productionOrders, and every new operation to the shared ordersoperations list. The
        /// receipt's QTYToMake is set to this detail's quantity along the way.
        /// </summary>
        internal void PrepareOrdersStructure(ProductionPlanDetail product, ProductionOrder mainorder, List<ProductionOrder> productionOrders)
        {
            IEnumerable<ProductionPlanDetail> planoperations = from detail in ProductionPlanDetails.Cast<ProductionPlanDetail>() where detail.Parent == product & detail.PositionType == PositionType.Operation select detail;

            foreach (ProductionPlanDetail item in planoperations)
            {
                // Copies scheduling data from the operation detail. PlanedTime, SetupTime and
                // Sequence are read with Value, so they must be set. An operation without its own
                // calendar takes the plan type's default calendar.
                ProductionOrderOperation orderoperation = new ProductionOrderOperation(product.Session)
                {
                    Operation = item.Operation,
                    PlanDetail = item,
                    PlanedTime = item.PlanedTime.Value,
                    SetupTime = item.SetupTime.Value,
                    Calendar = (item.Calendar != null) ? item.Calendar : PlanType.DefaultCalendar,
                    OperationSequence = item.Sequence.Value,
                    UoM = item.UOM,
                    MachineCenter = item.MachineCenter,
                    Machine = item.Machine,
                    MaxEntities = item.MaxEntities,
                    ReceiptOperation = item.ReceiptOperation,
                    UnitPrice = item.ReceiptOperation.UnitPrice,
                    UnitQTY = item.ReceiptOperation.UnitQTY,
                    OutputQTY = item.OutputQTY,
                    FixedTime = item.FixedTime,
                    StartDatetime = item.PlannedStartDate,
                    EndDatetime = item.PlannedEndDate,
                    Duration = item.Duration,
                    ASAP = item.ASAP,
                    EarliestStartDate = item.EarliestStartDate
                };
                mainorder.ProductionOrderOperations.Add(orderoperation);
                ordersoperations.Add(orderoperation);
                // Allocations are updated only when the scheduling licence is registered.
                if (Licence.IsScheduleRegistered)
                {
                    Planning.UpdateAllocationForPlan(Session, orderoperation);
                }
            }

            // QTYToMake is used when set; otherwise the planned quantity is written to the
            // receipt. A main product built by AggregateDemand has no QTYToMake, so it uses
            // QTYPlanned.
            if (product.QTYToMake != null)
            {
                product.Receipt.QTYToMake = (decimal)product.QTYToMake;
            }
            else
            {
                product.Receipt.QTYToMake = (decimal)product.QTYPlanned;
            }

            // Each receipt cost becomes an order cost. Fixed-price costs also get their real
            // quantity filled in right away.
            foreach (ProductionReceiptCost item in product.Receipt.ProductionReceiptCosts)
            {
                ProductionOrderCost cost = new ProductionOrderCost(product.Session)
                {
                    Cost = item.Cost,
                    LP = item.LP,
                    FixedPrice = item.FixedPrice,
                    UnitPrice = item.Price,
                    QTYPlanned = item.CalculationQTY,
                    UoM = item.UoM
                };
                if (item.FixedPrice)
                {
                    cost.QTYReal = item.CalculationQTY;
                }
                mainorder.ProductionOrderCosts.Add(cost);
            }

            foreach (ProductionReceiptTrash item in product.Receipt.ProductionReceiptTrashes)
            {
                ProductionOrderTrash trash = new ProductionOrderTrash(product.Session)
                {
                    Item = item.Item,
                    LP = item.LP,
                    UnitPrice = item.ItemPrice,
                    UnitQTY = item.ItemQTY,
                    ItemUoM = item.ItemUoM,
                    QTYPlanned = item.CalculationQTY,
                    DestSite = item.DestSite
                };
                mainorder.ProductionOrderTrashes.Add(trash);
            }

            // Non-operation child details of this product: its components and semi-products.
            IEnumerable<ProductionPlanDetail> bomdetailstocalculate = from detail in ProductionPlanDetails.Cast<ProductionPlanDetail>() where detail.Parent == product & detail.PositionType != PositionType.Operation select detail;

            // Receipt BOM lines that no child detail came from. AddReceiptDetails skipped these,
            // so they are added here straight from the receipt.
            var materials = from boms in product.Receipt.ProductionReceiptBOMs where bomdetailstocalculate.Any(p => p.ReceiptBOM == boms) == false select boms;

            foreach (ProductionReceiptBOM receiptbom in materials)
            {
                ProductionOrderBOM bomitem = new ProductionOrderBOM(product.Session);
                bomitem.Item = receiptbom.Item;
                bomitem.ItemUoM = receiptbom.ItemUoM;
                bomitem.SourceSite = receiptbom.SourceSite;
                // Uses the scrap-adjusted calculation quantity when scrap calculation is on. This
                // check does not require the Forte flag, unlike the one in AddReceiptDetails.
                if (Globals.BISession.Parameters.ScheduleSettings.EnableMaterialScrapCalculation)
                {
                    bomitem.QTYPlanned = receiptbom.CalculationScrapQTY;
                }
                else
                {
                    bomitem.QTYPlanned = receiptbom.CalculationQTY;
                }
                bomitem.UnitPrice = receiptbom.ItemPrice;
                bomitem.LP = receiptbom.LP;
                bomitem.UnitQTY = receiptbom.ItemQTY;

                // Binds the BOM line to an order operation with the same operation ID. The list
                // holds operations from every order built so far in this run, and when several
                // match, the last one in the list is kept.
                if (receiptbom.OperationLine != null)
                {
                    foreach (ProductionOrderOperation orderoperation in (from c in ordersoperations where c.Operation.ID == receiptbom.OperationLine.Operation.ID select c).ToList())
                    {
                        bomitem.OrderOperation = orderoperation;
                    }
                }

                mainorder.ProductionOrderBOMs.Add(bomitem);
            }

            // Detail-based BOM lines take the detail's planned quantity, so scrap added during
            // expansion is kept.
            foreach (ProductionPlanDetail item in bomdetailstocalculate)
            {
                ProductionOrderBOM bomitem = new ProductionOrderBOM(product.Session);
                bomitem.Item = item.Item;
                bomitem.ItemUoM = item.UOM;
                bomitem.SourceSite = item.SourceSite;
                bomitem.QTYPlanned = (decimal)item.QTYPlanned;
                bomitem.UnitPrice = item.ReceiptBOM.ItemPrice;
                bomitem.LP = item.ReceiptBOM.LP;
                bomitem.UnitQTY = item.ReceiptBOM.ItemQTY;
                // The consuming operation is looked up through the first receipt BOM line with the
                // same item HMID, searched only among this order's operations.
                var productionReceiptBoms = product.Receipt.ProductionReceiptBOMs.FirstOrDefault(c => c.Item.HMID == bomitem.Item.HMID);

                if (productionReceiptBoms != null)
                {
                    if (productionReceiptBoms.OperationLine != null)
                    {
                        bomitem.OrderOperation = (from c in mainorder.ProductionOrderOperations where c.ReceiptOperation.ID == productionReceiptBoms.OperationLine.ID select c).FirstOrDefault();
                    }
                }
                mainorder.ProductionOrderBOMs.Add(bomitem);

                // A semi-product becomes a sub-order linked both ways: the BOM line's ChildOrder
                // and the sub-order's ParentOrderLine. It is added to productionOrders before its
                // own children are built, and only then does the recursion run.
                if (item.PositionType == PositionType.SemiProduct)
                {
                    bomitem.Receipt = item.Receipt;
                    ProductionOrder pordersublevel = new ProductionOrder(product.Session);
                    pordersublevel.Receipt = item.Receipt;
                    bomitem.ChildOrder = pordersublevel;
                    // Semi-product orders use the plan type's semi-product order type only with
                    // the Forte flag and that type set. Otherwise they use the ordinary order
                    // type.
                    if (Globals.BISession.Forte && PlanType.OrderTypeForSemiproducts != null)
                    {
                        pordersublevel.OrderType = PlanType.OrderTypeForSemiproducts;
                    }
                    else
                    {
                        pordersublevel.OrderType = PlanType.OrderType;
                    }
                    pordersublevel.PlanDetail = item;
                    pordersublevel.Priority = item.Priority;
                    pordersublevel.DestSite = item.DestSite;
                    pordersublevel.QTYAll = (decimal)item.QTYPlanned;
                    pordersublevel.LotSize = item.Receipt.LotSize;
                    // The sub-order quantity is the semi-product's QTYToMake, which expansion set
                    // equal to its planned quantity.
                    pordersublevel.QTYPlanned = (decimal)item.QTYToMake;
                    pordersublevel.Plan = this;
                    pordersublevel.Item = item.Item;
                    pordersublevel.PriceCalculateType = item.Receipt.PriceCalculateType;
                    pordersublevel.MaterialFlushMethod = item.Receipt.MaterialFlushMethod;
                    pordersublevel.ParentOrderLine = bomitem;
                    pordersublevel.ItemUoM = item.UOM;
                    pordersublevel.DateStart = item.PlannedStartDate;
                    pordersublevel.DateStop = item.PlannedEndDate;
                    pordersublevel.Priority = product.Priority;
                    pordersublevel.EnableLotNumbers = item.Item.EnableLotNumbers;
                    pordersublevel.EnableSerialNumbers = item.Item.EnableSerialNumbers;
                    pordersublevel.SequencePattern = item.Item.SequencePattern;
                    pordersublevel.Traceability = item.Item.Traceability;
                    pordersublevel.ReservationOfOrderDeliveryNumber = item.Item.ReservationOfOrderDeliveryNumber;
                    productionOrders.Add(pordersublevel);
                    PrepareOrdersStructure(item, pordersublevel, productionOrders);
                }
            }
            // Sorts the order's BOM collection by LP, so lines added in two passes appear in
            // receipt order.
            SortingCollection sc = new SortingCollection();
            sc.Add(new SortProperty("LP", DevExpress.Xpo.DB.SortingDirection.Ascending));
            mainorder.ProductionOrderBOMs.Sorting = sc;
        }

        /// <summary>
        /// Copies every plan relation whose successor is an order operation's detail into an order
        /// relation between the matching order operations. First requires each predecessor detail
        /// to have produced an order operation in this run, and throws otherwise.
        /// </summary>
        private void PrepareOrderLinks(UnitOfWork uow)
        {
            foreach (ProductionOrderOperation orderoperation in ordersoperations)
            {
                IEnumerable<ProductionPlanRelations> objs = from pr in orderoperation.PlanDetail.ProductionPlanDetailRelationsCollection where pr.OperationLine == orderoperation.PlanDetail select pr;
                foreach (ProductionPlanRelations planrelation in objs)
                {
                    ProductionOrderRelations orderrelation = new ProductionOrderRelations(Session);
                    orderrelation.OperationLine = orderoperation;
                    orderrelation.Predecesor = (from op in ordersoperations where op.PlanDetail == planrelation.Predecesor select op).First();
                    orderrelation.Delay = planrelation.Delay;
                    orderrelation.Direction = planrelation.Direction;
                }
            }
        }

        /// <summary>
        /// Fails when any operation detail has no planned start or starts today or earlier, and
        /// sets ValidationMessage in that case.
        /// </summary>
        bool ValidateOperationDates()
        {
            ValidationMessage = "";
            List<ProductionPlanDetail> objs = (from detail in this.ProductionPlanDetails.Cast<ProductionPlanDetail>() where detail.PositionType == PositionType.Operation && (detail.PlannedStartDate == null || detail.PlannedStartDate <= DateTime.Today) select detail).ToList();
            if (objs.Count > 0)
            {
                ValidationMessage = "Jedna lub więcej operacji ma pustą datę lub datę wcześniejszą niż dzisiejsza";
                return false;
            }
            else return true;
        }

        /// <summary>
        /// When scheduling is enabled, requires a start date after today, a calculated schedule and
        /// valid operation start dates, and throws ValidationError otherwise. It returns true
        /// whenever it does not throw.
        /// </summary>
        public bool ValidateSchedule()
        {
            if (Globals.BISession.Parameters.ScheduleSettings.EnableSchedule)
            {
                if (StartDate <= DateTime.Today)
                {
                    throw new ValidationError("Data rozpoczęcia musi być późniejsza niż bieżąca!");
                }

                if (!IsScheduled)
                {
                    throw new ValidationError("Proszę najpierw przeliczyć harmonogram!");
                }
                if (!ValidateOperationDates())
                {
                    throw new ValidationError(ValidationMessage);
                }
            }
            return true;
        }

        /// <summary>
        /// Runs ValidateSchedule first, so its exceptions come through unchanged. It then loads the
        /// allocations that conflict with this plan up to ValidTo. Returns false, and sets the
        /// flag, when any exist.
        /// </summary>
        public bool ValidateScheduleConflicts()
        {
            ScheduleHasConflicts = false;
            this.ValidateSchedule();
            ScheduleConflicts = Planning.GetConflictingAllocations(this.Session, this.ID, this.ValidTo);
            if (ScheduleConflicts.Count > 0)
            {
                ScheduleHasConflicts = true;
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Turns the plan into production orders in the session. It validates the header, the
        /// structure and the schedule, and checks that every receipt is approved. It builds one
        /// order tree per main product in LP order, adds operation links when licensed and checks
        /// lot divisibility. Only then does it mark the plan approved and commit.
        /// </summary>
        public void GenerateOrders()
        {
            if (!Validate())
            {
                throw new ValidationError(ValidationMessage);
            }

            // IsStructureCalculated is set by AddReceiptDetails, so AggregateDemand must have run
            // on this plan.
            if (!IsStructureCalculated)
            {
                throw new ValidationError("Proszę najpierw przeliczyć strukturę!");
            }

            // Same three schedule checks as ValidateSchedule, done inline.
            if (Globals.BISession.Parameters.ScheduleSettings.EnableSchedule)
            {
                if (StartDate <= DateTime.Today)
                {
                    throw new ValidationError("Data rozpoczęcia musi być późniejsza niż bieżąca!");
                }
                if (!IsScheduled)
                {
                    throw new ValidationError("Proszę najpierw przeliczyć harmonogram!");
                }
                if (!ValidateOperationDates())
                {
                    throw new ValidationError(ValidationMessage);
                }
            }

            // Every detail's receipt, including semi-product receipts, must be approved before any
            // order is created.
            foreach (ProductionPlanDetail item in this.ProductionPlanDetails)
            {
                if (item.Receipt != null && item.Receipt.Status != ReceiptStatus.Aproved)
                    throw new ValidationError("Karta technologiczna jednego z półproduktów o kodzie \"" + item.Receipt.ReceiptCode + "\" posiada niewłaściwy status!");
            }

            // A fresh list per run, so operations from an earlier failed run are not linked again.
            ordersoperations = new List<ProductionOrderOperation>();
            var masterproductsdetails = from detail in this.ProductionPlanDetails where detail.PositionType == PositionType.MainProduct select detail;
            masterproductsdetails = masterproductsdetails.OrderBy(x => x.LP);
            List<ProductionOrder> productionOrders = new List<ProductionOrder>();
            count = masterproductsdetails.Count<ProductionPlanDetail>();
            int nr = 0;
            foreach (var mp in masterproductsdetails)
            {
                // A product that reserves delivery numbers per order and uses lot numbers needs a
                // lot size above zero on its receipt.
                if (mp.Receipt.Item.ReservationOfOrderDeliveryNumber && mp.Receipt.Item.EnableLotNumbers && (mp.Receipt.LotSize <= 0))
                {
                    throw new ValidationError("Karta technologii:" + mp.Receipt.ReceiptCode + Environment.NewLine + "korzysta z rezerwacja numerów dostaw pod zlecenie na której wielkość partii powinna zostać uzupełniona.");
                }

                // The receipt must produce the same item, by HMID, as the main-product detail.
                if (mp.Receipt.Item.HMID != mp.Item.HMID)
                {
                    throw new ValidationError("Wybrana technologia:" + mp.Receipt.ReceiptCode + Environment.NewLine + "wskazuje na inny produkt niż w rozpisanej strukturze.");
                }

                // The step counter advances only while a handler is attached; the total is the
                // number of main products.
                if (OnProgressStep != null)
                {
                    nr++;
                    OnProgressStep(nr, count);
                }
                ProductionOrder pordermain = new ProductionOrder(this.Session);
                // Loads the plan type's order type into this session by ID.
                pordermain.OrderType = (ProductionOrderType)Session.GetObjectByKey(typeof(ProductionOrderType), PlanType.OrderType.ID);
                pordermain.Plan = this;
                pordermain.Receipt = mp.Receipt;
                pordermain.QTYAll = (decimal)mp.QTYPlanned;
                pordermain.LotSize = mp.Receipt.LotSize;
                pordermain.QTYPlanned = (decimal)mp.QTYPlanned;
                pordermain.Item = mp.Item;
                pordermain.DestSite = mp.DestSite;
                pordermain.DueDate = mp.DueDate;
                pordermain.DateStart = mp.PlannedStartDate;
                pordermain.DateStop = mp.PlannedEndDate;
                pordermain.PriceCalculateType = mp.Receipt.PriceCalculateType;
                pordermain.MaterialFlushMethod = mp.Receipt.MaterialFlushMethod;
                pordermain.ItemUoM = mp.UOM;
                pordermain.PlanDetail = mp;
                pordermain.Priority = mp.Priority;
                pordermain.EnableLotNumbers = mp.Receipt.Item.EnableLotNumbers;
                pordermain.EnableSerialNumbers = mp.Receipt.Item.EnableSerialNumbers;
                pordermain.SequencePattern = mp.Receipt.Item.SequencePattern;
                pordermain.Traceability = mp.Receipt.Item.Traceability;
                pordermain.ReservationOfOrderDeliveryNumber = mp.Receipt.Item.ReservationOfOrderDeliveryNumber;
                // Copies the grouping attribute into the order field chosen by
                // CustomAttributeKind. An unlisted kind copies nothing.
                if (Globals.BISession.Parameters.ScheduleSettings.EnableCustomAttrbiuteGrouping)
                {
                    switch (Globals.BISession.Parameters.ScheduleSettings.CustomAttributeKind)
                    {
                        case SchedulegroupingCustomAttribute.FirstString:
                            pordermain.AdditionalString1 = mp.AdditionalAttributeValue;
                            break;
                        case SchedulegroupingCustomAttribute.SecondString:
                            pordermain.AdditionalString2 = mp.AdditionalAttributeValue;
                            break;
                        case SchedulegroupingCustomAttribute.FirstList:
                            pordermain.AdditionalCmbValue1 = mp.AdditionalAttributeValue;
                            break;
                        case SchedulegroupingCustomAttribute.SecondList:
                            pordermain.AdditionalCmbValue2 = mp.AdditionalAttributeValue;
                            break;
                        default:
                            break;
                    }
                }
                // The main order is built first and appended after its sub-orders, so in
                // productionOrders each main order follows its own semi-product orders.
                PrepareOrdersStructure(mp, pordermain, productionOrders);
                productionOrders.Add(pordermain);
            }

            if (Licence.IsScheduleRegistered)
            {
                // Casts the session to UnitOfWork. The commit below needs the same cast.
                PrepareOrderLinks((UnitOfWork)Session);
            }

            var errorMessage = string.Empty;
            foreach (ProductionOrder porder in productionOrders)
            {
                decimal divider = 1;
                // Lot size 0 or less means a divisor of 1, so that order always passes. For
                // example, 250 planned with lot size 100 leaves 50, and the order is reported when
                // the system parameter requires divisible lots and the item uses lot numbers.
                if (porder.Receipt.LotSize > 0)
                    divider = porder.Receipt.LotSize;

                if (porder.Item.EnableLotNumbers && (bool)Globals.GetSystemParameters(Module.Defs.ParametersNoOrderCreationIfLotSizeIsIndivisible) && porder.QTYPlanned % divider != 0)
                {
                    errorMessage += "Ilość zlecona musi być podzielna przez wielkość partii dla WG: " + porder.Item.ItemCode + Environment.NewLine;
                }
            }

            // On any divisibility error, every pending object is removed from the session's save
            // list before throwing, so the orders built in this run are not committed by a later
            // save.
            if (!String.IsNullOrEmpty(errorMessage))
            {
                var objectsToRemove = Session.GetObjectsToSave();
                var listForRemove = new List<IXPObject>();
                foreach (var obj in objectsToRemove)
                {
                    listForRemove.Add((IXPObject)obj);
                }
                foreach (var item in listForRemove)
                {
                    Session.RemoveFromSaveList(item);
                }
                throw new ValidationError(errorMessage);
            }

            // The status is set before the commit so it is saved together with the orders.
            this.Status = PlanningStatus.Aproved;
            ((UnitOfWork)Session).CommitChanges();
            // Runs the script hook only after a successful commit, in productionOrders order.
            foreach (ProductionOrder porder in productionOrders)
            {
                Script?.OrderCreated(porder);
            }
        }

        /// <summary>
        /// Raised from OnChanged with the new and old plan type when PlanType changes to a non-null
        /// value outside loading.
        /// </summary>
        public delegate void OnPlanTypeChangedEventHandler(object newvalue, object oldvalue);

        public event OnPlanTypeChangedEventHandler OnPlanTypeChanged;

        /// <summary>
        /// Checks the header before saving or generating orders. Custom handlers run first,
        /// followed by the plan type, at least one demand and EndDate not before StartDate by
        /// calendar date. With scheduling enabled, ValidTo must not be after StartDate. A failed
        /// check returns false and leaves its text in ValidationMessage, though a custom cancel
        /// leaves the message empty.
        /// </summary>
        public bool Validate()
        {
            ValidationMessage = "";
            if (ProductionPlan.OnCustomDocValidate != null)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
                OnCustomDocValidate(this, e);
                if (e.Cancel)
                {
                    return false;
                }
            }

            if (PlanType == null)
            {
                ValidationMessage = "Brak typu planu!";
                return false;
            }
            if (ProductionPlanDemands.Count == 0)
            {
                ValidationMessage = "Brak pozycji planu!";
                return false;
            }
            if (EndDate.Date < StartDate.Date)
            {
                ValidationMessage = "Data zakończenia nie może być wcześniejsza niż data rozpoczęcia!";
                return false;
            }
            if (Globals.BISession.Parameters.ScheduleSettings.EnableSchedule && ValidTo > StartDate)
            {
                ValidationMessage = "Data ważności nie może być późniejsza niż data rozpoczęcia!";
                return false;
            }
            return true;
        }

        public string GetOrdersID()
        {
            string id = "";
            foreach (ProductionPlanDemand demand in ProductionPlanDemands)
            {
                if (demand.SalesOrderLine != null)
                {
                    id += demand.SalesOrderLine.ToString() + ",";
                }
            }
            if (id.Length > 0)
            {
                id = id.Remove(id.Length - 1);
            }
            if (String.IsNullOrEmpty(id))
            {
                id = "0";
            }
            return id;
        }

        /// <summary>
        /// Every save of a plan that is not deleted must pass Validate, and the plan is numbered if
        /// it has none yet.
        /// </summary>
        protected override void OnSaving()
        {
            if (!base.IsDeleted)
            {
                if (!Validate())
                {
                    throw new ValidationError(ValidationMessage);
                }

                GenerateNumber();
                // The schedule's description is set to the document number only when the plan is
                // new.
                if (Schedule != null && this.Session.IsNewObject(this))
                {
                    Schedule.Description = DocNumber;
                }
            }
            base.OnSaving();
        }

        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);
            // Both handlers ignore changes made while XPO loads the object, so only user or code
            // edits trigger them.
            if (!base.IsLoading && propertyName == "PlanType" && newValue != null)
            {
                if (OnPlanTypeChanged != null)
                {
                    OnPlanTypeChanged(newValue, oldValue);
                }
            }

            // Any change to StartDate resets EndDate to the day after it, overwriting a manually
            // set end date.
            if (!base.IsLoading && propertyName == nameof(StartDate) && newValue != null)
            {
                EndDate = StartDate.AddDays(1);
            }
        }

        /// <summary>
        /// Undoes scheduling: it deletes the machine allocations of every operation detail and
        /// clears dates, calendar, duration and ASAP on all details. It also resets MaxEntities to
        /// 1 and clears the demands' planned due dates and the schedule start. IsScheduled is then
        /// false, so GenerateOrders refuses to run until scheduling runs again.
        /// </summary>
        public void ClearSchedule()
        {
            List<ProductionPlanDetail> objlist = (from detail in this.ProductionPlanDetails.Cast<ProductionPlanDetail>() where detail.PositionType == PositionType.Operation select detail).ToList();
            foreach (ProductionPlanDetail operation in objlist)
            {
                Session.Delete(operation.ProductionMachineAllocations);
            }
            foreach (ProductionPlanDetail item in ProductionPlanDetails)
            {
                item.PlannedStartDate = null;
                item.PlannedEndDate = null;
                item.Calendar = null;
                item.Duration = 0;
                item.EarliestStartDate = null;
                item.ASAP = false;
                item.MaxEntities = 1;
            }
            foreach (ProductionPlanDemand demand in ProductionPlanDemands)
            {
                demand.PlannedDueDate = null;
            }
            this.Schedule.StartDate = null;
            this.IsScheduled = false;
        }

        /// <summary>
        /// Drops the material cache, so the next read of PlanMaterials rebuilds it from the current
        /// details.
        /// </summary>
        public void Reset()
        {
            bomitems = null;
        }

        /// <summary>
        /// Lists the child materials of every main-product and semi-product detail. Before each
        /// line is read, the detail's receipt QTYToMake is set: planned quantity for main products,
        /// QTYToMake for semi-products. Both use Value, so those quantities must be set.
        /// </summary>
        public List<ProductionPlanBOMItem> PlanMaterials
        {
            get
            {
                if (bomitems == null)
                {
                    List<int> itemids = new List<int>();
                    bomitems = new List<ProductionPlanBOMItem>();

                    List<ProductionPlanDetail> masterprodbom = (from items in
                                                                    (from detail in this.ProductionPlanDetails where detail.PositionType == PositionType.MainProduct | detail.PositionType == PositionType.SemiProduct select detail)
                                                                select items).ToList();

                    foreach (ProductionPlanDetail item in masterprodbom)
                    {
                        foreach (ProductionReceiptBOM detail in item.ChildMaterials)
                        {
                            if (item.PositionType == PositionType.MainProduct)
                            {
                                item.Receipt.QTYToMake = item.QTYPlanned.Value;
                            }
                            else   // semiprod
                            {
                                item.Receipt.QTYToMake = item.QTYToMake.Value;
                            }

                            // Only the first line for a given item HMID carries stock, order
                            // requirement and manufactured quantities; later lines for that item
                            // get 0. A sum over the list therefore counts each item's figures
                            // once.
                            if (!itemids.Contains(detail.Item.HMID))
                                bomitems.Add(new ProductionPlanBOMItem()
                                {
                                    BOMLine = detail,
                                    CurrentStockTemp = detail.CurrentStock,
                                    CurrentOrdersRequirementsTemp = detail.CurrentOrdersRequirements,
                                    CurrentManufacturedItemQTYsTemp = detail.CurrentManufacturedItemQTYs,
                                    CalculationQTY = detail.CalculationQTY,
                                    CalculationScrapQTY = detail.CalculationScrapQTY,
                                    SourceSite = detail.SourceSite,
                                    Item = detail.Item
                                });
                            else
                                bomitems.Add(new ProductionPlanBOMItem()
                                {
                                    BOMLine = detail,
                                    CurrentStockTemp = 0,
                                    CurrentOrdersRequirementsTemp = 0,
                                    CurrentManufacturedItemQTYsTemp = 0,
                                    CalculationQTY = detail.CalculationQTY,
                                    CalculationScrapQTY = detail.CalculationScrapQTY,
                                    SourceSite = detail.SourceSite,
                                    Item = detail.Item
                                });
                            itemids.Add(detail.Item.HMID);
                        }
                    }
                }
                return bomitems;
            }
        }

        /// <summary>
        /// Key(true) makes XPO generate the ID.
        /// </summary>
        int fID;
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        /// <summary>
        /// Stored in column TypeID. The plan type supplies numbering, order types, default due
        /// dates, priorities and the calendar.
        /// </summary>
        ProductionPlanType fPlanType;
        [Size(20)]
        [Persistent("TypeID")]
        [Association("ProductionPlanReferencesProductionPlanType")]
        public ProductionPlanType PlanType
        {
            get { return fPlanType; }
            set { SetPropertyValue<ProductionPlanType>("PlanType", ref fPlanType, value); }
        }

        string fPrefix;
        [Size(20)]
        public string Prefix
        {
            get { return fPrefix; }
            set { SetPropertyValue<string>("Prefix", ref fPrefix, value); }
        }

        string fSufix;
        [Size(20)]
        public string Sufix
        {
            get { return fSufix; }
            set { SetPropertyValue<string>("Sufix", ref fSufix, value); }
        }

        /// <summary>
        /// Counter value from IDGeneratorClass. A value above 0 means the plan is already numbered.
        /// </summary>
        int fNumber;
        public int Number
        {
            get { return fNumber; }
            set { SetPropertyValue<int>("Number", ref fNumber, value); }
        }

        /// <summary>
        /// Unique together with PlanType, so two plans of one type cannot share a document number.
        /// </summary>
        string fDocNumber;
        [Indexed("PlanType", Name = "iProductionPlan_DocNumber", Unique = true)]
        [Size(60)]
        public string DocNumber
        {
            get { return fDocNumber; }
            set { SetPropertyValue<string>("DocNumber", ref fDocNumber, value); }
        }

        string fDescription;
        [Size(SizeAttribute.Unlimited)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue<string>("Description", ref fDescription, value); }
        }

        PlanningStatus fStatus;
        public PlanningStatus Status
        {
            get { return fStatus; }
            set { SetPropertyValue<PlanningStatus>("Status", ref fStatus, value); }
        }

        /// <summary>
        /// Setting this raises OnChanged, which also moves EndDate to the following day.
        /// </summary>
        DateTime fStartDate;
        public DateTime StartDate
        {
            get { return fStartDate; }
            set { SetPropertyValue<DateTime>("StartDate", ref fStartDate, value); }
        }

        DateTime fEndDate;
        public DateTime EndDate
        {
            get { return fEndDate; }
            set { SetPropertyValue<DateTime>("EndDate", ref fEndDate, value); }
        }

        DateTime fValidTo;
        public DateTime ValidTo
        {
            get { return fValidTo; }
            set { SetPropertyValue<DateTime>("ValidTo", ref fValidTo, value); }
        }

        bool fGroupingEnabled;
        public bool GroupingEnabled
        {
            get { return fGroupingEnabled; }
            set { SetPropertyValue<bool>("GroupingEnabled", ref fGroupingEnabled, value); }
        }

        DateTime fCreateDate;
        [Indexed(Name = "iProductionPlan_CreateDate")]
        public DateTime CreateDate
        {
            get { return fCreateDate; }
            set { SetPropertyValue<DateTime>("CreateDate", ref fCreateDate, value); }
        }

        DateTime fCancelledDate;
        public DateTime CancelledDate
        {
            get { return fCancelledDate; }
            set { SetPropertyValue<DateTime>("CancelledDate", ref fCancelledDate, value); }
        }

        string fCancelledBy;
        [Size(128)]
        public string CancelledBy
        {
            get { return fCancelledBy; }
            set { SetPropertyValue<string>("CancelledBy", ref fCancelledBy, value); }
        }

        /// <summary>
        /// Not persisted. AggregateDemand raises it while it rebuilds the structure.
        /// </summary>
        bool fIsStructureBuilding;
        [MemberDesignTimeVisibility(false)]
        [NonPersistent]
        public bool IsStructureBuilding
        {
            get { return fIsStructureBuilding; }
            set { SetPropertyValue<bool>("IsStructureBuilding", ref fIsStructureBuilding, value); }
        }

        bool fIsDirty;
        [MemberDesignTimeVisibility(false)]
        public bool IsDirty
        {
            get { return fIsDirty; }
            set { SetPropertyValue<bool>("IsDirty", ref fIsDirty, value); }
        }

        /// <summary>
        /// Set by AddReceiptDetails and checked by GenerateOrders.
        /// </summary>
        bool fIsStructureCalculated;
        [MemberDesignTimeVisibility(false)]
        public bool IsStructureCalculated
        {
            get { return fIsStructureCalculated; }
            set { SetPropertyValue<bool>("IsStructureCalculated", ref fIsStructureCalculated, value); }
        }

        /// <summary>
        /// Cleared by ClearSchedule and required by ValidateSchedule and GenerateOrders when
        /// scheduling is enabled.
        /// </summary>
        bool fIsScheduled;
        public bool IsScheduled
        {
            get { return fIsScheduled; }
            set { SetPropertyValue<bool>("IsScheduled", ref fIsScheduled, value); }
        }

        /// <summary>
        /// Stored in column ScheduleID. Created in AfterConstruction and deleted in OnDeleting.
        /// </summary>
        ProductionSchedule fSchedule;
        [Persistent("ScheduleID")]
        [Association("ProductionPlanReferencesProductionSchedule")]
        public ProductionSchedule Schedule
        {
            get { return fSchedule; }
            set { SetPropertyValue<ProductionSchedule>("Schedule", ref fSchedule, value); }
        }

        /// <summary>
        /// Aggregated, so XPO deletes the details with the plan. The collection holds main
        /// products, components, semi-products and operations, told apart by PositionType.
        /// </summary>
        [Association("ProductionPlanDetailReferencesProductionPlan")]
        [Aggregated]
        public XPCollection<ProductionPlanDetail> ProductionPlanDetails
        {
            get { return GetCollection<ProductionPlanDetail>("ProductionPlanDetails"); }
        }

        /// <summary>
        /// Aggregated demand lines. AddProduct adds them and AggregateDemand links each one to its
        /// PlanDetail.
        /// </summary>
        [Association("ProductionPlanDemandReferencesProductionPlan")]
        [Aggregated]
        public XPCollection<ProductionPlanDemand> ProductionPlanDemands
        {
            get { return GetCollection<ProductionPlanDemand>("ProductionPlanDemands"); }
        }
    }
}
