// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// One line of an order, the item type of OrderDocument.Elements; OrderPositionSet derives from
    /// it and adds its own set elements.
    /// </summary>
    public class OrderPosition
    {
        /// <summary>
        /// Excluded from the mapping by NotMapped, so only BuyerId is stored; Buyer stays null
        /// until a caller sets it.
        /// </summary>
        [NotMapped]
        public virtual Contractor Buyer { get; set; }
        public int Id { get; set; }
        public short Flag { get; set; }
        public int DocumentId { get; set; }
        public int Ordinal { get; set; }
        public int? BuyerId { get; set; }
        public DateTime? IssueDate { get; set; }
        /// <summary>
        /// Quantity, CountInPackage and UserProductQuantity are separate decimals, and this class
        /// keeps no rule that links them.
        /// </summary>
        public decimal Quantity { get; set; }
        public int PricesGroup { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// As on OrderDocument, Netto is a double beside the decimal Vat, Price and currency
        /// amounts.
        /// </summary>
        public double Netto { get; set; }
        public decimal Vat { get; set; }
        public decimal CountInPackage { get; set; }
        public decimal UserProductQuantity { get; set; }
        public int? DepartmentId { get; set; }
        public string Currency { get; set; }
        public decimal CurrencyPrice { get; set; }
        public decimal NettoInCurrency { get; set; }
        public decimal GrossInCurrency { get; set; }
        public int PositionNumber { get; set; }
        public string Description { get; set; }
        public bool ReverseCharge { get; set; }
        public decimal BasePrice { get; set; }
        public decimal BasePricePL { get; set; }
        public decimal ProductBasePrice { get; set; }
        public string UnitOfMeasurement { get; set; }
        public int? PriceTypeId { get; set; }
        public int InventoryId { get; set; }
        public bool MakeReservation { get; set; }
        public virtual Product Product { get; set; }
        public virtual VatRate VatRate { get; set; }
        /// <summary>
        /// The type is written with its full namespace, the Reservations sub-namespace of these
        /// entities.
        /// </summary>
        public virtual global::PrilaDex.Handel.BusinessLayer.Entities.Reservations.Reservation Reservation { get; set; }
        /// <summary>
        /// Virtual like the other navigations here, so an Entity Framework proxy can override them
        /// when lazy loading is on.
        /// </summary>
        public virtual DocumentPositionIdentity DocumentIdentity { get; set; }
    }
}
