/*
 * Represents one bill-of-materials line of a production receipt, stored through XPO: an inventory
 * item taken from a source site in a given quantity and at a given price, which can be tied to a
 * routing operation line. On construction the source site is preset from a system parameter. Each
 * save of a line that is not being deleted first drops a link to a deleted operation line, then
 * requires Validate to pass or throws ValidationError. Read-only properties get stock figures from
 * the inventory and receipt services, and calculation quantities and values from the parent
 * receipt's QTYToMake, including scrap and the item's quantity precision.
 */
using System;
using System.Drawing;

using DevExpress.Xpo;

using Symfonia.Common.Defs;

using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Integration.Exceptions;
using PrilaDex.Manufacturing.Module;


namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With deferred deletion off, XPO removes the row on delete instead of marking it as deleted
    /// and keeping it.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionReceiptBOM : XPCustomObject
    {
        public ProductionReceiptBOM(Session session) : base(session) { }

        private Int32 fID;
        private ProductionReceipt fReceipt;
        private Int32 fLP;
        private ProductionInventoryItem fItem;
        private String fDescription;
        private Int32 fSequence;
        private Decimal fItemQTY;
        private String fItemUoM;
        private Decimal fItemPrice;
        private ProductionSites fSourceSite;
        private String fComments;
        private String fTools;
		private ProductionTool fToolID;
		private ProductionReceiptOperation fOperationLine;
        private Int32 fScrapPercentage;
        private ProductionReceipt fDefaultReceipt;
        /// <summary>
        /// Filled by Validate with the first failed rule, or left empty when the line passes;
        /// OnSaving puts it into the thrown ValidationError.
        /// </summary>
        [NonPersistent] public String ValidationMessage = "";

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Int32 systParamID = 0;
            // TryParse leaves systParamID at 0 when the parameter is missing or not an integer.
            // XPO returns null when no site has the key, and Validate then rejects the line.
            int.TryParse(Globals.GetSystemParameters(Module.Defs.ParametersDefaultSourceSiteID)?.ToString(), out systParamID);
            SourceSite = (ProductionSites)Session.GetObjectByKey(typeof(ProductionSites), systParamID, true);
        }

        /// <summary>
        /// Rules are checked in a fixed order and only the first failure is reported. For example,
        /// with an item and site set, ItemQTY 0 and ItemPrice -1, only the quantity message is
        /// produced. A zero price and zero scrap both pass.
        /// </summary>
        public Boolean Validate()
        {
            this.ValidationMessage = "";
            if (this.Item == null)
            {
                this.ValidationMessage = "Brak towaru w pozycji BOM";
                return false;
            }
            else if (this.SourceSite == null)
            {
                this.ValidationMessage = String.Format("Brak wskazanego magazynu źródłowego w BOM dla kodu {0}", this.Item.ItemCode);
                return false;
            }
            else if (this.ItemQTY <= 0)
            {
                this.ValidationMessage = String.Format("Nieprawidłowa ilość w BOM dla kodu {0}", this.Item.ItemCode);
                return false;
            }
            else if (this.ItemPrice < 0)
            {
                this.ValidationMessage = String.Format("Nieprawidłowa cena w BOM dla kodu {0}", this.Item.ItemCode);
                return false;
            }
            else if (this.ScrapPercentage < 0)
            {
                this.ValidationMessage = String.Format("Nieprawidłowy procent strat w BOM dla kodu {0}", this.Item.ItemCode);
                return false;
            }
            else return true;
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            // A linked operation line deleted in the same session is detached here, so the row is
            // not saved with a link to a removed operation.
            if (this.OperationLine != null && this.OperationLine.IsDeleted)
            {
                this.OperationLine = null;
            }
            // Deleted lines skip validation, so an incomplete line can still be removed.
            if (!this.IsDeleted)
            {
                if (!this.Validate())
                {
                    throw new ValidationError(this.ValidationMessage);
                }
            }
        }

        [Delayed]
        public Decimal CurrentStock
        {
            get
            {
                // Returns 0 while XPO is loading the object or when the item or site is not set,
                // so no stock query runs for an incomplete line or during a load.
                return !this.IsLoading && this.Item != null && this.SourceSite != null ? Inventory.GetCurrentStock(this.Session, this.Item.HMID, this.SourceSite.ID) : 0;
            }
        }

        [Delayed]
        public Decimal CurrentOrdersRequirements
        {
            get
            {
                return !this.IsLoading && this.Item != null && this.SourceSite != null ? Inventory.GetItemQTYsRequiredForOrders(this.Session, this.Item.HMID, this.SourceSite.ID) : 0;
            }
        }

        [Delayed]
        public Decimal CurrentManufacturedItemQTYs
        {
            get
            {
                // Unlike the two stock properties above, this one has no IsLoading check; it
                // returns 0 only when the item or site is missing.
                if(this.Item != null && this.SourceSite != null)
                    return Services.Receipt.GetManufacturedItemQTYs(this.Session, this.Item.HMID, this.SourceSite.ID);
                return 0;
            }
            
        }

        [Key(true)]
        public Int32 ID
        {
            get { return this.fID; }
            set { SetPropertyValue<Int32>("ID", ref this.fID, value); }
        }

        [Association("ProductionReceiptBOMReferencesProductionReceipt"), Persistent("ReceiptID")]
        public ProductionReceipt Receipt
        {
            get { return this.fReceipt; }
            set { SetPropertyValue<ProductionReceipt>("Receipt", ref this.fReceipt, value); }
        }

        public Int32 LP
        {
            get { return this.fLP; }
            set { SetPropertyValue<Int32>("LP", ref this.fLP, value); }
        }

        [Association("ProductionReceiptBOMReferencesProductionInventoryItem"), Persistent("ItemID")]
        [DisplayName("Pozycja magazynowa")]
        public ProductionInventoryItem Item
        {
            get { return this.fItem; }
            set { SetPropertyValue<ProductionInventoryItem>("Item", ref this.fItem, value); }
        }

        [Size(200), DisplayName("Opis")]
        public String Description
        {
            get { return this.fDescription; }
            set { SetPropertyValue<String>("Description", ref this.fDescription, value); }
        }

        public Int32 Sequence
        {
            get { return this.fSequence; }
            set { SetPropertyValue<Int32>("Sequence", ref this.fSequence, value); }
        }

        /// <summary>
        /// Quantities keep 10 decimal places in the database, while the price keeps 5.
        /// </summary>
        [DbType("decimal(28,10)"), DisplayName("Ilość")]
        public Decimal ItemQTY
        {
            get { return this.fItemQTY; }
            set { SetPropertyValue<Decimal>("ItemQTY", ref this.fItemQTY, value); }
        }

        [Size(20), DisplayName("JM")]
        public String ItemUoM
        {
            get { return this.fItemUoM; }
            set { SetPropertyValue<String>("ItemUoM", ref this.fItemUoM, value); }
        }

        [DevExpress.Xpo.DisplayName("Cena"), DbType("decimal(28,5)")]
        public Decimal ItemPrice
        {
            get { return this.fItemPrice; }
            set { SetPropertyValue<Decimal>("ItemPrice", ref this.fItemPrice, value); }
        }

        [Association("ProductionReceiptBOMReferencesProductionSites"), Persistent("SourceSiteID")]
        [DevExpress.Xpo.DisplayName("Magazyn")]
        public ProductionSites SourceSite
        {
            get { return this.fSourceSite; }
            set { SetPropertyValue<ProductionSites>("SourceSite", ref this.fSourceSite, value); }
        }

        [Size(-1)]
        public String Comments
        {
            get { return this.fComments; }
            set { SetPropertyValue<String>("Comments", ref this.fComments, value); }
        }

        [Size(-1)]
        public String Tools
        {
            get { return this.fTools; }
            set { SetPropertyValue<String>("Tools", ref this.fTools, value); }
        }

        [DevExpress.Xpo.DisplayName("Narzędzia")]
        public ProductionTool ToolID
        {
            get { return this.fToolID; }
            set { SetPropertyValue<ProductionTool>("ToolID", ref this.fToolID, value); }
        }

        /// <summary>
        /// The image is delayed, so XPO reads it from the database only on first access;
        /// ImageValueConverter stores it as bytes.
        /// </summary>
        [ValueConverter(typeof(DevExpress.Xpo.Metadata.ImageValueConverter)), Size(-1), MemberDesignTimeVisibility(true), Delayed(true)]
        public Image Picture
        {
            get { return this.GetDelayedPropertyValue<Image>("Picture"); }
            set { this.SetDelayedPropertyValue<Image>("Picture", value); }
        }

        [Association("ProductionReceiptBOMReferencesProductionReceiptOperation"), Persistent("OperationLineID")]
        public ProductionReceiptOperation OperationLine
		{
            get { return this.fOperationLine; }
            set { SetPropertyValue<ProductionReceiptOperation>("OperationLine", ref this.fOperationLine, value); }
        }
        /// <summary>
        /// A whole-number percentage added on top of ItemQTY in CalculationScrapQTY; for example, 5
        /// adds 5%. Validate rejects negative values.
        /// </summary>
        public Int32 ScrapPercentage
        {
            get { return this.fScrapPercentage; }
            set { SetPropertyValue<Int32>("ScrapPercentage", ref this.fScrapPercentage, value); }
        }

        public ProductionReceipt DefaultReceipt
        {
            get { return this.fDefaultReceipt; }
            set { SetPropertyValue<ProductionReceipt>("DefaultReceipt", ref this.fDefaultReceipt, value); }
        }

        /// <summary>
        /// Obliczona wartość pozycji BOM.
        /// </summary>
        [PersistentAlias("[ItemQTY] * [ItemPrice]")]
        [DisplayName("Wartość")]
        public Decimal ItemValue
        {
            get
            {
                // EvaluateAlias computes ItemQTY × ItemPrice in memory, for example 2.5 × 4.00 =
                // 10.00. If evaluation throws, Decimal.MaxValue is returned instead.
                try
                {
                    return (Decimal)this.EvaluateAlias("ItemValue");
                }
                catch (Exception)
                {
                    return Decimal.MaxValue;
                }
            }
        }

        [DisplayName("Ilość do kalkulacji")]
        public Decimal CalculationQTY
        {
            get
            {
                try
                {
                    // Without a receipt the factor is 1, so the result is just ItemQTY. With
                    // QTYToMake 10 and ItemQTY 0.25 it is 2.5. A decimal overflow throws and is
                    // caught as Decimal.MaxValue.
                    return (Receipt?.QTYToMake ?? 1) * this.ItemQTY;
                }
                catch (Exception)
                {
                    return Decimal.MaxValue;
                }
            }
        }

        [DisplayName("Wartość do kalkulacji")]
        public Decimal CalculationValue
        {
            get
            {
                try
                {
                    // Builds on CalculationQTY, for example 2.5 × 4.00 = 10.00. An overflow in the
                    // product is caught and reported as Decimal.MaxValue.
                    return this.CalculationQTY * this.ItemPrice;
                }
                catch (Exception)
                {
                    return Decimal.MaxValue;
                }
            }
        }

        /// <summary>
        /// When the item's precision is above 0, the scrap part ItemQTY × ScrapPercentage / 100 is
        /// rounded to that many decimals before scaling. For example, ItemQTY 2, scrap 5, precision
        /// 2 and QTYToMake 10 give 10 × (2 + 0.10) = 21. With precision 0 the whole product is
        /// rounded up: ItemQTY 3, scrap 10 and QTYToMake 7 give Ceiling(23.1) = 24.
        /// </summary>
        [PersistentAlias("Iif(ToInt([Item.QTYPrecision]) > 0, [Receipt.QTYToMake] * ([ItemQTY] + Round([ItemQTY] * [ScrapPercentage] / 100, ToInt([Item.QTYPrecision]))), Ceiling([Receipt.QTYToMake] * ([ItemQTY] + [ItemQTY] * [ScrapPercentage] / 100)))")]
        [DisplayName("Ilość do kalkulacji uwzględniając straty")]
        public Decimal CalculationScrapQTY
        {
            get
            {
                try
                {
                    // Evaluated in memory from the expression above; any exception during
                    // evaluation yields Decimal.MaxValue.
                    return (Decimal)this.EvaluateAlias("CalculationScrapQTY");
                }
                catch (Exception)
                {
                    return Decimal.MaxValue;
                }
            }
        }
	}
}
