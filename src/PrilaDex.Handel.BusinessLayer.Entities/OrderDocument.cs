// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// An order document; like OfferDocument and Product it sets its catalog through SetCatalogId
    /// as well as through the CatalogId setter.
    /// </summary>
    public class OrderDocument : IDocumentBase
    {
        /// <summary>
        /// NotMapped keeps Buyer out of the Entity Framework model, so it is never loaded or saved
        /// with the order; the stored link is BuyerId, and Buyer stays null until a caller fills
        /// it.
        /// </summary>
        [NotMapped]
        public virtual Contractor Buyer { get; set; }
        /// <summary>
        /// Also unmapped; RecipientId holds the stored link, and RecipientName keeps the recipient
        /// as plain text beside it.
        /// </summary>
        [NotMapped]
        public virtual Contractor Recipient { get; set; }
        /// <summary>
        /// The order's positions; the list starts empty, so positions can be added to a new order
        /// without a null check.
        /// </summary>
        public virtual ICollection<OrderPosition> Elements { get; set; } = new List<OrderPosition>();
        public int Id { get; set; }
        public int SubType { get; set; }
        public string Tag { get; set; }
        public int? KindId { get; set; }
        public int? CatalogId { get; set; }
        public short IsNotIssued { get; set; }
        public string DocumentNumber { get; set; }
        public string NumerationShortcut { get; set; }
        public int NumberInNumeration { get; set; }
        public short Period { get; set; }
        public string Name { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? OperationDate { get; set; }
        public string Description { get; set; }
        public int? BuyerId { get; set; }
        public int? RecipientId { get; set; }
        public int? PaymentType { get; set; }
        public DateTime? MaturityDate { get; set; }
        /// <summary>
        /// Netto is a double while Vat and the currency amounts are decimal, so arithmetic that
        /// mixes them needs an explicit conversion.
        /// </summary>
        public double Netto { get; set; }
        public decimal Vat { get; set; }
        public string RecipientName { get; set; }
        public string DocumentSubtypeShortcut { get; set; }
        public int PricesGroup { get; set; }
        public decimal DocumentAmount { get; set; }
        public int? DepartmentId { get; set; }
        public int? PaymentRegistry { get; set; }
        public int? IssuerId { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreationDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModificationDate { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Nullable, so a missing rate reads as null, while NettoInCurrency and GrossInCurrency are
        /// plain decimals that read 0 on a new order.
        /// </summary>
        public decimal? CurrencyRate { get; set; }
        public decimal NettoInCurrency { get; set; }
        public decimal GrossInCurrency { get; set; }
        public short PriceKind { get; set; }
        public string DocumentCode { get; set; }
        public short DocumentStatus { get; set; }
        public string DocumentStatusDescription { get; set; }
        public string State { get; set; }
        public int InventoryId { get; set; }
        public virtual Address BuyerAddress { get; set; }
        public virtual Address DeliveryAddress { get; set; }
        public virtual Note Note { get; set; }
        public virtual RtfNote RtfNote { get; set; }
        public void SetCatalogId(int catalogId) => CatalogId = catalogId;
    }
}
