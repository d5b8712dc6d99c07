/*
 * Defines a production department with a unique code and a name. It is the parent end of
 * associations to order types, machine centers, plan types and user-department links. OnSaving
 * requires a non-empty code and name, and skips the check on deletion. The user-department links
 * are aggregated and belong to the department, while the other three collections only reference
 * it.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using PrilaDex.Common.Log;
using PrilaDex.Common.Log.Extensions;
using PrilaDex.Defs;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deletion is immediate: the row is removed rather than flagged.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionDepartment : XPCustomObject
    {
        private int fID;
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private string fCode;
        /// <summary>
        /// The unique index makes a duplicate department code fail at the database. Size(50) and
        /// Size(200) fix the column lengths of code and name.
        /// </summary>
        [Indexed(Name = "iCode_ProductionDepartment", Unique = true)]
        [Size(50)]
        [DisplayName("Kod wydziału")]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue<string>("Code", ref fCode, value); }
        }

        private string fName;
        [Size(200)]
        [DisplayName("Nazwa wydziału")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }

        [Association("ProductionOrderTypeReferencesProductionDepartment")]
        public XPCollection<ProductionOrderType> ProductionOrderTypes
        {
            get
            {
                return GetCollection<ProductionOrderType>("ProductionOrderTypes");
            }
        }

        [Association("ProductionMachineCenterReferencesProductionDepartment")]
        public XPCollection<ProductionMachineCenter> ProductionMachineCenters
        {
            get
            {
                return GetCollection<ProductionMachineCenter>("ProductionMachineCenters");
            }
        }

        [Association("ProductionPlanTypeReferencesProductionDepartment")]
        public XPCollection<ProductionPlanType> ProductionPlanTypes
        {
            get
            {
                return GetCollection<ProductionPlanType>("ProductionPlanTypes");
            }
        }

        /// <summary>
        /// Aggregated tells XPO that these link objects are owned by the department, so they are
        /// deleted together with it.
        /// </summary>
        [Association("ProductionUserDepartmentReferencesProductionDepartment"), Aggregated]
        public XPCollection<ProductionUserDepartment> ProductionUserDepartments
        {
            get
            {
                return GetCollection<ProductionUserDepartment>("ProductionUserDepartments");
            }
        }


        public ProductionDepartment(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        protected override void OnSaving()
        {
            if (!IsDeleted)
            {
                // Whitespace-only values pass IsNullOrEmpty. Only null or "" stops the save.
                if (string.IsNullOrEmpty(this.Code))
                    throw new RequiredPropertyValueMissing("Wydziały", "Kod");

                if (string.IsNullOrEmpty(this.Name))
                    throw new RequiredPropertyValueMissing("Wydziały", "Nazwa");
            }
        }
    }
}
