// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations
{
    public class Reservation
    {
        public int Id { get; set; }
        public bool IsAmmount { get; set; }
        public bool IsManual { get; set; }
        public bool IsLifo { get; set; }
        public short Type { get; set; }
        public int ProductId { get; set; }
        public int? ContractorId { get; set; }
        public int InventoryId { get; set; }
        public DateTime? ReservationDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public double Amount { get; set; }
        public decimal RepossessedAmount { get; set; }
        public decimal Value { get; set; }
        public int DocumentId { get; set; }
        public int? DocumentBaseId { get; set; }
        public int PositionId { get; set; }
        public int? PositionBaseId { get; set; }
    }
}
