/*
 * Attaches delivery settlements to a reservation. Each incoming DeliverySettlementLight is copied
 * into a new instance, and that copy is added to the reservation's DeliverySettlements collection,
 * so the input objects themselves are not stored there.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.Interfaces.Services.Documents;
    using System.Collections.Generic;

    public class ReservationsHelperService : IReservationsHelperService
    {
        public void AddDeliverySettlements(Reservation reservation, IEnumerable<DeliverySettlementLight> deliverySettlements)
        {
            foreach (DeliverySettlementLight deliverySettlement in deliverySettlements)
            {
                // Each property is copied one by one, and any property not listed here is not
                // carried over to the copy.
                DeliverySettlementLight deliverySettlement2 = new DeliverySettlementLight();
                deliverySettlement2.ReservationId = deliverySettlement.ReservationId;
                deliverySettlement2.IsDeliveryReservation = deliverySettlement.IsDeliveryReservation;
                deliverySettlement2.DeliverySettlementId = deliverySettlement.DeliverySettlementId;
                deliverySettlement2.Quantity = deliverySettlement.Quantity;
                deliverySettlement2.MaxQuantity = deliverySettlement.MaxQuantity;
                deliverySettlement2.OrderId = deliverySettlement.OrderId;
                deliverySettlement2.OrderBaseId = deliverySettlement.OrderBaseId;
                deliverySettlement2.MaxRealizationQuantity = deliverySettlement.MaxRealizationQuantity;
                deliverySettlement2.DeliveryId = deliverySettlement.DeliveryId;
                deliverySettlement2.DeliveryMaxQuantity = deliverySettlement.DeliveryMaxQuantity;
                deliverySettlement2.RealizationQuantity = deliverySettlement.RealizationQuantity;
                deliverySettlement2.RealizedSettelmentReservedQuantity = deliverySettlement.RealizedSettelmentReservedQuantity;
                // The copy is registered with DeliverySettlementLight.Props as its property list.
                // An empty input sequence leaves the collection untouched.
                reservation.DeliverySettlements.AddItem(deliverySettlement2, DeliverySettlementLight.Props);
            }
        }
    }
}
