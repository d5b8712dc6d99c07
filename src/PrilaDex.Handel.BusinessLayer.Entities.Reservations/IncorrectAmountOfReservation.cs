// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (IncorrectAmountOfReservationEvent); no member of it is read.

namespace PrilaDex.Handel.BusinessLayer.Entities.Reservations
{
    /// <summary>
    /// Payload of IncorrectAmountOfReservationEvent: a reservation whose quantity in group is not 0.
    /// </summary>
    public class IncorrectAmountOfReservation
    {
    }
}
