/*
 * Maps an inventory item row to an XPO persistent object used by the production module. Master
 * data such as code, name, price, barcode, stock limits and units of measure has only getters over
 * fields with explicit column names, so those values arrive when XPO loads the row. Production
 * settings such as dimensions, delivery days, serial and lot tracking, precision and item group
 * have setters that go through SetPropertyValue, so the owning session tracks and saves edits to
 * them. Named associations tie the item to orders, receipts, BOM lines, trash records and plan
 * demands, and Receipts runs a separate query that returns only approved receipts.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Common.Definitions;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Exceptions;
using PrilaDex.Manufacturing.Core.Utility;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With deferred deletion turned off, deleting an item removes its row outright instead of
    /// marking it with a deletion flag, so XPO cannot restore a deleted item.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionInventoryItem : XPCustomObject
    {
        #region Persistent
        /// <summary>
        /// The key has no auto-generate flag, so XPO does not create HMID values; the value must
        /// already be in the row that XPO loads.
        /// </summary>
        [Key, Persistent("HMID")] private int fHMID;
        /// <summary>
        /// The unique index means a second item with the same code fails at the database when it is
        /// committed.
        /// </summary>
        [Size(50), Persistent("ItemCode"), Indexed(Unique = true, Name = "iItemCode_ProductionInventoryItem")]
        private string fItemCode;
        [Size(SizeAttribute.Unlimited), Persistent("ItemName")] private string fItemName;
        [Size(30), Persistent("UoM")] private string fUoM;
        /// <summary>
        /// decimal(28,5) allows up to 23 digits before the decimal point and 5 after it; the other
        /// quantity and dimension fields use the same scale.
        /// </summary>
        [Persistent("Price"), DbType("decimal(28,5)")] private decimal fPrice;
        [Size(150), Persistent("Barcode")] private string fBarcode;
        [Persistent("SupplierID")] private string fSupplierID;
        [Persistent("ItemMin"), DbType("decimal(28,5)")] private decimal fItemMin;
        [Persistent("ItemMax"), DbType("decimal(28,5)")] private decimal fItemMax;
        [Persistent("Active")] private bool fActive;
        /// <summary>
        /// The fields from here down have no Persistent attribute and are stored through their
        /// public read-write properties, so their columns take the property names (Weight, Volume
        /// and so on) rather than the field names.
        /// </summary>
        private decimal fWeight;
        private decimal fVolume;
        private decimal fWidth;
        private decimal fLength;
        private decimal fHeight;
        private int fDeliveryDays;
        private bool fEnableSerialNumbers;
        private bool fEnableLotNumbers;
        private string fSequencePattern;
        /// <summary>
        /// Nullable, so an item with no default receipt is stored as NULL rather than 0.
        /// </summary>
        private int? fDefaultReceipt;
        private QuantityPrecision fQTYPrecision;
        private ProductionInventoryItemGroup fItemGroup;
        private bool fTraceability;
        private bool fIsLifoMethod;
        /// <summary>
        /// The alternate units and their converters are kept as plain strings; nothing in this
        /// class parses or applies the converter text.
        /// </summary>
        [Size(30), Persistent("UoMDef")] private string fUoMDef;
        [Size(30), Persistent("UoMAdd1")] private string fUoMAdd1;
        [Size(30), Persistent("UoMAdd2")] private string fUoMAdd2;
        [Persistent("UoMDefConverter")] private string fUoMDefConverter;
        [Persistent("UoMAdd1Converter")] private string fUoMAdd1Converter;
        [Persistent("UoMAdd2Converter")] private string fUoMAdd2Converter;
        private bool fReservationOfOrderDeliveryNumber;
        #endregion

        /// <summary>
        /// The item belongs to the given session and is loaded, changed and committed only through
        /// that session.
        /// </summary>
        public ProductionInventoryItem(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        #region Non-persistent
        /// <summary>
        /// Not stored: each read builds a new collection, so repeated reads query again and no
        /// result is cached between them.
        /// </summary>
        [NonPersistent, Delayed()]
        public XPCollection<ProductionReceipt> Receipts
        {
            get
            {
                // The criteria match receipts whose Item is this object and whose Status is
                // ReceiptStatus.Aproved, so receipts in any other status are left out.
                CriteriaOperator c = new BinaryOperator("Item", this) & (new OperandProperty("Status") == new OperandValue(ReceiptStatus.Aproved));
                return new XPCollection<ProductionReceipt>(Session, c);
            }
        }
        #endregion

        #region Persistent Alias
        /// <summary>
        /// PersistentAlias maps each read-only property to its field, so XPO criteria and sorting
        /// that name the property turn into queries on the underlying column.
        /// </summary>
        [PersistentAlias("fHMID"), DisplayName("Identyfikator towaru z HM")]
        public int HMID
        {
            get { return fHMID; }
        }

        [PersistentAlias("fItemCode")]
        public string ItemCode
        {
            get { return fItemCode; }
        }

        [PersistentAlias("fItemName"), DisplayName("Nazwa towaru")]
        public string ItemName
        {
            get { return fItemName; }
        }

        [PersistentAlias("fUoM")]
        public string UoM
        {
            get { return fUoM; }
        }

        [PersistentAlias("fPrice")]
        public decimal Price
        {
            get { return fPrice; }
        }

        [PersistentAlias("fBarcode")]
        public string Barcode
        {
            get { return fBarcode; }
        }

        [PersistentAlias("fSupplierID")]
        public string SupplierID
        {
            get { return fSupplierID; }
        }

        [PersistentAlias("fItemMin")]
        public decimal ItemMin
        {
            get { return fItemMin; }
        }

        [PersistentAlias("fItemMax")]
        public decimal ItemMax
        {
            get { return fItemMax; }
        }

        [PersistentAlias("fActive")]
        public bool Active
        {
            get { return fActive; }
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Each setter passes through SetPropertyValue, which compares the old and new values and,
        /// only when they differ, stores the new one, raises a change notification and marks the
        /// object as modified.
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal Weight
        {
            get { return fWeight; }
            set { SetPropertyValue<decimal>("Weight", ref fWeight, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal Volume
        {
            get { return fVolume; }
            set { SetPropertyValue<decimal>("Volume", ref fVolume, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal Width
        {
            get { return fWidth; }
            set { SetPropertyValue<decimal>("Width", ref fWidth, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal Length
        {
            get { return fLength; }
            set { SetPropertyValue<decimal>("Length", ref fLength, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal Height
        {
            get { return fHeight; }
            set { SetPropertyValue<decimal>("Height", ref fHeight, value); }
        }
        public int DeliveryDays
        {
            get { return fDeliveryDays; }
            set { SetPropertyValue<int>("DeliveryDays", ref fDeliveryDays, value); }
        }
        public bool EnableSerialNumbers
        {
            get { return fEnableSerialNumbers; }
            set { SetPropertyValue<bool>("EnableSerialNumbers", ref fEnableSerialNumbers, value); }
        }
        public bool EnableLotNumbers
        {
            get { return fEnableLotNumbers; }
            set { SetPropertyValue<bool>("EnableLotNumbers", ref fEnableLotNumbers, value); }
        }
        [Size(50)]
        public string SequencePattern
        {
            get { return fSequencePattern; }
            set { SetPropertyValue<string>("SequencePattern", ref fSequencePattern, value); }
        }
        public int? DefaultReceipt
        {
            get { return fDefaultReceipt; }
            set { SetPropertyValue<int?>("DefaultReceipt", ref fDefaultReceipt, value); }
        }
        public QuantityPrecision QTYPrecision
        {
            get { return fQTYPrecision; }
            set { SetPropertyValue<QuantityPrecision>("QTYPrecision", ref fQTYPrecision, value); }
        }

        /// <summary>
        /// The group reference is stored in the ItemGroupID column, and the association name is
        /// what pairs this end with its counterpart on ProductionInventoryItemGroup.
        /// </summary>
        [Persistent("ItemGroupID"), Association("ProductionInventoryItemReferencesProductionInventoryItemGroup")]
        public ProductionInventoryItemGroup ItemGroup
        {
            get { return fItemGroup; }
            set { SetPropertyValue<ProductionInventoryItemGroup>("ItemGroup", ref fItemGroup, value); }
        }

        /// <summary>
        /// ColumnDefaultValue makes the database fill existing rows with false when the column is
        /// added, instead of leaving them NULL.
        /// </summary>
        [ColumnDefaultValue(false)]
        public bool Traceability
        {
            get { return fTraceability; }
            set { SetPropertyValue<bool>("Traceability", ref fTraceability, value); }
        }

        /// <summary>
        /// The non-generic SetPropertyValue overload infers the bool type and behaves the same as
        /// the typed calls above.
        /// </summary>
        public bool IsLifoMethod
        {
            get { return fIsLifoMethod; }
            set { SetPropertyValue("IsLifoMethod", ref fIsLifoMethod, value); }
        }

        /// <summary>
        /// Like the master-data aliases above, the unit fields have no setters and are only filled
        /// from the loaded row.
        /// </summary>
        [DisplayName("JM domyślna"), PersistentAlias("fUoMDef")]
        public string UoMDef
        {
            get { return fUoMDef; }
        }
        [DisplayName("JM dodatkowa 1"), PersistentAlias("fUoMAdd1")]
        public string UoMAdd1
        {
            get { return fUoMAdd1; }
        }
        [DisplayName("JM dodatkowa 2"), PersistentAlias("fUoMAdd2")]
        public string UoMAdd2
        {
            get { return fUoMAdd2; }
        }
        [DisplayName("Przelicznik JM domyślnej"), PersistentAlias("fUoMDefConverter")]
        public string UoMDefConverter
        {
            get { return fUoMDefConverter; }
        }
        [DisplayName("Przelicznik JM dod1"), PersistentAlias("fUoMAdd1Converter")]
        public string UoMAdd1Converter
        {
            get { return fUoMAdd1Converter; }
        }
        [DisplayName("Przelicznik JM dod2"), PersistentAlias("fUoMAdd2Converter")]
        public string UoMAdd2Converter
        {
            get { return fUoMAdd2Converter; }
        }

        public bool ReservationOfOrderDeliveryNumber
        {
            get { return fReservationOfOrderDeliveryNumber; }
            set { SetPropertyValue<bool>("ReservationOfOrderDeliveryNumber", ref fReservationOfOrderDeliveryNumber, value); }
        }
        #endregion

        #region Association
        /// <summary>
        /// GetCollection loads the related rows lazily on first access; the string must match the
        /// property name, and the association name must match the one on the referencing class.
        /// </summary>
        [Association("ProductionOrderTrashReferencesProductionInventoryItem")]
        public XPCollection<ProductionOrderTrash> ProductionOrderTrashes
        {
            get
            {
                return GetCollection<ProductionOrderTrash>("ProductionOrderTrashes");
            }
        }

        [Association("ProductionOrderBOMReferencesProductionInventoryItem")]
        public XPCollection<ProductionOrderBOM> ProductionOrderBOMs
        {
            get
            {
                return GetCollection<ProductionOrderBOM>("ProductionOrderBOMs");
            }
        }

        [Association("ProductionReceiptTrashReferencesProductionInventoryItem")]
        public XPCollection<ProductionReceiptTrash> ProductionReceiptTrashes
        {
            get
            {
                return GetCollection<ProductionReceiptTrash>("ProductionReceiptTrashes");
            }
        }

        /// <summary>
        /// Unlike Receipts, this association holds every receipt that references the item, whatever
        /// its status.
        /// </summary>
        [Association("ProductionReceiptReferencesProductionInventoryItem")]
        public XPCollection<ProductionReceipt> ProductionReceipts
        {
            get
            {
                return GetCollection<ProductionReceipt>("ProductionReceipts");
            }
        }


        [Association("ProductionOrderReferencesProductionInventoryItem")]
        public XPCollection<ProductionOrder> ProductionOrders
        {
            get
            {
                return GetCollection<ProductionOrder>("ProductionOrders");
            }
        }

        [Association("ProductionReceiptBOMReferencesProductionInventoryItem")]
        public XPCollection<ProductionReceiptBOM> ProductionReceiptBOMs
        {
            get
            {
                return GetCollection<ProductionReceiptBOM>("ProductionReceiptBOMs");
            }
        }




        [Association("ProductionPlanDemandReferencesProductionInventoryItem")]
        public XPCollection<ProductionPlanDemand> ProductionPlanDemands
        {
            get
            {
                return GetCollection<ProductionPlanDemand>("ProductionPlanDemands");
            }
        }
        #endregion
    }
}
