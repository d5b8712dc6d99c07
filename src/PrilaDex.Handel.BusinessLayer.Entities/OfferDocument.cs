// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class OfferDocument : IDocumentBase
    {
        public int? KindId { get; set; }
        public int? OfferStatusId { get; set; }
        public int Id { get; set; }
        public int? CatalogId { get; set; }
        public void SetCatalogId(int catalogId) => CatalogId = catalogId;
        public int? ContactId { get; set; }
        public string DocumentNumerationShortcut { get; set; }
        public DateTime? IssueDate { get; set; }
    }
}
