// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A component of an OrderPositionSet; it repeats most OrderPosition columns but does not
    /// derive from OrderPosition.
    /// </summary>
    public class OrderPositionSetElement
    {
        /// <summary>
        /// Not mapped, so only BuyerId reaches the database.
        /// </summary>
        [NotMapped]
        public virtual Contractor Buyer { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Key of the owning set; it is nullable, so an element can exist with no set, and OwnerSet
        /// below is the matching navigation.
        /// </summary>
        public int? OwnerSetId { get; set; }
        public short Flag { get; set; }
        public int DocumentId { get; set; }
        public int Ordinal { get; set; }
        public int? BuyerId { get; set; }
        public DateTime? IssueDate { get; set; }
        public decimal Quantity { get; set; }
        public int PricesGroup { get; set; }
        public string Currency { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Netto is a double here too, unlike the decimal amounts around it.
        /// </summary>
        public double Netto { get; set; }
        public decimal Vat { get; set; }
        public decimal CountInPackage { get; set; }
        public decimal UserProductQuantity { get; set; }
        public int? DepartmentId { get; set; }
        public decimal CurrencyPrice { get; set; }
        public decimal NettoInCurrency { get; set; }
        public decimal GrossInCurrency { get; set; }
        public decimal BasePrice { get; set; }
        public bool ReverseCharge { get; set; }
        /// <summary>
        /// Points back to the set whose Elements collection holds this element.
        /// </summary>
        public virtual OrderPositionSet OwnerSet { get; set; }
        public virtual Product Product { get; set; }
        public virtual VatRate VatRate { get; set; }
        public virtual DocumentPositionIdentity DocumentIdentity { get; set; }
    }
}
