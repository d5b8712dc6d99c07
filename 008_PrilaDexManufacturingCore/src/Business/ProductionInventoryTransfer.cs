/*
 * In-memory row describing a proposed move of one inventory item from a source site to a
 * destination site, together with the quantity figures used to decide how much to move. Because
 * the class is NonPersistent, XPO keeps no table for it, and the string ID has to be assigned by
 * whoever creates the row. Optimistic locking and deferred deletion are switched off. Two
 * read-only aliases pull the code and name from the linked item, and a plain list carries related
 * deliveries.
 */
using DevExpress.Xpo;
using System.Collections.Generic;


namespace PrilaDex.Manufacturing.Core.Business
{
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [NonPersistent]
    public class ProductionInventoryTransfer : XPLiteObject
    {
        private string fID;
        private ProductionInventoryItem fItem;
        private decimal fQTYToMove;
        private ProductionSites fSourceSite;
        private ProductionSites fDestSite;
        private string fUoM;
        private decimal fQTYRequired;
        private decimal fQTYOnTempSite;
        private decimal fQTYToManufacture;
        private decimal fQTYOnSiteAll;
        private decimal fFreeQuantityOnHand;
        private decimal fSourceSiteQTY;

        /// <summary>
        /// A plain auto-property, unlike the others: assigning it raises no XPO change
        /// notification, and the list is not created here, so it stays null until a caller sets it.
        /// </summary>
        public List<ProductionInventoryDelivery> ProductionInventoryDeliveries { get; set; }

        public ProductionInventoryTransfer(Session session) : base(session)
        {

        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// Plain Key without auto-generation: the code that creates the row must supply the string
        /// ID.
        /// </summary>
        [Key]
        public string ID
        {
            get => fID;
            set => SetPropertyValue<string>(nameof(ID), ref fID, value);
        }

        public ProductionInventoryItem Item
        {
            get => fItem;
            set => SetPropertyValue<ProductionInventoryItem>(nameof(Item), ref fItem, value);
        }

        [DbType("decimal(28,5)")]
        public decimal QTYToMove
        {
            get => fQTYToMove;
            set => SetPropertyValue<decimal>(nameof(QTYToMove), ref fQTYToMove, value);
        }

        public ProductionSites SourceSite
        {
            get => fSourceSite;
            set => SetPropertyValue<ProductionSites>(nameof(SourceSite), ref fSourceSite, value);
        }

        public ProductionSites DestSite
        {
            get => fDestSite;
            set => SetPropertyValue<ProductionSites>(nameof(DestSite), ref fDestSite, value);
        }

        public string UoM
        {
            get => fUoM;
            set => SetPropertyValue<string>(nameof(UoM), ref fUoM, value);
        }

        [DbType("decimal(28,5)")]
        public decimal QTYRequired
        {
            get => fQTYRequired;
            set => SetPropertyValue(nameof(QTYRequired), ref fQTYRequired, value);
        }

        [DbType("decimal(28,5)")]
        public decimal QTYOnTempSite
        {
            get => fQTYOnTempSite;
            set => SetPropertyValue(nameof(QTYOnTempSite), ref fQTYOnTempSite, value);
        }

        [DbType("decimal(28,5)")]
        public decimal QTYToManufacture
        {
            get => fQTYToManufacture;
            set => SetPropertyValue<decimal>(nameof(QTYToManufacture), ref fQTYToManufacture, value);
        }

        [DbType("decimal(28,5)")]
        public decimal QTYOnSiteAll
        {
            get => fQTYOnSiteAll;
            set => SetPropertyValue(nameof(QTYOnSiteAll), ref fQTYOnSiteAll, value);
        }

        [DbType("decimal(28,5)")]
        public decimal FreeQuantityOnHand
        {
            get => fFreeQuantityOnHand;
            set => SetPropertyValue(nameof(FreeQuantityOnHand), ref fFreeQuantityOnHand, value);
        }

        [DbType("decimal(28,5)")]
        public decimal SourceSiteQTY
        {
            get => fSourceSiteQTY;
            set => SetPropertyValue(nameof(SourceSiteQTY), ref fSourceSiteQTY, value);
        }

        /// <summary>
        /// Computed through EvaluateAlias from the linked Item on every read; there is no backing
        /// field and no setter, and ItemName below works the same way.
        /// </summary>
        [PersistentAlias("[Item.ItemCode]")]
        public string ItemCode => (string)EvaluateAlias(nameof(ItemCode));
        [PersistentAlias("[Item.ItemName]")]
        public string ItemName => (string)EvaluateAlias(nameof(ItemName));
    }
}
