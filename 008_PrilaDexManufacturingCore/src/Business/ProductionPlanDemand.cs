/*
 * Stores one demand line of a production plan: an item, the quantity required, its site, dates and
 * priority, with optional links to a receipt and a sales order line. Saving calls Validate, which
 * caps the quantity, and throws if it fails, unless the object is being deleted. Edits to the
 * quantity, receipt, site, due date or priority clear the owning plan's structure-calculated and
 * scheduled flags. Choosing a receipt also fills an empty site from the receipt's destination
 * site. A static helper fills three in-memory fields from sales order records found through
 * SalesOrderLine.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.Linq;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.BaseObjects;
using Symfonia.Common.DAL;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With deferred deletion turned off, XPO removes the row from the table on delete instead of
    /// marking it as deleted.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionPlanDemand : XPCustomObject
    {
        public ProductionPlanDemand(Session session) : base(session) { }
        public override void AfterConstruction() { base.AfterConstruction(); }
        /// <summary>
        /// The exception is raised before base.OnSaving, so an invalid object stops the save.
        /// Deleted objects skip the check, so a row with an out-of-range quantity can still be
        /// deleted.
        /// </summary>
        protected override void OnSaving()
        {
            if (!IsDeleted)
                if (!Validate())
                    throw new ValidationError(ValidationMessage);
            base.OnSaving();
        }
        [NonPersistent]
        public string ValidationMessage = "";
        /// <summary>
        /// Only the upper bound of QTYRequired is checked. For example, 999999999999 passes and
        /// 1000000000000 fails. Negative or zero quantities are accepted.
        /// </summary>
        public bool Validate()
        {
            ValidationMessage = "";
            if (QTYRequired > 999999999999)
            {
                ValidationMessage = "Ilość nie może być większa niż 999 999 999 999!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does nothing when the collection is null. Each demand runs up to three queries on UoW. A
        /// demand whose SalesOrderLine matches no HmZP, or whose HmZO is not found, keeps its
        /// current contractor code, comments and quantity to income. The fields set here are
        /// NonPersistent, so the values exist only on these in-memory objects.
        /// </summary>
        public static void SetAddinotialDataToProductionPlanDemand(XPCollection<ProductionPlanDemand> planDemands, UnitOfWork UoW)
        {
            if (planDemands != null)
            {
                foreach (var jmt in planDemands)
                {
                    // Looks up the HmZP whose id equals this demand's SalesOrderLine. The
                    // null-conditional operator yields null when none matches, so the lookup of
                    // the parent by its super reference is skipped.
                    var hmZoId = UoW.Query<HmZP>().FirstOrDefault(x => x.id == jmt.SalesOrderLine)?.super;

                    if (hmZoId != null)
                    {
                        // Queries HmZO again by id within UoW instead of using the super reference
                        // directly, so the fields that follow are read from the object in this
                        // unit of work.
                        var hmZo = UoW.Query<HmZO>().FirstOrDefault(c => c.id == hmZoId.id);
                        if (hmZo != null)
                        {
                            if (hmZo.khid.HasValue)
                                jmt.ContractorCode = UoW.Query<HmContractors>().Where(x => x.Id == hmZo.khid).Select(c => c.Shortcut).FirstOrDefault();

                            jmt.SalesOrderComments = hmZo.opis;
                            // Each demand whose sales order is resolved gets a quantity to income
                            // of zero, whatever it held before.
                            jmt.QuantityToIncome = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// base.OnChanged runs first so the change notification goes out before any dependent
        /// fields are adjusted here.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);
            // Values assigned while XPO loads the object from the database must not change Site or
            // the plan flags.
            if (IsLoading)
                return;
            // Site is only defaulted, never overwritten. Assigning Site here causes a nested
            // OnChanged call for "Site", which also resets the plan flags below.
            if (propertyName == "Receipt")
                if ((Receipt != null) && (Site == null))
                    Site = Receipt.DestSite;
            // Only these five properties count as scheduling inputs. A change to any other
            // property, such as Comment or LP, leaves the plan's calculated structure and schedule
            // valid.
            if ((!IsDeleted) && (!IsLoading) && (!IsSaving))
                if (Plan != null)
                    switch (propertyName)
                    {
                        case "QTYRequired":
                        case "Receipt":
                        case "Site":
                        case "DueDate":
                        case "Priority":
                            Plan.IsStructureCalculated = false;
                            Plan.IsScheduled = false;
                            break;
                    }
        }
        private int fID;
        /// <summary>
        /// Key(true) makes XPO generate the ID when the object is first saved.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        private ProductionPlan fPlan;
        [Size(50), Persistent("PlanID"), Association("ProductionPlanDemandReferencesProductionPlan")]
        public ProductionPlan Plan
        {
            get { return fPlan; }
            set { SetPropertyValue<ProductionPlan>("Plan", ref fPlan, value); }
        }
        private ProductionPlanDetail fPlanDetail;
        [Size(50), Persistent("DetailID"), ExplicitLoading(), Association("ProductionPlanDemandReferencesProductionPlanDetail")]
        public ProductionPlanDetail PlanDetail
        {
            get { return fPlanDetail; }
            set { SetPropertyValue<ProductionPlanDetail>("PlanDetail", ref fPlanDetail, value); }
        }
        private int fLP;
        public int LP
        {
            get { return fLP; }
            set { SetPropertyValue<int>("LP", ref fLP, value); }
        }
        private ProductionInventoryItem fItem;
        [Persistent("ItemID"), Association("ProductionPlanDemandReferencesProductionInventoryItem"), DisplayName("ID towaru HM")]
        public ProductionInventoryItem Item
        {
            get { return fItem; }
            set { SetPropertyValue<ProductionInventoryItem>("Item", ref fItem, value); }
        }
        private decimal fQTYRequired;
        [DbType("decimal(28,5)"), DisplayName("Ilość")]
        public decimal QTYRequired
        {
            get { return fQTYRequired; }
            set { SetPropertyValue<decimal>("QTYRequired", ref fQTYRequired, value); }
        }
        private string fItemUoM;
        [Size(20)]
        public string ItemUoM
        {
            get { return fItemUoM; }
            set { SetPropertyValue<string>("ItemUoM", ref fItemUoM, value); }
        }
        private string fComment;
        [Size(SizeAttribute.Unlimited)]
        public string Comment
        {
            get { return fComment; }
            set { SetPropertyValue<string>("Comment", ref fComment, value); }
        }
        /// <summary>
        /// Delayed loading fetches the receipt only when the property is first read, not when the
        /// demand row is loaded.
        /// </summary>
        [Delayed(true), Size(50), Persistent("ReceiptID"), ExplicitLoading(), Association("ProductionPlanDemandReferencesProductionReceipt")]
        public ProductionReceipt Receipt
        {
            get { return GetDelayedPropertyValue<ProductionReceipt>("Receipt"); }
            set { SetDelayedPropertyValue<ProductionReceipt>("Receipt", value); }
        }
        /// <summary>
        /// Holds the HmZP id that SetAddinotialDataToProductionPlanDemand uses to reach the sales
        /// order. The index supports lookups of demands by this column.
        /// </summary>
        private int? fSalesOrderLine;
        [Persistent("SalesOrderLineID"), Indexed(Name = "iSalesOrderLineID_ProductionPlanDemand")]
        public int? SalesOrderLine
        {
            get { return fSalesOrderLine; }
            set { SetPropertyValue<int?>("SalesOrderLine", ref fSalesOrderLine, value); }
        }
        private string fSalesOrderNumber;
        [Size(50), DisplayName("Nr zam.")]
        public string SalesOrderNumber
        {
            get { return fSalesOrderNumber; }
            set { SetPropertyValue<string>("SalesOrderNumber", ref fSalesOrderNumber, value); }
        }
        private DateTime fOrderDate;
        [DisplayName("Data zam.")]
        public DateTime OrderDate
        {
            get { return fOrderDate; }
            set { SetPropertyValue<DateTime>("OrderDate", ref fOrderDate, value); }
        }
        private ProductionSites fSite;
        [Persistent("SiteID")]
        public ProductionSites Site
        {
            get { return fSite; }
            set { SetPropertyValue<ProductionSites>("Site", ref fSite, value); }
        }
        private PlanningDemandType fDemandType;
        public PlanningDemandType DemandType
        {
            get { return fDemandType; }
            set { SetPropertyValue<PlanningDemandType>("DemandType", ref fDemandType, value); }
        }
        private DateTime? fDueDate;
        public DateTime? DueDate
        {
            get { return fDueDate; }
            set { SetPropertyValue<DateTime?>("DueDate", ref fDueDate, value); }
        }
        private PlanningPriority fPriority;
        public PlanningPriority Priority
        {
            get { return fPriority; }
            set { SetPropertyValue<PlanningPriority>("Priority", ref fPriority, value); }
        }
        private DateTime? fPlannedDueDate;
        public DateTime? PlannedDueDate
        {
            get { return fPlannedDueDate; }
            set { SetPropertyValue<DateTime?>("PlannedDueDate", ref fPlannedDueDate, value); }
        }
        private ProductionCalendarTypes fCalendar;
        [Persistent("CalendarID")]
        public ProductionCalendarTypes Calendar
        {
            get { return fCalendar; }
            set { SetPropertyValue<ProductionCalendarTypes>("Calendar", ref fCalendar, value); }
        }
        private string fAdditionalAttributeValue;
        public string AdditionalAttributeValue
        {
            get { return fAdditionalAttributeValue; }
            set { SetPropertyValue<string>("AdditionalAttributeValue", ref fAdditionalAttributeValue, value); }
        }

        private string fContractorCode;
        /// <summary>
        /// This field and SalesOrderComments are filled only by
        /// SetAddinotialDataToProductionPlanDemand and are not saved with the object.
        /// </summary>
        [NonPersistent]
        public string ContractorCode
        {
            get { return fContractorCode; }
            set { SetPropertyValue<string>("ContractorCode", ref fContractorCode, value); }
        }

        private string fSalesOrderComments;
        [NonPersistent]
        public string SalesOrderComments
        {
            get { return fSalesOrderComments; }
            set { SetPropertyValue<string>("SalesOrderComments", ref fSalesOrderComments, value); }
        }

        private decimal? fQuantityToIncome;
        /// <summary>
        /// Nullable and not stored. It stays null until the static helper sets it to zero for a
        /// demand with a resolved sales order.
        /// </summary>
        [ColumnDefaultValue(0), NonPersistent, DbType("decimal(28,5)")]
        public decimal? QuantityToIncome
        {
            get { return fQuantityToIncome; }
            set { SetPropertyValue<decimal?>("QuantityToIncome", ref fQuantityToIncome, value); }
        }

        private bool fIsCurrentReservation;
        /// <summary>
        /// ColumnDefaultValue gives the database column a default of false, so existing rows get
        /// false when the column is added.
        /// </summary>
        [ColumnDefaultValue(false)]
        public bool IsCurrentReservation
        {
            get { return fIsCurrentReservation; }
            set { SetPropertyValue<bool>("IsCurrentReservation", ref fIsCurrentReservation, value); }
        }
    }
}
