// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.DTO
{
    public class SaleDocumentDTO
    {
        public decimal? AmountToPay { get; set; }
        public int? BuyerId { get; set; }
        public int? RecipientId { get; set; }
        public int? BuyerAddressId { get; set; }
        public int? DeliveryAddressId { get; set; }
        public int Id { get; set; }
        /// <summary>1 for a fiscalized document (bit 0 of its document type's Flag), as 018's sale document DTO holds it.</summary>
        public short FiscalizationState { get; set; }
    }
}
