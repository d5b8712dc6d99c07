/*
 * Flat row of an offer card index: number, dates, contractor, contact and receiver, department,
 * series, status, currency, net and gross values, and the delivery-address columns. Id fields such
 * as ContractorId and ContactId sit beside the matching display strings, so a row can both show
 * text and point back to records.
 */
using System;
using PrilaDex.Common.Interfaces.Attributes;

namespace PrilaDex.Handel.Interfaces.DTO.Offer
{
    public class HmOfferCardIndexDTO
    {
        public int Id { get; set; }
        public string OfferNumber { get; set; }
        public string Name { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public string Subject { get; set; }
        public int? ContractorId { get; set; }
        public int? ContactId { get; set; }
        public int? Status { get; set; }
        public string Currency { get; set; }
        public string OfferCreator { get; set; }
        /// <summary>
        /// ContractorId and ContactId are nullable but DepartmentId is not, so a row without a
        /// department reads as 0 here.
        /// </summary>
        public int DepartmentId { get; set; }
        public string DepartmentCode { get; set; }
        public short? PriceKind { get; set; }
        public string Tag { get; set; }
        public string Contractor { get; set; }
        public string ContractorName { get; set; }
        public string Contact { get; set; }
        public string SeriesDoc { get; set; }
        /// <summary>
        /// The attribute tags this property for code that reads CardIndexCatalogNameProperty by
        /// reflection; moving it to another property changes which value that code picks up.
        /// </summary>
        [CardIndexCatalogNameProperty]
        public string CatalogPath { get; set; }
        public string TypeDoc { get; set; }
        public int OfferCreatorId { get; set; }
        /// <summary>
        /// Same as above for CardIndexKindProperty: this property is the one tagged as the offer
        /// kind.
        /// </summary>
        [CardIndexKindProperty]
        public string OfferKindName { get; set; }
        public string PaymentTypeName { get; set; }
        public string Tags { get; set; }
        public string ReferenceField { get; set; }
        public string ReceiverCode { get; set; }
        public string ReceiverName { get; set; }
        public decimal Value { get; set; }
        public decimal ValueGross { get; set; }

        //KSeF
        public string KHNip { get; set; }
        /// <summary>
        /// These delivery columns are strings only; no id of the delivery address is kept in this
        /// row.
        /// </summary>
        public string ShortcutAddressOfDelivery { get; set; }
        public string PlaceOfDelivery { get; set; }
        public string PostCodeDelivery { get; set; }
        public string AddressOfDelivery { get; set; }
        public string CountryDelivery { get; set; }
    }
}
