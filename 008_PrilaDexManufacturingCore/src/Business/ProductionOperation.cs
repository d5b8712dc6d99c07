/*
 * Defines a production operation with code, name, time quantity, unit, unit price, type and two GL
 * account fields. When a new operation is created, AfterConstruction sets its type to Operations
 * and takes its unit from a system parameter, and OnSaving then requires code, name and unit to be
 * filled before the row is written. A unique index keeps operation codes distinct. Order
 * operations and receipt operations reference it, and it holds attachments, cooperant settings and
 * cooperant inventories through named associations whose collections load lazily.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Common.Definitions;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deferred deletion is off, so deleting an operation removes its row instead of flagging it.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionOperation : XPCustomObject
    {
        #region Persistent
        private int fID;
        private string fOperationCode;
        private string fOperationName;
        private decimal fQTY;
        private string fUoM;
        private decimal fUnitPrice;
        private OperationType fOperationType;
        private string fGLAccountMA;
        private string fGLAccountWN;
        private bool fFixedTime;
        #endregion

        public ProductionOperation(Session session)
            : base(session)
        {
        }


        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, not for objects loaded from
        /// the database, so these defaults never overwrite stored values.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.OperationType = OperationType.Operations;
            // The parameter value is cast to string: a value of another type throws
            // InvalidCastException, and a null value leaves UoM null, so OnSaving rejects the
            // object unless the caller sets a unit.
            this.UoM = (string)Globals.GetSystemParameters(PrilaDex.Manufacturing.Module.Defs.ParametersDefaultWorkUoM);
        }

        /// <summary>
        /// The checks run in a fixed order (code, name, unit), and only the first missing value is
        /// reported; deleted objects skip them so a blank record can still be removed.
        /// </summary>
        protected override void OnSaving()
        {
            if (!IsDeleted)
            {
                if (string.IsNullOrEmpty(this.OperationCode))
                {
                    throw new RequiredPropertyValueMissing("Operacje", "Kod");
                }
                if (string.IsNullOrEmpty(this.OperationName))
                {
                    throw new RequiredPropertyValueMissing("Operacje", "Nazwa");
                }
                if (string.IsNullOrEmpty(this.UoM))
                {
                    throw new RequiredPropertyValueMissing("Operacje", "JM");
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
        /// Codes are limited to 50 characters and must be unique, so saving a duplicate fails at
        /// the database.
        /// </summary>
        [Size(50), Indexed(Unique = true, Name = "iCode_ProductionOperation")]
        public string OperationCode
        {
            get { return fOperationCode; }
            set { SetPropertyValue<string>("OperationCode", ref fOperationCode, value); }
        }
        [Size(200)]
        [DisplayName("Nazwa")]
        public string OperationName
        {
            get { return fOperationName; }
            set { SetPropertyValue<string>("OperationName", ref fOperationName, value); }
        }
        /// <summary>
        /// QTY is measured in the unit held in UoM and stored as decimal(28,5), the same scale as
        /// UnitPrice.
        /// </summary>
        [DbType("decimal(28,5)")]
        [DisplayName("Czas")]
        public decimal QTY
        {
            get { return fQTY; }
            set { SetPropertyValue<decimal>("QTY", ref fQTY, value); }
        }
        [Size(20)]
        [DisplayName("JM")]
        public string UoM
        {
            get { return fUoM; }
            set { SetPropertyValue<string>("UoM", ref fUoM, value); }
        }

        [DbType("decimal(28,5)")]
        [DisplayName("Cena")]
        public decimal UnitPrice
        {
            get { return fUnitPrice; }
            set { SetPropertyValue<decimal>("UnitPrice", ref fUnitPrice, value); }
        }
        [DisplayName("Typ")]
        public OperationType OperationType
        {
            get { return fOperationType; }
            set { SetPropertyValue<OperationType>("OperationType", ref fOperationType, value); }
        }

        /// <summary>
        /// MemberDesignTimeVisibility(false) hides the GL account properties from designer member
        /// lists, but they are still persisted and settable in code.
        /// </summary>
        [MemberDesignTimeVisibility(false)]
        public string GLAccountMA
        {
            get { return fGLAccountMA; }
            set { SetPropertyValue<string>("GLAccountMA", ref fGLAccountMA, value); }
        }

        [MemberDesignTimeVisibility(false)]
        public string GLAccountWN
        {
            get { return fGLAccountWN; }
            set { SetPropertyValue<string>("GLAccountWN", ref fGLAccountWN, value); }
        }

        /// <summary>
        /// FixedTime is only stored here; nothing in this class reads it.
        /// </summary>
        public bool FixedTime
        {
            get { return fFixedTime; }
            set { SetPropertyValue<bool>("FixedTime", ref fFixedTime, value); }
        }

        #endregion
        #region Association
        /// <summary>
        /// Each association collection is loaded lazily through GetCollection, and the string
        /// passed must match the property name.
        /// </summary>
        [Association("ProductionOrderOperationReferencesProductionOperation")]
        public XPCollection<ProductionOrderOperation> ProductionOrderOperations
        {
            get
            {
                return GetCollection<ProductionOrderOperation>("ProductionOrderOperations");
            }
        }

        [Association("ProductionReceiptOperationReferencesProductionOperation")]
        public XPCollection<ProductionReceiptOperation> ProductionReceiptOperations
        {
            get
            {
                return GetCollection<ProductionReceiptOperation>("ProductionReceiptOperations");
            }
        }

        [Association("ProductionOperationAttachmentsReferencesProductionOperation")]
        public XPCollection<ProductionOperationAttachments> ProductionOperationAttachmentsCollection
        {
            get
            {
                return GetCollection<ProductionOperationAttachments>("ProductionOperationAttachmentsCollection");
            }
        }


        [Association("ProductionCooperantSettingsReferencesProductionOperation")]
        public XPCollection<ProductionCooperantSettings> ProductionCooperantSettingsCollection
        {
            get
            {
                return GetCollection<ProductionCooperantSettings>("ProductionCooperantSettingsCollection");
            }
        }


        [Association("ProductionCooperantInventoryReferencesProductionOperation")]
        public XPCollection<ProductionCooperantInventory> ProductionCooperantInventories
        {
            get
            {
                return GetCollection<ProductionCooperantInventory>("ProductionCooperantInventories");
            }
        }

        #endregion
    }
}
