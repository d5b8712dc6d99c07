// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class OfferDocumentKind : global::PrilaDex.Common.Interfaces.ICartIndexKind
    {
        public int Id { get; set; }
        public string CardName { get; set; }
        public short DocumentBaseType { get; set; }
        public string DocumentType { get; set; }
        public string DocumentSeries { get; set; }
        public int PaymentRegistryId { get; set; }
        public int PaymentFormId { get; set; }
        public int PriceTypeId { get; set; }
        public int PriceKind { get; set; }
        public int Currency { get; set; }
        public string Marker { get; set; }
        public int DepartmentId { get; set; }
    }
}
