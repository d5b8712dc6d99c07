/*
 * Flat row of an offer-position list: product, quantity and unit, VAT label, and net, VAT and
 * gross values, tied to its offer by DokId.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Offer
{
    public class HmOfferPositionCardIndexDTO
    {
        public int Id { get; set; }
        public int DokId { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string DocNumber { get; set; }
        public string Vat { get; set; }
        public decimal? Quantity { get; set; }
        public string Unit { get; set; }
        public decimal? NetValue { get; set; }
        public decimal? VatValue { get; set; }
        public decimal? GrossValue { get; set; }
        /// <summary>
        /// Non-nullable, so an unset offer date reads as DateTime.MinValue.
        /// </summary>
        public DateTime DateOffer { get; set; }
    }
}
