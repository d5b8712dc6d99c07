/*
 * Link row in table MF.ProductionDeliveryRwRelation that ties one ProductionDeliveryBom material
 * line to one inventory document. It mirrors ProductionDeliveryPwRelation at the material-line
 * level instead of the reservation level.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionDeliveryRwRelation")]
    public class ProductionDeliveryRwRelation : XPBaseObject
    {
        public ProductionDeliveryRwRelation(Session session) : base(session) { }
        
        // Fields.
        int fId;
        ProductionDeliveryBom fDeliveryReservationBom;
        ProductionInventoryDoc fInventoryDocument;

        public override void AfterConstruction() { base.AfterConstruction(); }

        [Key(true)]
        public int Id { set { SetPropertyValue<int>("Id", ref fId, value); } get { return fId; } }

        /// <summary>
        /// Paired with ProductionDeliveryBom.ProductionDeliveryRwRelations and stored in column
        /// DeliveryReservationBomId.
        /// </summary>
        [Persistent("DeliveryReservationBomId"), Association(@"ProductionDeliveryRwRelationReferencesProductionDeliveryBom")]
        public ProductionDeliveryBom DeliveryReservationBom
        {
            set { SetPropertyValue<ProductionDeliveryBom>("DeliveryReservationBom", ref fDeliveryReservationBom, value); }
            get { return fDeliveryReservationBom; }
        }

        [Persistent("InventoryDocumentId")]
        public ProductionInventoryDoc InventoryDocument
        {
            set { SetPropertyValue<ProductionInventoryDoc>("InventoryDocument", ref fInventoryDocument, value); }
            get { return fInventoryDocument; }
        }
    }
}
