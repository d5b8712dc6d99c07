// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations
{
    public class DeliveryReservation
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public decimal Amount { get; set; }
        public decimal RepossessedAmount { get; set; }
        public decimal Value { get; set; }
        public DateTime? ReservationDate { get; set; }
        public int DeliveryId { get; set; }
        public int ReservationId { get; set; }
    }
}
