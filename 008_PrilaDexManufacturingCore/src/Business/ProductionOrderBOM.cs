/*
 * Represents one material line of a production order's bill of materials, stored through
 * DevExpress XPO. A new line takes a default source site from system parameters. Saving checks
 * that the item and source site are set and then also saves the parent order. Deleting is refused
 * once any quantity has been issued or recorded. The quantity properties come from the parent
 * order and this line's per-unit quantity, and QTYIssued, IssuedMaterialsValue and CurrentStock
 * query the database on every read.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Interfaces;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionOrderBOM : XPCustomObject
    {
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // The parameter is read up to three times; when it is null or not positive, SourceSite
            // stays unset and Validate will reject the save. The (int) cast throws if the stored
            // parameter is not a boxed int.
            if (Globals.GetSystemParameters(Module.Defs.ParametersDefaultSourceSiteID) != null && (int)Globals.GetSystemParameters(Module.Defs.ParametersDefaultSourceSiteID) > 0)
            {
                // The site is loaded in this object's own session so the reference belongs to the
                // same unit of work; if no site has that key, XPO returns null.
                this.SourceSite = (ProductionSites)Session.GetObjectByKey(typeof(ProductionSites), (int)Globals.GetSystemParameters(Module.Defs.ParametersDefaultSourceSiteID));
            }
        }

        [DelayedAttribute()]
        public decimal CurrentStock
        {
            get
            {
                // Returns 0 instead of querying when either the site or the item is missing, so a
                // half-filled line shows no stock rather than failing.
                if(SourceSite != null && Item != null)
                {
                    return Inventory.GetCurrentStock(Session, Item.HMID, SourceSite.ID);
                }
                return 0;
            }
        }

        public decimal CalculatedQTYToGet
        {
            get
            {
                // Requires Order to be set, because reading MaterialFlushMethod on a null Order
                // throws.
                if (Order.MaterialFlushMethod == MaterialFlushMethod.Auto)
                {
                    // Auto flush scales the order's quantity by the per-unit quantity; for example
                    // QTYToGet 12 and UnitQTY 0.125 gives 1.5, then 1.50001, which rounds to 1.5.
                    // The added 0.00001 turns a value like 0.33335 into 0.33336, so it rounds up
                    // to 0.3334 whatever midpoint rule Round uses.
                    return Convert.ToDecimal(Evaluate("Round([Order.QTYToGet] * [UnitQTY] + 0.00001, 4)"));
                }
                else
                {
                    // In other flush modes the result comes from the non-persistent
                    // QTYRequiredToGet, so it is only what a caller set on this instance and reads
                    // 0 after the line is reloaded.
                    return Convert.ToDecimal(Evaluate("Round([QTYRequiredToGet] + 0.00001, 4)"));
                }
            }

        }
        protected override void OnDeleting()
        {
            // QTYIssued runs a database query here, so deleting costs a round trip; throwing
            // aborts the deletion before base.OnDeleting runs.
            if(QTYIssued > 0 || QTYReal > 0)
            {
                throw new ValidationError("Pozycja została użyta w zleceniu. Operacja przerwana. ");
            }
            base.OnDeleting();
        }

        /// <summary>
        /// Holds the message from the most recent failed Validate call; OnSaving reads it to build
        /// the exception.
        /// </summary>
        [NonPersistent]

        public string ValidationMessage = "";
        /// <summary>
        /// The item is checked first because the missing-site message reads Item.ItemCode, which
        /// would throw if Item were null.
        /// </summary>
        bool Validate()
        {
            ValidationMessage = "";

           if (
                Item == null)
            {
                ValidationMessage = "Brak towaru w pozycji BOM";
                return false;
            }

            if (SourceSite == null)
            {
                ValidationMessage = $"Brak wskazanego magazynu źródłowego w BOM dla kodu { Item.ItemCode }";
                return false;
            }

            return true;

        }


        protected override void OnSaving()
        {
            
            base.OnSaving();
            // Deleted objects skip validation so a line with no item or site can still be removed.
            if (!IsDeleted)
            {

                // A failed check throws and stops the whole save. A valid line also saves its
                // parent Order, which therefore must be set.
                if (!Validate())
                {
                    throw new ValidationError(ValidationMessage);
                }
                ((Session)Session).Save((object)Order);

            }
        }

        public void IncreaseRealQTY(decimal qty)
        {
        }

        public void ChangeRealQTY(decimal qty)
        {
        }

        [DisplayName("Suma ilości wydanej do zlecenia")]
        public decimal QTYIssued
        {
            get
            {
                // Sums QTYProduced from the view rows for this line's ID; isnull turns an empty
                // set into 0. An unsaved line still has ID 0 and queries with that value.
                object obj = Session.ExecuteScalar(
$@"select isnull(sum(infoQty.QTYProduced),0) as Qty
                                                      from(
                                                      select QTYProduced from mf.vBOMQTYProduced where ProductionLineID={ID}
                                                      ) as infoQty");
                if (obj == null)
                    return 0;

                decimal result;
                // The scalar is parsed through its string form, and any value that does not parse
                // gives 0 instead of an exception.
                if (decimal.TryParse(obj.ToString(), out result))
                    return result;

                return 0;
            }
        }

        [DisplayName("Wartość wydanych do zlecenia materiałów")]
        public decimal IssuedMaterialsValue
        {
            get
            {
                // Only issued documents of kind Issue or IssueCorrection for this line and order
                // are counted; the three fields are pulled into memory and summed on the client.
                var selectitems =
                Session.Query<ProductionInventoryDoc>().
                Where(x => 
                x.Order.ID == Order.ID 
                && x.BOMLineID == ID 
                && (x.StockDocKind == StockDocKind.Issue || x.StockDocKind == StockDocKind.IssueCorrection)
                && x.DocStatus == StockDocStatus.Issued)
                 .Select(x =>new { x.QTY, x.PriceDeliverys, x.PriceAfterCorrection}).ToList();

                // When the parameter is true, quantities are valued at the delivery price; for
                // example 5 at 2.00 plus a correction of -1 at 2.00 gives 8.00. The (bool) cast
                // throws if the parameter is null.
                if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersDisableStockPriceUpdateOnOrderClose))
                    return selectitems.Sum(x => x.QTY * x.PriceDeliverys);
                else
                {
                    // Otherwise the corrected price is used, and documents with no corrected price
                    // add 0.
                    return selectitems.Sum(x => x.QTY * (x.PriceAfterCorrection ?? 0));
                }
            }
        }

        #region Właściwości Linków
        public List<ProductionInventoryDelivery> ProductionInventoryDeliveries { get; set; }

        #endregion

        #region Właściwości persistent
        private decimal fQTYRequiredToGet;
        /// <summary>
        /// Not stored in the database; it only feeds CalculatedQTYToGet in non-auto flush mode.
        /// </summary>
        [NonPersistent()]
        [DisplayName("Ilość do pobrania")]
        public decimal QTYRequiredToGet
        {
            get
            {
                return this.fQTYRequiredToGet;
            }
            set
            {
                base.SetPropertyValue<decimal>("QTYRequiredToGet", ref this.fQTYRequiredToGet, value);
            }
        }

        private int fID;
        /// <summary>
        /// The database generates the key value on insert.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get
            {
                return this.fID;
            }
            set
            {
                base.SetPropertyValue<int>("ID", ref this.fID, value);
            }
        }

        private ProductionOrder fOrder;
        [Persistent("OrderID")]
        [Association("ProductionOrderBOMReferencesProductionOrder")]
        public ProductionOrder Order
        {
            get
            {
                return this.fOrder;
            }
            set
            {
                base.SetPropertyValue<ProductionOrder>("Order", ref this.fOrder, value);
            }
        }

        private ProductionInventoryItem fItem;
        [Persistent("ItemID")]
        [Association("ProductionOrderBOMReferencesProductionInventoryItem")]
        public ProductionInventoryItem Item
        {
            get
            {
                return this.fItem;
            }
            set
            {
                base.SetPropertyValue<ProductionInventoryItem>("Item", ref this.fItem, value);
            }
        }

        private ProductionReceipt fReceipt;
        [Persistent("ReceiptID")]
        public ProductionReceipt Receipt
        {
            get
            {
                return this.fReceipt;
            }
            set
            {
                base.SetPropertyValue<ProductionReceipt>("Receipt", ref this.fReceipt, value);
            }
        }



        private int fItemType;
        public int ItemType
        {
            get
            {
                return this.fItemType;
            }
            set
            {
                base.SetPropertyValue<int>("ItemType", ref this.fItemType, value);
            }
        }


        private decimal fQTYPlanned;
        /// <summary>
        /// Planned quantity is stored with ten decimal places, while the other quantities here use
        /// five.
        /// </summary>
        [DbType("decimal(28,10)")]
        public decimal QTYPlanned
        {
            get
            {
                return this.fQTYPlanned;
            }
            set
            {
                base.SetPropertyValue<decimal>("QTYPlanned", ref this.fQTYPlanned, value);

            }
        }

        private decimal fQTYReal;
        [DbType("decimal(28,5)")]
        public decimal QTYReal
        {
            get
            {
                return this.fQTYReal;
            }
            set
            {
                base.SetPropertyValue<decimal>("QTYReal", ref this.fQTYReal, value);

            }
        }

        private decimal fUnitQTY;
        [DbType("decimal(28,5)")]
        public decimal UnitQTY
        {
            get
            {
                return this.fUnitQTY;
            }
            set
            {
                base.SetPropertyValue<decimal>("UnitQTY", ref this.fUnitQTY, value);
            }
        }

        private string fItemUoM;
        [Size(20)]
        public string ItemUoM
        {
            get
            {
                return this.fItemUoM;
            }
            set
            {
                base.SetPropertyValue<string>("ItemUoM", ref this.fItemUoM, value);
            }
        }

        private ProductionSites fSourceSite;
        [Persistent("SourceSiteID")]
        [Association("ProductionOrderBOMReferencesProductionSites")]
        [Size(20)]
        public ProductionSites SourceSite
        {
            get
            {
                return this.fSourceSite;
            }
            set
            {
                base.SetPropertyValue<ProductionSites>("SourceSite", ref this.fSourceSite, value);
            }
        }


        private ProductionOrder fChildOrder;
        [Persistent("ChildOrderID")]
        [DisplayName("Podzlecenie na dany półprodukt")]
        public ProductionOrder ChildOrder
        {
            get
            {
                return this.fChildOrder;
            }
            set
            {
                base.SetPropertyValue<ProductionOrder>("ChildOrder", ref this.fChildOrder, value);
            }

        }

        private int fLP;
        public int LP
        {
            get
            {
                return this.fLP;
            }
            set
            {
                base.SetPropertyValue<int>("LP", ref this.fLP, value);
            }
        }

        private decimal fUnitPrice;
        [DbType("decimal(28,5)")]
        public decimal UnitPrice
        {
            get
            {
                return this.fUnitPrice;
            }
            set
            {
                base.SetPropertyValue<decimal>("UnitPrice", ref this.fUnitPrice, value);
            }
        }

        private string fStatus;
        [Size(50)]
        public string Status
        {
            get
            {
                return this.fStatus;
            }
            set
            {
                base.SetPropertyValue<string>("Status", ref this.fStatus, value);
            }
        }

        private string fComments;
        [Size(-1)]
        public string Comments
        {
            get
            {
                return this.fComments;
            }
            set
            {
                base.SetPropertyValue<string>("Comments", ref this.fComments, value);
            }
        }

        private decimal fQTYRequiredToReturn;
        [NonPersistent()]
        [DbType("decimal(28,5)")]
        [DisplayName("Ilość do zwrotu")]
        public decimal QTYRequiredToReturn
        {
            get
            {
                return this.fQTYRequiredToReturn;
            }
            set
            {
                base.SetPropertyValue<decimal>("QTYRequiredToReturn", ref this.fQTYRequiredToReturn, value);
            }
        }

        /// <summary>
        /// The alias lets XPO use this value in criteria. For example, QTYProduced 40 and UnitQTY
        /// 0.25 gives a nominal quantity of 10.
        /// </summary>
        [DisplayName("Ilość nominalna")]
        [PersistentAlias("[Order.QTYProduced] * [UnitQTY]")]
        public decimal QTYNominal
        {
            get
            {
                return (decimal)EvaluateAlias("QTYNominal");
            }
        }
        private ProductionOrderOperation fOrderOperation;
        [Persistent("OrderOperationID")]
        [Association("ProductionOrderBOMReferencesProductionOrderOperation")]
        public ProductionOrderOperation OrderOperation
        {
            get
            {
                return this.fOrderOperation;
            }
            set
            {
                base.SetPropertyValue<ProductionOrderOperation>("OrderOperation", ref this.fOrderOperation, value);
            }
        }

        private ProductionInventoryItem fSubstitutes;
        /// <summary>
        /// Maps to the IdTwBase column and points to another inventory item record.
        /// </summary>
        [Persistent("IdTwBase")]
        public ProductionInventoryItem Substitutes
        {
            get
            {
                return this.fSubstitutes;
            }
            set
            {
                base.SetPropertyValue<ProductionInventoryItem>("Substitutes", ref this.fSubstitutes, value);
            }
        }

        #endregion

        #region konstruktor
        public ProductionOrderBOM(Session session) : base(session) { }
        #endregion
    }



}
