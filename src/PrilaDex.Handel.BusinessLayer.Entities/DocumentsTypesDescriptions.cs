// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class DocumentsTypesDescriptions
    {
        public string Description { get; set; }
        public int Id { get; set; }
        public DocumentsTypesDescriptionsEnum IdDocumentType { get; set; }
    }
}
