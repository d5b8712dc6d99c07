/*
 * Links a user, held as a plain integer, to a ProductionDepartment through an association, one row
 * for each pairing.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deleted rows are removed at once rather than flagged.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionUserDepartment : XPCustomObject
    {
        public ProductionUserDepartment(Session session) : base(session)
        {
        }

        private int fID;
        [Key(true)]
        public int ID
        {
            get
            {
                return fID;
            }
            set
            {
                SetPropertyValue<int>("ID", ref fID, value);
            }
        }
        private int fUser;
        /// <summary>
        /// Stored as a bare integer, so XPO does not resolve or check the user it points to, and
        /// duplicate user-department rows are not prevented here.
        /// </summary>
        public int User
        {
            get
            {
                return fUser;
            }
            set
            {
                SetPropertyValue<int>("User", ref fUser, value);
            }
        }
        private ProductionDepartment fDepartment;
        /// <summary>
        /// Persistent renames the column to DepartmentID. XPO pairs this reference with the member
        /// on ProductionDepartment that declares the same association name.
        /// </summary>
        [Persistent("DepartmentID")]
        [Association("ProductionUserDepartmentReferencesProductionDepartment")]
        public ProductionDepartment Department
        {
            get
            {
                return fDepartment;
            }
            set
            {
                SetPropertyValue<ProductionDepartment>("Department", ref fDepartment, value);
            }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
    }
}
