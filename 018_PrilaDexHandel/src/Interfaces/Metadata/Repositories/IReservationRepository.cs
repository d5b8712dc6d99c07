/*
 * Reads a reservation by position id, a position's reservations for a given document kind, and the
 * delivery reservations under a reservation id.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IReservationRepository
    {
        Reservation
            GetReservation(int positionId);

        IList<Reservation>
            GetPositionReservations(int positionId, ReservableDocumentType documentType);

        IList<DeliveryReservation>
            GetDeliveryReservations(int reservationId);

    }

    /// <summary>
    /// Has no explicit values, so the members are numbered 0 to 5 in declaration order and Sale is
    /// the default; inserting or reordering members shifts those numbers.
    /// </summary>
    public enum ReservableDocumentType
    {
        Sale,
        ForeignOrder,
        InventoryRelease,
        Availability,
        TransferOrder,
        TradeDocumentPosition
    }
}
