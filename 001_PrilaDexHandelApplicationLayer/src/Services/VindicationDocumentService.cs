/*
 * Converts document GUIDs given as strings and passes them to the sale-document repository. Status
 * updates carry a status, and optionally a rejection reason and a sent time; a status can also be
 * read back for a GUID.
 */
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class VindicationDocumentService : IVindicationDocumentService
    {
        private IVindicationSaleDocumentRepository vindicationSaleDocumentRepository;

        public VindicationDocumentService(IVindicationSaleDocumentRepository vindicationSaleDocumentRepository)
        {
            this.vindicationSaleDocumentRepository = vindicationSaleDocumentRepository;
        }

        public void UpdateDocumentsStatusByDocumentGuid(string documentGuid, string status)
        {
            // The parse result is ignored: a null or malformed string leaves Guid.Empty, which is
            // still passed to the repository. The other two methods handle the string the same
            // way.
            Guid.TryParse(documentGuid, out Guid documentGuidParsed);
            vindicationSaleDocumentRepository.UpdateDocumentsStatusByDocumentGuid(documentGuidParsed, status);
        }

        public void UpdateDocumentsStatusByDocumentGuid(string documentGuid, string status, string rejectionReason, DateTime SentData)
        {
            Guid.TryParse(documentGuid, out Guid documentGuidParsed);
            vindicationSaleDocumentRepository.UpdateDocumentsStatusByDocumentGuid(documentGuidParsed, status, rejectionReason, SentData);
        }

        public string GetDocumentStatus(string documentGuid)
        {
            Guid.TryParse(documentGuid, out Guid documentGuidParsed);
            return vindicationSaleDocumentRepository.GetDocumentStatus(documentGuidParsed);
        }
    }
}
