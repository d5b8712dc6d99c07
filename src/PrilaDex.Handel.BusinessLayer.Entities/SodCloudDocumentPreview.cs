// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class SodCloudDocumentPreview
    {
        public Guid DocumentGuid { get; set; }
        public string SodDocumentPreviewString { get; set; }
        public DateTime? DocumentFetchTime { get; set; }
        public byte[] RowVersion { get; set; }

        /// <summary>
        /// The preview as XML; it is stored as text in SodDocumentPreviewString (the mapping
        /// ignores this property).
        /// </summary>
        public XDocument SodDocumentPreview
        {
            get => string.IsNullOrEmpty(SodDocumentPreviewString) ? null : XDocument.Parse(SodDocumentPreviewString);
            set => SodDocumentPreviewString = value?.ToString();
        }
    }
}
