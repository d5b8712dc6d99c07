/*
 * Persistent XPO business object that defines a production order type: its unique code, name, the
 * prefix and suffix settings for order numbers, hidden GL accounts, the IDs of the inventory
 * document types used for production receipts, issues and waste, the executing department and the
 * default material reservation mode. New instances get a default reservation in AfterConstruction,
 * and OnSaving validates required fields just before XPO writes the row. The two associated
 * collections expose the plan types and production orders that reference this type.
 * DeferredDeletion(false) disables XPO's soft delete, so deleting an instance removes its row
 * instead of marking it.
 */
using DevExpress.Xpo;
using Prism.Ioc;
using PrilaDex.Manufacturing.Core.Ioc;
using System.Linq;
using PrilaDex.Manufacturing.Core.BaseObjects;
using DevExpress.Data.Filtering;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Common.Enums;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Typ zlecenia produkcyjnego
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionOrderType : XPCustomObject
    {
        /// <summary>
        /// Backing field for the key; Key(true) makes XPO generate the value on insert, so new
        /// objects have no usable ID until the first commit.
        /// </summary>
        private int fID;
        [Key(true)]
        public int ID
        {
            get { return fID; }
            // SetPropertyValue stores the value and raises XPO change notification, which marks
            // the object modified for the next commit; every setter in the class follows this
            // pattern.
            set { SetPropertyValue("ID", ref fID, value); }
        }

        /// <summary>
        /// The unique index means a second type with the same code fails in the database on commit,
        /// not when the property is set.
        /// </summary>
        private string fCode;
        /// <summary>
        /// Code from Symfonia defined Defs.ProductionOrderType
        /// </summary>
        [Indexed(Name = "iCode_ProductionOrderType", Unique = true)]
        [DisplayName("ID typu")]
        [Size(20)]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue("Code", ref fCode, value); }
        }

        private string fDescription;
        [Size(200)]
        [DisplayName("Nazwa")]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue("Description", ref fDescription, value); }
        }

        private string fPrefix;
        /// <summary>
        /// Prefiks numeru zlecenia
        /// </summary>
        [DisplayName("Prefiks")]
        [Size(20)]
        public string Prefix
        {
            get { return fPrefix; }
            set { SetPropertyValue("Prefix", ref fPrefix, value); }
        }

        private string fSufix;
        /// <summary>
        /// Sufiks numeru zlecenia
        /// </summary>
        [DisplayName("Sufiks")]
        [Size(20)]
        public string Sufix
        {
            get { return fSufix; }
            set { SetPropertyValue("Sufix", ref fSufix, value); }
        }

        private bool fSufixMonth;
        /// <summary>
        /// Czy miesiąc jest dołączany do nr zlecenia jako dodatkowy sufiks
        /// </summary>
        [DisplayName("Miesiąc")]
        public bool SufixMonth
        {
            get { return fSufixMonth; }
            set { SetPropertyValue("SufixMonth", ref fSufixMonth, value); }
        }

        private bool fSufixYear;
        /// <summary>
        /// Czy rok jest dołączany do nr zlecenia jako dodatkowy sufiks
        /// </summary>
        [DisplayName("Rok")]
        public bool SufixYear
        {
            get { return fSufixYear; }
            set { SetPropertyValue("SufixYear", ref fSufixYear, value); }
        }
        /// <summary>
        /// Hidden from design-time member lists but still persisted like any other property.
        /// </summary>
        private string fGLAccountMA;
        [MemberDesignTimeVisibility(false)]
        public string GLAccountMA
        {
            get { return fGLAccountMA; }
            set { SetPropertyValue("GLAccountMA", ref fGLAccountMA, value); }
        }
        private string fGLAccountWN;
        [MemberDesignTimeVisibility(false)]
        public string GLAccountWN
        {
            get { return fGLAccountWN; }
            set { SetPropertyValue("GLAccountWN", ref fGLAccountWN, value); }
        }
        /// <summary>
        /// Nullable so a type can be saved without document types unless the system parameter
        /// checked in OnSaving requires them.
        /// </summary>
        private int? fInventoryDocIN;
        /// <summary>
        /// ID stałego typu dokumentu magazynowego PW
        /// </summary>
        [DisplayName("Typ dokumentu PW")]
        public int? InventoryDocIN
        {
            get { return fInventoryDocIN; }
            set { SetPropertyValue("InventoryDocIN", ref fInventoryDocIN, value); }
        }
        private int? fInventoryDocOUT;
        /// <summary>
        /// ID stałego typu dokumentu magazynowego RW
        /// </summary>
        [DisplayName("Typ dokumentu RW")]
        public int? InventoryDocOUT
        {
            get { return fInventoryDocOUT; }
            set { SetPropertyValue("InventoryDocOUT", ref fInventoryDocOUT, value); }
        }

        private int? fInventoryTrashDocIN;
        /// <summary>
        /// ID stałego typu dokumentu magazynowego przyjęcia odpadu
        /// </summary>
        [DisplayName("Typ przyjęcia odpadu")]
        public int? InventoryTrashDocIN
        {
            get { return fInventoryTrashDocIN; }
            set { SetPropertyValue("InventoryTrashDocIN", ref fInventoryTrashDocIN, value); }
        }

        /// <summary>
        /// The reference is stored in the DepartmentID column, and the association name must match
        /// the one on the opposite collection for XPO to pair both ends.
        /// </summary>
        private ProductionDepartment fDepartment;
        /// <summary>
        /// Wydział wykonawczy
        /// </summary>
        [Persistent("DepartmentID")]
        [Association("ProductionOrderTypeReferencesProductionDepartment")]
        public ProductionDepartment Department
        {
            get { return fDepartment; }
            set { SetPropertyValue("Department", ref fDepartment, value); }
        }

        private Enums.LadderReservation fLadderReservation;
        /// <summary>
        /// Flaga informująca czy należy zarezerwować materiał na magazynie producenta lub hurtownię
        /// </summary>
        public Enums.LadderReservation LadderReservation
        {
            get { return fLadderReservation; }
            set { SetPropertyValue("LadderReservation", ref fLadderReservation, value); }
        }


        public ProductionOrderType(Session session) : base(session)
        {

        }

        /// <summary>
        /// XPO calls AfterConstruction only for objects created in code, not for objects loaded
        /// from the database, so stored reservation values are never overwritten here.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            LadderReservation = Enums.LadderReservation.NoResrvation;
        }

        /// <summary>
        /// Runs inside the commit before the row is written; any exception thrown here aborts the
        /// save of this object.
        /// </summary>
        protected override void OnSaving()
        {
            // Deleted objects skip validation, so an incomplete record can still be deleted.
            if (!IsDeleted)
            {
                /*validation logic*/
                if (string.IsNullOrEmpty(Code))
                    throw new RequiredPropertyValueMissing("Typ zlececia", "Kod");
                // IsNullOrEmpty rejects both null and "", so an empty description counts as
                // missing just like a null one.
                if (string.IsNullOrEmpty(Description))
                    throw new RequiredPropertyValueMissing("Typ zlecenia", "Opis");

                // The system parameter is returned as an object and unboxed to bool; when it is
                // true, all three document type IDs become required. Checks run in order, so with
                // InventoryDocIN set and the other two null, only the missing issue document type
                // is reported.
                if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersGetDocTypeFromOrder))
                {
                    if (InventoryDocIN == null)
                        throw new RequiredPropertyValueMissing("Typ zlecenia", "Typ dokumentu przyjecie do prod.");
                    if (InventoryDocOUT == null)
                        throw new RequiredPropertyValueMissing("Typ zlecenia", "Typ dokumentu wydanie do prod.");
                    if (InventoryTrashDocIN == null)
                        throw new RequiredPropertyValueMissing("Typ zlecenia", "Typ dokumentu przyjęcie odpadu");
                }
            }
        }

        /// <summary>
        /// Many side of the association with ProductionPlanType; GetCollection loads the related
        /// objects from the session when the collection is first read.
        /// </summary>
        [Association("ProductionPlanTypeReferencesProductionOrderType")]
        public XPCollection<ProductionPlanType> ProductionPlanTypes
        {
            get { return GetCollection<ProductionPlanType>("ProductionPlanTypes"); }
        }

        [Association("ProductionOrderReferencesProductionOrderType")]
        public XPCollection<ProductionOrder> ProductionOrders
        {
            get { return GetCollection<ProductionOrder>("ProductionOrders"); }
        }

    }
}
