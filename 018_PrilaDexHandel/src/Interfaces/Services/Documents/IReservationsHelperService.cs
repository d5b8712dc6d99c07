/*
 * Declares one void operation that takes a reservation and an enumerable of light
 * delivery-settlement records and applies the settlements to that reservation.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IReservationsHelperService
    {
        /// <summary>
        /// Przypisuje partie magazynowe
        /// </summary>
        /// <param name="reservation"></param>
        /// <param name="deliverySettlements"></param>
        void AddDeliverySettlements(Reservation reservation, IEnumerable<DeliverySettlementLight> deliverySettlements);
    }
}
