/*
 * Persistent XPO record describing one production plan type: numbering settings (prefix, suffix,
 * year flag), the order types to generate, department, default priorities, due-date rules,
 * calendar, and the production plans that use it. Each setter goes through SetPropertyValue, so
 * XPO tracks changes and raises change notifications. OnSaving checks the required fields at
 * commit time, but not when the object is being deleted.
 */
using System;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With deferred deletion off, deleting a plan type removes its row outright instead of keeping
    /// it with a deletion marker.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionPlanType : XPCustomObject
    {
        #region Fields

        int fID;
        string fCode;
        string fDescription;
        string fPrefix;
        string fSufix;
        bool fSufixYear;

        ProductionOrderType fOrderType;
        ProductionOrderType fOrderTypeForSemiproducts;
        /// <summary>
        /// Initialised explicitly so new plan types start with item expansion allowed.
        /// </summary>
        bool fNoItemExpand = false;
        ProductionDepartment fDepartment;
        string fSalesOrderType;
        PlanningPriority fSalesItemPriority;
        PlanningPriority fManualItemPriority;
        PlanningDefaultDueDate fDueDateOrders;
        PlanningDefaultDueDate fDueDateOther;
        ProductionCalendarTypes fDefaultCalendar;

        #endregion

        #region Construction

        public ProductionPlanType(Session session)
            : base(session) { }

        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the database, so
        /// defaults for new records belong here after the base call.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        #endregion

        #region Properties

        /// <summary>
        /// XPO assigns the key on the first commit, so a new unsaved object still has 0 here.
        /// </summary>
        [Key(AutoGenerate = true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        /// <summary>
        /// The unique index makes a commit fail when another plan type already has the same code;
        /// the column holds at most 20 characters.
        /// </summary>
        [Indexed(Name = "iCode_ProductionPlanType", Unique = true), Size(20)]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue<string>("Code", ref fCode, value); }
        }

        [Size(200)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue<string>("Description", ref fDescription, value); }
        }

        [Size(20)]
        public string Prefix
        {
            get { return fPrefix; }
            set { SetPropertyValue<string>("Prefix", ref fPrefix, value); }
        }

        [Size(20)]
        public string Sufix
        {
            get { return fSufix; }
            set { SetPropertyValue<string>("Sufix", ref fSufix, value); }
        }

        public bool SufixYear
        {
            get { return fSufixYear; }
            set { SetPropertyValue<bool>("SufixYear", ref fSufixYear, value); }
        }

        /// <summary>
        /// This reference is tied by name to an association, unlike OrderTypeForSemiproducts below,
        /// which is a plain reference with no collection on the other side.
        /// </summary>
        [Association("ProductionPlanTypeReferencesProductionOrderType")]
        public ProductionOrderType OrderType
        {
            get { return fOrderType; }
            set { SetPropertyValue<ProductionOrderType>("OrderType", ref fOrderType, value); }
        }

        public ProductionOrderType OrderTypeForSemiproducts
        {
            get { return fOrderTypeForSemiproducts; }
            set { SetPropertyValue<ProductionOrderType>("OrderTypeForSemiproducts", ref fOrderTypeForSemiproducts, value); }
        }

        [DisplayName("Blokuj rozwijanie")]
        public bool NoItemExpand
        {
            get { return fNoItemExpand; }
            set { SetPropertyValue<bool>("NoItemExpand", ref fNoItemExpand, value); }
        }

        /// <summary>
        /// Stored in a column named DepartmentID rather than one derived from the property name.
        /// </summary>
        [Association("ProductionPlanTypeReferencesProductionDepartment")]
        [Persistent("DepartmentID")]
        [DisplayName("Wydział")]
        public ProductionDepartment Department
        {
            get { return fDepartment; }
            set { SetPropertyValue<ProductionDepartment>("Department", ref fDepartment, value); }
        }

        [Size(40)]
        [DisplayName("typ zamówień HM")]
        public string SalesOrderType
        {
            get { return fSalesOrderType; }
            set { SetPropertyValue<string>("SalesOrderType", ref fSalesOrderType, value); }
        }

        [DisplayName("Domyślny priorytet dla pozycji zamówień")]
        public PlanningPriority SalesItemPriority
        {
            get { return fSalesItemPriority; }
            set { SetPropertyValue<PlanningPriority>("SalesItemPriority", ref fSalesItemPriority, value); }
        }

        [DisplayName("Domyślny priorytet dla pozycji ręcznych")]
        public PlanningPriority ManualItemPriority
        {
            get { return fManualItemPriority; }
            set { SetPropertyValue<PlanningPriority>("ManualItemPriority", ref fManualItemPriority, value); }
        }

        public PlanningDefaultDueDate DueDateOrders
        {
            get { return fDueDateOrders; }
            set { SetPropertyValue<PlanningDefaultDueDate>("DueDateOrders", ref fDueDateOrders, value); }
        }

        public PlanningDefaultDueDate DueDateOther
        {
            get { return fDueDateOther; }
            set { SetPropertyValue<PlanningDefaultDueDate>("DueDateOther", ref fDueDateOther, value); }
        }

        /// <summary>
        /// Stored in the DefaultCalendarID column.
        /// </summary>
        [Persistent("DefaultCalendarID")]
        public ProductionCalendarTypes DefaultCalendar
        {
            get { return fDefaultCalendar; }
            set { SetPropertyValue<ProductionCalendarTypes>("DefaultCalendar", ref fDefaultCalendar, value); }
        }

        #endregion

        #region Associations

        /// <summary>
        /// XPO builds this collection from the plans whose reference under the same association
        /// name points back to this object.
        /// </summary>
        [Association("ProductionPlanReferencesProductionPlanType")]
        public XPCollection<ProductionPlan> ProductionPlans
        {
            get { return GetCollection<ProductionPlan>("ProductionPlans"); }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Runs while the session commits; throwing here stops the save, so a plan type without
        /// code, description or order type never reaches the database.
        /// </summary>
        protected override void OnSaving()
        {
            // Deleted objects skip validation, so a record that never had its required fields
            // filled can still be deleted.
            if (!IsDeleted)
            {
                // IsNullOrEmpty rejects both null and "", so a code must have at least one
                // character.
                if (String.IsNullOrEmpty(Code)) throw new RequiredPropertyValueMissing("Typ planu", "Typ");
                if (String.IsNullOrEmpty(Description)) throw new RequiredPropertyValueMissing("Typ planu", "Opis");
                if (OrderType == null) throw new RequiredPropertyValueMissing("Typ planu", "Typ zlecenia");
            }
        }

        #endregion

    }
}
