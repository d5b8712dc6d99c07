/*
 * Holds extra production data for an item identified by HMID: physical dimensions, delivery lead
 * time, serial and lot switches, a sequence pattern, quantity precision, a default receipt, an
 * item group and traceability flags. Persistent members map to columns of this object's table. The
 * NonPersistent members (code, name, unit, price, barcode, supplier, minimum and maximum stock,
 * and the active flag) exist only in memory for other code to fill. Deferred deletion is off, so
 * deleting removes the row instead of marking it.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public partial class ProductionItemAttributes : XPCustomObject
    {
        #region Attributes

        /// <summary>
        /// The key sits on a private field mapped to column HMID; Key(true) has XPO generate it
        /// when a new row is first saved.
        /// </summary>
        [Key(true), Persistent("HMID")]
        int fHMID;

        /// <summary>
        /// Read-only view of the key. PersistentAlias makes criteria and sorting on HMID resolve to
        /// the key column, so queries can use the public name even though the property has no
        /// setter.
        /// </summary>
        [DisplayName("Identyfikator towaru z HM"), PersistentAlias("fHMID")]
        public int HMID
        {
            get { return fHMID; }
        }

        /// <summary>
        /// Weight, volume and the three dimensions all use decimal(28,5): up to 28 digits in total,
        /// 5 of them after the decimal point.
        /// </summary>
        decimal fWeight;
        [DbType("decimal(28,5)")]
        public decimal Weight
        {
            get { return fWeight; }
            set { SetPropertyValue("Weight", ref fWeight, value); }
        }

        decimal fVolume;
        [DbType("decimal(28,5)")]
        public decimal Volume
        {
            get { return fVolume; }
            set { SetPropertyValue("Volume", ref fVolume, value); }
        }

        decimal fWidth;
        [DbType("decimal(28,5)")]
        public decimal Width
        {
            get { return fWidth; }
            set { SetPropertyValue("Width", ref fWidth, value); }
        }

        decimal fLength;
        [DbType("decimal(28,5)")]
        public decimal Length
        {
            get { return fLength; }
            set { SetPropertyValue("Length", ref fLength, value); }
        }

        decimal fHeight;
        [DbType("decimal(28,5)")]
        public decimal Height
        {
            get { return fHeight; }
            set { SetPropertyValue("Height", ref fHeight, value); }
        }

        int fDeliveryDays;
        public int DeliveryDays
        {
            get { return fDeliveryDays; }
            set { SetPropertyValue("DeliveryDays", ref fDeliveryDays, value); }
        }

        bool fEnableSerialNumbers;
        public bool EnableSerialNumbers
        {
            get { return fEnableSerialNumbers; }
            set { SetPropertyValue("EnableSerialNumbers", ref fEnableSerialNumbers, value); }
        }

        bool fEnableLotNumbers;
        public bool EnableLotNumbers
        {
            get { return fEnableLotNumbers; }
            set { SetPropertyValue("EnableLotNumbers", ref fEnableLotNumbers, value); }
        }

        string fSequencePattern;
        [Size(50)]
        public string SequencePattern
        {
            get { return fSequencePattern; }
            set { SetPropertyValue("SequencePattern", ref fSequencePattern, value); }
        }

        /// <summary>
        /// Nullable, so a missing default receipt is stored as NULL rather than 0.
        /// </summary>
        int? fDefaultReceipt;
        public int? DefaultReceipt
        {
            get { return fDefaultReceipt; }
            set { SetPropertyValue("DefaultReceipt", ref fDefaultReceipt, value); }
        }

        QuantityPrecision fQTYPrecision;
        public QuantityPrecision QTYPrecision
        {
            get { return fQTYPrecision; }
            set { SetPropertyValue("QTYPrecision", ref fQTYPrecision, value); }
        }

        ProductionInventoryItemGroup fItemGroup;
        /// <summary>
        /// Plain reference stored as column ItemGroupID with no association, so the group class
        /// gets no back collection from here.
        /// </summary>
        [Persistent("ItemGroupID")]
        public ProductionInventoryItemGroup ItemGroup
        {
            get { return fItemGroup; }
            set { SetPropertyValue("ItemGroup", ref fItemGroup, value); }
        }

        string fItemCode;
        /// <summary>
        /// Not saved, so the Size attribute creates no column, and the value lasts only as long as
        /// this object instance.
        /// </summary>
        [NonPersistent, Size(50)]
        public string ItemCode
        {
            get { return fItemCode; }
            set { SetPropertyValue("ItemCode", ref fItemCode, value); }
        }

        string fItemName;
        [NonPersistent, Size(SizeAttribute.Unlimited), DisplayName("Nazwa towaru")]
        public string ItemName
        {
            get { return fItemName; }
            set { SetPropertyValue("ItemName", ref fItemName, value); }
        }

        string fUoM;
        [NonPersistent, Size(30)]
        public string UoM
        {
            get { return fUoM; }
            set { SetPropertyValue("UoM", ref fUoM, value); }
        }

        decimal fPrice;
        [NonPersistent, DbType("decimal(28,5)")]
        public decimal Price
        {
            get { return fPrice; }
            set { SetPropertyValue("Price", ref fPrice, value); }
        }

        string fBarcode;
        [NonPersistent, Size(150)]
        public string Barcode
        {
            get { return fBarcode; }
            set { SetPropertyValue("Barcode", ref fBarcode, value); }
        }

        /// <summary>
        /// Typed as a string with no length limit given.
        /// </summary>
        string fSupplierID;
        [NonPersistent]
        public string SupplierID
        {
            get { return fSupplierID; }
            set { SetPropertyValue("SupplierID", ref fSupplierID, value); }
        }

        decimal fItemMin;
        [NonPersistent, DbType("decimal(28,5)")]
        public decimal ItemMin
        {
            get { return fItemMin; }
            set { SetPropertyValue("ItemMin", ref fItemMin, value); }
        }

        decimal fItemMax;
        [NonPersistent, DbType("decimal(28,5)")]
        public decimal ItemMax
        {
            get { return fItemMax; }
            set { SetPropertyValue("ItemMax", ref fItemMax, value); }
        }
        bool fActive;
        [NonPersistent]
        public bool Active
        {
            get { return fActive; }
            set { SetPropertyValue("Active", ref fActive, value); }
        }

        bool fTraceability;
        /// <summary>
        /// ColumnDefaultValue sets the database column default, so when a schema update adds this
        /// column to an existing table, the old rows read as false.
        /// </summary>
        [ColumnDefaultValue(false)]
        public bool Traceability
        {
            get { return fTraceability; }
            set { SetPropertyValue("Traceability", ref fTraceability, value); }
        }
        bool fReservationOfOrderDeliveryNumber;
        /// <summary>
        /// Persisted with no column default given, unlike Traceability.
        /// </summary>
        public bool ReservationOfOrderDeliveryNumber
        {
            get { return fReservationOfOrderDeliveryNumber; }
            set { SetPropertyValue("ReservationOfOrderDeliveryNumber", ref fReservationOfOrderDeliveryNumber, value); }
        }

        #endregion

        #region Constructors

        public ProductionItemAttributes(Session session)
            : base(session)
        {
        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        #endregion
    }
}
