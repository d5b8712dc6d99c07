/*
 * Link row in table MF.ProductionDeliveryPwRelation that ties one delivery reservation to one
 * inventory document, so a reservation can list its documents through
 * ProductionDeliveryReservation.ProductionDeliveryPwRelations.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionDeliveryPwRelation")]
    public class ProductionDeliveryPwRelation : XPBaseObject
    {
        public ProductionDeliveryPwRelation(Session session) : base(session) { }

        // Fields.
        int fId;
        ProductionDeliveryReservation fDeliveryReservation;
        ProductionInventoryDoc fInventoryDocument;

        public override void AfterConstruction() { base.AfterConstruction(); }

        [Key(true)]
        public int Id { set { SetPropertyValue<int>("Id", ref fId, value); } get { return fId; } }

        [Persistent("DeliveryReservationId"), Association(@"ProductionDeliveryPwRelationReferencesProductionDeliveryReservation")]
        public ProductionDeliveryReservation DeliveryReservation
        {
            set { SetPropertyValue<ProductionDeliveryReservation>("DeliveryReservation", ref fDeliveryReservation, value); }
            get { return fDeliveryReservation; }
        }

        /// <summary>
        /// Declared without an association, so it is a one-way reference stored in column
        /// InventoryDocumentId.
        /// </summary>
        [Persistent("InventoryDocumentId")]
        public ProductionInventoryDoc InventoryDocument
        {
            set { SetPropertyValue<ProductionInventoryDoc>("InventoryDocument", ref fInventoryDocument, value); }
            get { return fInventoryDocument; }
        }

    }
}
