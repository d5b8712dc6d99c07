/*
 * Decides whether a document may be edited and, for a document not yet issued, refreshes its
 * positions. Issued documents are checked as e-invoices. A missing record or a non-electronic
 * document is allowed. Otherwise two operations are looked up by fixed ids, and the signed and
 * sent flags are checked against the user's permissions for those operations. The result is a pair
 * whose success flag is true exactly when the error text is empty. Unissued documents always
 * succeed; their positions are updated only when a work parameter enables it and the document is a
 * SaleBaseDocument.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Users.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class EditDocumentServiceWithGui : IEditDocumentServiceWithGui
    {
        private readonly ISaleDocumentRepository saleDocumentRepository;
        private readonly IOperationsRepository operationsRepository;
        private readonly IOperationsPermissionsService permissionsService;
        private readonly IPositionsUpdateServiceWithGui positionsUpdateService;
        private readonly IWorkParametersRepository workParametersRepository;

        public EditDocumentServiceWithGui(ISaleDocumentRepository saleDocumentRepository, IOperationsRepository operationsRepository, IOperationsPermissionsService permissionsService, IPositionsUpdateServiceWithGui positionsUpdateService, IWorkParametersRepository workParametersRepository)
        {
            this.saleDocumentRepository = saleDocumentRepository;
            this.operationsRepository = operationsRepository;
            this.permissionsService = permissionsService;
            this.positionsUpdateService = positionsUpdateService;
            this.workParametersRepository = workParametersRepository;
        }

        /// <summary>
        /// Unissued documents always return (true, ""), because the buffer path has no way to
        /// report failure.
        /// </summary>
        public (bool ActionSucceeded, string Error) EditDocument(BaseDocument doc)
        {
            if (doc.IsIssued.Value)
            {
                return EditIssuedDocument(doc);
            }

            EditDocumentInBuffer(doc);
            return (true, "");
        }

        private (bool ActionSucceeded, string Error) EditIssuedDocument(BaseDocument doc)
        {
            string error = "";
            var einvoiceDbo = saleDocumentRepository.GetSaleDocumentEInvoiceInformation(doc.Guid.Value);
            
            if (einvoiceDbo is null)
            {
                return (true, error);
            }

            // A null IsElectronic is treated the same as false, and editing is allowed.
            if (einvoiceDbo.IsElectronic.HasValue == false ||
                einvoiceDbo.IsElectronic.Value == false)
            {
                return (true, error);
            }

            // Fixed operation identifiers used to look up the permissions for editing signed and
            // sent e-invoices.
            var editSignedOperationGuid = "db1fd6c1-49fe-4415-8651-9a990d12acaa";
            var editSentOperationGuid = "15834B9E-DAB1-4db2-B095-A74842729574";

            var editSignedOperation = operationsRepository.GetOperation(new Users.Interfaces.DTO.OperationId(editSignedOperationGuid));
            var editSentOperation = operationsRepository.GetOperation(new Users.Interfaces.DTO.OperationId(editSentOperationGuid));

            // Missing operations are checked first. The signed check runs only when both
            // operations were found.
            if (editSignedOperation == null)
            {
                error = "Nie można pobrać dostępu do uprawnienia edycji E-Faktur podpisanych.";
            }
            else if (editSentOperation == null)
            {
                error = "Nie można pobrać dostępu do uprawnienia edycji E-Faktur wysłanych.";
            }
            else if (einvoiceDbo.IsSigned.HasValue && einvoiceDbo.IsSigned.Value)
            {
                // Editing is denied only when Access is explicitly false. An empty permission list
                // or a null Access leaves error unchanged, so editing is allowed.
                if (permissionsService.GetPermissionsData(new List<string>() { editSignedOperation?.Id.ToString() }).FirstOrDefault()?.Access == false)
                {
                    error = "Nie można edytować dokumentu '" + doc.Name.Value + " " + doc.DocumentNumber.Value + "'. Użytkownik nie ma prawa do operacji 'Edycja e-Faktur podpisanych'.";
                }
            }

            // The sent check runs even after an earlier error. If it also fails, its message
            // replaces the earlier one, so only the last error is returned.
            if (einvoiceDbo.IsSent.HasValue && einvoiceDbo.IsSent.Value)
            {
                if (permissionsService.GetPermissionsData(new List<string>() { editSentOperation?.Id.ToString() }).FirstOrDefault()?.Access == false)
                {
                    error = "Nie można edytować dokumentu '" + doc.Name.Value + " " + doc.DocumentNumber.Value + "'. Użytkownik nie ma prawa do operacji 'Edycja e-Faktur wysłanych'.";
                }
            }

            // For example, a signed but unsent e-invoice whose Access is true leaves error empty
            // and returns (true, "").
            return (string.IsNullOrEmpty(error), error);
        }

        /// <summary>
        /// Nothing happens unless both conditions hold: the work parameter asks for buffer updates
        /// and the document is a SaleBaseDocument.
        /// </summary>
        private void EditDocumentInBuffer(BaseDocument doc)
        {
            if (!workParametersRepository.ShouldUpdatePositionsOfDocumentInBuffer()) { return; }

            if (doc is not SaleBaseDocument saleDoc) { return; }

            positionsUpdateService.UpdatePositionsIfShould(saleDoc);
        }
    }
}
