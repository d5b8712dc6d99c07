/*
 * Wraps IKsefSaleDocumentRepository for the KSeF sending history. It builds SendingHistoryDTO
 * values from plain arguments and passes them to the repository, either to insert a row or as a
 * filter for a lookup. The only state it holds is the injected repository.
 */
namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    using PrilaDex.Handel.Interfaces.DTO.Sale;
    using PrilaDex.Handel.Interfaces.Repositories.Sales;
    using System;
    using Symfonia.PL.Common.eArchive.API.Interfaces;
    using PrilaDex.Common.Metadata.API.DTO;

    public class KsefSendingHistoryService : IKsefSendingHistoryService
    {
        private readonly IKsefSaleDocumentRepository saleDocumentKsefElementsRepository;

        public KsefSendingHistoryService(IKsefSaleDocumentRepository saleDocumentKsefElementsRepository)
        {
            this.saleDocumentKsefElementsRepository = saleDocumentKsefElementsRepository;
        }

        public void InsertIntoSendingHistory(DateTime timestamp, int documentId,
            Symfonia.PL.Common.eArchive.DTO.KSeFSendingHistoryType type, Symfonia.PL.Common.eArchive.DTO.KSeFSendingHistoryKind kind,
            MessageSeverity severity, string description)
        {
            // documentNumber is always an empty string here, so the inserted entry is tied to its
            // document by documentId alone.
            var history = new SendingHistoryDTO() { timestamp = timestamp, documentId = documentId,
                documentNumber = "", type = type, kind = kind, severity = severity, description = description };
            saleDocumentKsefElementsRepository.InsertIntoSendingHistory(history);
        }

        public bool IsSendingHistoryContainsSuccessfulSendOfAttachmentForFileHub(int documentId, string fileName)
        {
            // This DTO is a query filter rather than a row: the repository matches FileHub type,
            // attachment-send kind and severity None together with fileName.
            var history = new SendingHistoryDTO
            {
                documentId = documentId,
                type = Symfonia.PL.Common.eArchive.DTO.KSeFSendingHistoryType.FileHub,
                kind = Symfonia.PL.Common.eArchive.DTO.KSeFSendingHistoryKind.SendingOfAttachmentForFileHub,
                severity = MessageSeverity.None
            };

            return saleDocumentKsefElementsRepository.IsSendingHistoryContainsSuccessfulSendOfAttachmentForFileHub(history, fileName);
        }

        /// <summary>
        /// The id is passed straight through, and no DTO is built for this lookup.
        /// </summary>
        public bool IsSendingHistoryContainsSuccessfulSendOfFileHubShare(int documentId)
        {
            return saleDocumentKsefElementsRepository.IsSendingHistoryContainsSuccessfulSendOfFileHubShare(documentId);
        }
    }
}
