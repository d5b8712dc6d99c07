// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class SodCloudDocumentPreview
    {
        public Guid DocumentGuid { get; set; }
        public string SodDocumentPreviewString { get; set; }
        public DateTime? DocumentFetchTime { get; set; }
        public byte[] RowVersion { get; set; }
        public string SodDocumentPreview { get; set; }
    }
}
