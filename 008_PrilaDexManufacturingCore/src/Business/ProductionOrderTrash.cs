/*
 * A persistent waste line of a production order: the item, its planned and per-unit quantities,
 * the destination warehouse and a unit price. The real quantity is summed from linked inventory
 * documents that pass a filter; the nominal quantity is UnitQTY times the order's produced
 * quantity, and each quantity is priced by UnitPrice. Before a save, OnSaving validates objects
 * that are not being deleted and throws a ValidationError when the item or destination site is
 * missing, leaving the reason in ValidationMessage. QTYToPut is a value held only in memory.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;
using DevExpress.Xpo.DB;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Odpad z produkcji
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionOrderTrash : XPCustomObject
    {

        #region members
        int fID;
        private ProductionOrder fOrder;
        private int fLP;
        private ProductionInventoryItem fItem;
        private decimal fQTYPlanned;
        private decimal fUnitQTY;
        private string fItemUoM;
        private ProductionSites fDestSite;
        private decimal fUnitPrice;
        private string fStatus;
        private string fComments;

        //nonpers
        public string ValidationMessage = "";
        /// <summary>
        /// Backs QTYToPut, which is never written to the database.
        /// </summary>
        private decimal fQTYToPut;

        #endregion
        #region Constructors

        public ProductionOrderTrash(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
        #endregion

        /// <summary>
        /// Suma ilości przyjętej ze zlecenia
        /// </summary>
        [DisplayName("Suma ilości przyjętej ze zlecenia")]
        public decimal QTYReal
        {
            get
            {
                // Reading Count loads the linked documents; with none linked the method returns
                // zero without evaluating the expression.
                if(ProductionInventoryDocs.Count == 0)
                 return decimal.Zero;

                //przyjecie z produkcji odpadu 75
                return Convert.ToDecimal(Evaluate("ProductionInventoryDocs[(StockDocKind = 74 OR StockDocKind = 75) AND IsTrash = 1 AND DocStatus = 10].Sum(QTY)"));
            }
        }

        /// <summary>
        /// Returns false on the first failed check and leaves the reason in ValidationMessage for
        /// the caller.
        /// </summary>
        private bool Validate()
        {
            // Cleared on every call so that a message from an earlier failed save does not outlive
            // a later successful check.
            ValidationMessage = "";
            if (Item == null)
            {
                ValidationMessage = "Brak towaru w pozycji odpadu";
                return false;
            }

            // Checked after Item, so the message can read Item.ItemCode knowing Item is not null.
            if(DestSite == null)
            {
                ValidationMessage = string.Format("Brak wskazanego magazynu docelowego w odpadach dla kodu {0}", Item.ItemCode);
                return false;
            }           
            return true;
        }

        protected override void OnSaving()
        {
            // Deleted objects skip validation, so an incomplete waste line can still be removed.
            if (!IsDeleted)
            {
                if (!Validate())
                {
                    // Thrown before base.OnSaving, so the failing line is not saved.
                    throw new ValidationError(ValidationMessage);
                }
            }

            base.OnSaving();
        }

        #region Properities

        [Key(AutoGenerate = true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue("ID", ref fID, value); }
        }

        [Persistent("OrderID")]
        [Association("ProductionOrderTrashReferencesProductionOrder")]
        public ProductionOrder Order
        {
            get { return fOrder; }
            set { SetPropertyValue("Order", ref fOrder, value); }
        }
        public int LP
        {
            get { return fLP; }
            set { SetPropertyValue("LP", ref fLP, value); }
        }

        /// <summary>
        /// Hidden from design-time member lists; still persisted in ItemID.
        /// </summary>
        [Persistent("ItemID")]
        [Association("ProductionOrderTrashReferencesProductionInventoryItem")]
        [MemberDesignTimeVisibility(false)]
        public ProductionInventoryItem Item
        {
            get { return fItem; }
            set { SetPropertyValue("Item", ref fItem, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal QTYPlanned
        {
            get { return fQTYPlanned; }
            set { SetPropertyValue("QTYPlanned", ref fQTYPlanned, value); }
        }

        [DbType("decimal(28,5)")]
        public decimal UnitQTY
        {
            get { return fUnitQTY; }
            set { SetPropertyValue("UnitQTY", ref fUnitQTY, value); }
        }
        [Size(20)]
        public string ItemUoM
        {
            get { return fItemUoM; }
            set { SetPropertyValue("ItemUoM", ref fItemUoM, value); }
        }

        [Persistent("DestSiteID")]
        [Association("ProductionOrderTrashReferencesProductionSites")]
        public ProductionSites DestSite
        {
            get { return fDestSite; }
            set { SetPropertyValue("DestSite", ref fDestSite, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal UnitPrice
        {
            get { return fUnitPrice; }
            set { SetPropertyValue("UnitPrice", ref fUnitPrice, value); }
        }

        [Size(20)]
        public string Status
        {
            get { return fStatus; }
            set { SetPropertyValue("Status", ref fStatus, value); }
        }

        /// <summary>
        /// Unlimited size maps to a text column with no length limit.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Comments
        {
            get { return fComments; }
            set { SetPropertyValue("Comments", ref fComments, value); }
        }

        /// <summary>
        /// E.g. UnitPrice 3 and QTYReal 10 give 30; QTYReal is a C# property, so this alias reads
        /// it through the object rather than from a stored column.
        /// </summary>
        [DisplayName("Wartość")]
        [PersistentAlias("[UnitPrice] * [QTYReal]")]
        public decimal RealValue
        {
            get { return Convert.ToDecimal(EvaluateAlias("RealValue")); }
        }

        /// <summary>
        /// Chains through the QTYNominal alias, e.g. UnitPrice 3 and QTYNominal 100 give 300.
        /// </summary>
        [DisplayName("Wartość")]
        [PersistentAlias("[UnitPrice] * [QTYNominal]")]
        public decimal NominalValue
        {
            get { return Convert.ToDecimal(EvaluateAlias("NominalValue")); }
        }

        /// <summary>
        /// Follows the Order reference, e.g. UnitQTY 0.2 and order QTYProduced 500 give 100.
        /// </summary>
        [DisplayName("Ilość nominalna")]
        [PersistentAlias("[UnitQTY] * [Order.QTYProduced]")]
        public decimal QTYNominal
        {
            get { return Convert.ToDecimal(EvaluateAlias("QTYNominal")); }
        }

        /// <summary>
        /// NonPersistent keeps this value out of the table, so it is lost when the object is
        /// reloaded.
        /// </summary>
        [NonPersistent]
        [DbType("decimal(28,5)")]
        public decimal QTYToPut
        {
            get { return fQTYToPut; }
            set { SetPropertyValue("QTYToPut", ref fQTYToPut, value); }
        }

        [Association("ProductionInventoryDocReferencesProductionOrderTrash")]
        public XPCollection<ProductionInventoryDoc> ProductionInventoryDocs
        {
            // Inventory documents linked to this waste line, loaded on first access; QTYReal sums
            // only those that pass its filter.
            get { return GetCollection<ProductionInventoryDoc>("ProductionInventoryDocs"); }
        }
        #endregion

    }
}
