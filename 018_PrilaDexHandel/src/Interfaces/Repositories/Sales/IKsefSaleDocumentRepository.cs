/*
 * Declares KSeF status writes on sale documents by number or by id, clearing of KSeF data, invoice
 * status reads by GUID, and a sending history that the FileHub checks read.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.Sale;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Sales
{
    public interface IKsefSaleDocumentRepository
    {
        void UpdateKsefStatus(string documentNumber, ISaleDocumentKsefDTO saleDocumentKsefDTO);
        void UpdateKsefStatus(int idDk, ISaleDocumentKsefDTO saleDocumentKsefDTO);
        void UpdateOnlyKsefStatus(int idDk, ISaleDocumentKsefDTO saleDocumentKsefDTO);
        void ClearKsefData(int documentId);
        IEnumerable<KsefInvoiceStatusDTO> GetInvoicesStatusById(IEnumerable<Guid> ids);
        void InsertIntoSendingHistory(SendingHistoryDTO sendingHistoryDTO);
        /// <summary>
        /// Both history checks return a bool: one for an attachment file name within a history
        /// entry, one for a document id.
        /// </summary>
        bool IsSendingHistoryContainsSuccessfulSendOfAttachmentForFileHub(SendingHistoryDTO sendingHistoryDTO, string fileName);
        bool IsSendingHistoryContainsSuccessfulSendOfFileHubShare(int documentId);
    }
}
