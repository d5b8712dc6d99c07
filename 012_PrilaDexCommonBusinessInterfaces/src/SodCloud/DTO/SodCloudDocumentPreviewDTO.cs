/*
 * Carries one document's preview, keyed by its document GUID, as both an XDocument and a string,
 * with an optional fetch time and a row version.
 */
namespace PrilaDex.Common.Business.Interfaces.SodCloud.DTO
{
    using System;
    using System.Xml.Linq;

    public class SodCloudDocumentPreviewDTO
    {
        public Guid DocumentGuid { get; set; }
        public XDocument SodDocumentPreview { get; set; }
        public DateTime? DocumentFetchTime { get; set; }
        public byte[] RowVersion { get; set; }
        public string SodDocumentPreviewString { get; set; }
    }
}
