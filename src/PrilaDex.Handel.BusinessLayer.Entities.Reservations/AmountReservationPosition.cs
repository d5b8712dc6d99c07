// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Reservations
{
    public class AmountReservationPosition : ReservationPosition
    {
        public int? AmountReservationsSumaryId { get; set; }
        public virtual AmountReservationsSummary AmountReservationsSumary { get; set; }
    }
}
