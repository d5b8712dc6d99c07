// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Reservations
{
    /// <summary>
    /// Base of AmountReservation and DeliveryPointingReservation, neither of which adds members.
    /// Its Positions hold ReservationPosition items, whose subclasses add either a summary link
    /// (AmountReservationPosition) or a DeliveryId (DeliveryPointingReservationPosition).
    /// </summary>
    public class Reservation
    {
        public bool IsManual { get; set; }
        public bool IsLifo { get; set; }
        public short Type { get; set; }
        /// <summary>
        /// Nullable, so a reservation may have no contractor; Contractor below is the matching
        /// navigation.
        /// </summary>
        public int? ContractorId { get; set; }
        /// <summary>
        /// Both dates are nullable, so either may be absent.
        /// </summary>
        public DateTime? ReservationDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public decimal Amount { get; set; }
        public decimal RepossessedAmount { get; set; }
        public decimal Value { get; set; }
        public int Id { get; set; }
        public bool IsAmmount { get; set; }
        public int ProductId { get; set; }
        public int InventoryId { get; set; }
        /// <summary>
        /// DocumentId and PositionId are required, while DocumentBaseId and PositionBaseId are
        /// nullable and may be absent.
        /// </summary>
        public int DocumentId { get; set; }
        public int? DocumentBaseId { get; set; }
        public int PositionId { get; set; }
        public int? PositionBaseId { get; set; }
        /// <summary>
        /// Starts empty, so it can be enumerated on a new instance without a null check.
        /// </summary>
        public virtual ICollection<ReservationPosition> Positions { get; set; } = new List<ReservationPosition>();
        public virtual DocumentPositionIdentity OwnerPositionIdentity { get; set; }
        public virtual global::PrilaDex.Handel.BusinessLayer.Entities.Product Product { get; set; }
        public virtual Inventory Inventory { get; set; }
        public virtual Contractor Contractor { get; set; }
    }
}
