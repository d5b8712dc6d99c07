/*
 * Defines a machine center that groups machines and belongs to a department. OnSaving rejects a
 * center with no code or no name before it is written, and a unique index keeps codes distinct.
 * The center owns its machines through an aggregated association and is also referenced by plan
 * details and receipt operations.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deferred deletion is off, so deleting a center removes its row instead of flagging it.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionMachineCenter : XPCustomObject
    {
        #region Persistent
        private int fID;
        private string fCode;
        private string fName;
        private ProductionDepartment fDepartment;
        #endregion

        public ProductionMachineCenter(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// OnSaving runs during commit before the row is written, and an exception here aborts the
        /// save; deleted objects skip the checks so an incomplete record can still be removed.
        /// </summary>
        protected override void OnSaving()
        {
            if (!IsDeleted)
            {
                // IsNullOrEmpty passes whitespace, so a code of " " is accepted, while null or ""
                // throws with the entity and field labels.
                if (string.IsNullOrEmpty(this.Code))
                {
                    throw new RequiredPropertyValueMissing("Gniazda", "Kod");
                }
                if (string.IsNullOrEmpty(this.Name))
                {
                    throw new RequiredPropertyValueMissing("Gniazda", "Nazwa");
                }
            }
        }

        #region Accessors
        /// <summary>
        /// Key(true) has XPO generate the ID on first save.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        /// <summary>
        /// Codes are limited to 20 characters and must be unique, so a duplicate code fails at
        /// commit.
        /// </summary>
        [Size(20), Indexed(Unique = true, Name = "iCode_ProductionMachineCenter")]
        [DisplayName("Kod gniazda")]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue<string>("Code", ref fCode, value); }
        }
        [DisplayName("Nazwa gniazda")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }
        [Association("ProductionMachineCenterReferencesProductionDepartment"), Persistent("DepartmentID")]
        public ProductionDepartment Department
        {
            get { return fDepartment; }
            set { SetPropertyValue<ProductionDepartment>("Department", ref fDepartment, value); }
        }

        #endregion
        #region Association
        [Association("ProductionPlanDetailReferencesProductionMachineCenter")]
        public XPCollection<ProductionPlanDetail> ProductionPlanDetails
        {
            get
            {
                return GetCollection<ProductionPlanDetail>("ProductionPlanDetails");
            }
        }

        [Association("ProductionReceiptOperationReferencesProductionMachineCenter")]
        public XPCollection<ProductionReceiptOperation> ProductionReceiptOperations
        {
            get
            {
                return GetCollection<ProductionReceiptOperation>("ProductionReceiptOperations");
            }
        }
        /// <summary>
        /// Aggregated marks the machines as parts of the center, so XPO saves them with the center
        /// and deletes them along with it.
        /// </summary>
        [Association("ProductionMachineReferencesProductionMachineCenter")]
        [Aggregated]
        public XPCollection<ProductionMachine> ProductionMachines
        {
            get
            {
                return GetCollection<ProductionMachine>("ProductionMachines");
            }
        }

        #endregion
    }
}
