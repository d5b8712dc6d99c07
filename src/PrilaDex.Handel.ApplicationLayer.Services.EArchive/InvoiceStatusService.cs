namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    using System;
    using PrilaDex.Handel.Interfaces.DTO.Sale;
    using PrilaDex.Handel.Interfaces.Repositories.Sales;
    using Symfonia.PL.Common.eArchive.API.Interfaces;
    using Symfonia.PL.Common.eArchive.DTO;

    /// <summary>
    /// Keeps the KSeF state that the e-archive service answers in the sale document's KSeF fields (the trade
    /// database's procedures, as KsefSendingHistoryService keeps the sending history).
    /// </summary>
    public class InvoiceStatusService : IInvoiceStatusService
    {
        private readonly IKsefSaleDocumentRepository saleDocumentKsefElementsRepository;

        public InvoiceStatusService(IKsefSaleDocumentRepository saleDocumentKsefElementsRepository)
        {
            this.saleDocumentKsefElementsRepository = saleDocumentKsefElementsRepository;
        }

        public void ClearKsefData(int documentId, Guid eArchiveId)
        {
            saleDocumentKsefElementsRepository.ClearKsefData(documentId);
        }

        public void SetInvoiceStatus(int documentId, Guid eArchiveId, DateTime? ksefDate, string ksefNumber, KSeFInvoiceState state)
        {
            saleDocumentKsefElementsRepository.UpdateKsefStatus(documentId, new SaleDocumentKsefDTO
            {
                statusKsef = (int)state, dataWystawieniaKsef = ksefDate, guidEarch = eArchiveId, numberKsef = ksefNumber
            });
        }
    }
}
