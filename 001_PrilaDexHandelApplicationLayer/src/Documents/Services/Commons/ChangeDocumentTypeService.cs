/*
 * Switches a sale document to an advance-invoice document type derived from its foreign-order
 * type, in either a final or a non-final mode and with one of two base types. ChangeDocumentType
 * looks up the type code and picks the first permitted document type with that code. It copies
 * that type's name, register, dates, accounting pattern, JPK values and fiscalization state onto
 * the document, then fetches a fresh number from the numbering repository. The returned result is
 * flagged to update without validation.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Documents;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ChangeDocumentTypeService : IChangeDocumentTypeService
    {
        private readonly IDocumentNumberRepository documentNumberRepository;
        private readonly ILoginService loginService;
        private readonly IAccountingSchemeRepository accountingSchemeRepository;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentTypePermissionRepository documentTypePermissionRepository;
        private readonly IAdvanceInvoiceTypeService advanceInvoiceTypeService;
        private readonly IDocTypeRepository docTypeRepository;

        public ChangeDocumentTypeService(
            IDocumentNumberRepository documentNumberRepository,
            ILoginService loginService,
            IAccountingSchemeRepository accountingSchemeRepository,
            IMetadataDTOFactory metadataDTOFactory,
            IDocumentTypePermissionRepository documentTypePermissionRepository,
            IAdvanceInvoiceTypeService advanceInvoiceTypeService,
            IDocTypeRepository docTypeRepository
            )
        {
            this.documentNumberRepository = documentNumberRepository;
            this.loginService = loginService;
            this.accountingSchemeRepository = accountingSchemeRepository;
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentTypePermissionRepository = documentTypePermissionRepository;
            this.advanceInvoiceTypeService = advanceInvoiceTypeService;
            this.docTypeRepository = docTypeRepository;
        }

        /// <summary>
        /// The four public entry points differ only in the arguments they pass. NKW and NKZ set the
        /// final flag while NZW and NZZ clear it, and NKW and NZW use the Invoice base type while
        /// NKZ and NZZ use ReceiptInvoice.
        /// </summary>
        public OperationResult ChangeToNKW(SaleDocument doc, ExecuteOperationArgs args)
        {
            return ChangeDocumentType(doc, true, args, DocumentTypeEnum.Invoice);
        }

        public OperationResult ChangeToNKZ(SaleDocument doc, ExecuteOperationArgs args)
        {
            return ChangeDocumentType(doc, true, args, DocumentTypeEnum.ReceiptInvoice);
        }

        public OperationResult ChangeToNZW(SaleDocument doc, ExecuteOperationArgs args)
        {
            return ChangeDocumentType(doc, false, args, DocumentTypeEnum.Invoice);
        }

        public OperationResult ChangeToNZZ(SaleDocument doc, ExecuteOperationArgs args)
        {
            return ChangeDocumentType(doc, false, args, DocumentTypeEnum.ReceiptInvoice);
        }

        private OperationResult ChangeDocumentType(SaleDocument document, bool setFinal, ExecuteOperationArgs args, DocumentTypeEnum baseType)
        {
            string documentTypeCode = advanceInvoiceTypeService.GetAdvanceInvoiceTypeFromForeignOrderType(document.Id.Value, document.BaseType.Value, setFinal);
            // Without an assigned advance-invoice type the change ends with an error naming the
            // document, and the status word passed in depends on setFinal.
            if (string.IsNullOrEmpty(documentTypeCode))
            {
                var invoiceStatus = setFinal ? "końcowej" : "zaliczkowej";
                return Common.Metadata.API.DTO.Result.Error(args, BaseDocumentMessages.AdvanceInvoiceTypeNotAssigned(invoiceStatus, document.Name.Value, document.DocumentNumber.Value));
            }
            // Among types of the requested base character, only those whose code matches and for
            // which HasPermission succeeds qualify, and the first of them is taken.
            var documentType = docTypeRepository.GetByCharacter(baseType).Where(d => d.Code == documentTypeCode && documentTypePermissionRepository.HasPermission(d.Id)).FirstOrDefault();

            document.DocumentTypeShortcut.Value = documentType.Code;
            document.Name.Value = documentType.Name;
            document.SaleRegister.Value = documentType.RegisterId.Value;
            // The in-register date follows the type's setting: the issue date for IssueDate,
            // otherwise the operation date.
            document.InRegisterDate.Value = documentType.InRegisterDate == DocumentTypeInRegisterDateEnum.IssueDate ? document.IssueDate.Value : document.OperationDate.Value;
            // Without a scheme id the pattern becomes an empty string, while an id whose lookup
            // returns null gives null.
            document.AccountingPattern.Value = documentType.AccountingSchemaId != null ? accountingSchemeRepository.GetById(documentType.AccountingSchemaId.Value)?.Shortcut : string.Empty;

            document.JPK.Value = documentType.jpkRodzaj;
            document.JPK_V7.Value = documentType.JpkV7Initial;
            // Only the lowest bit of Flag is kept, so Flag 5 gives 1 and Flag 4 gives 0.
            document.FiscalizationState.Value = (short)(documentType.Flag % 2);
            // A document without a contractor passes 0 to the numbering call.
            int contractorId = document.ContractorId.Value.HasValue ? document.ContractorId.Value.Value : 0;
            document.DocumentNumerationShortcut.Value = documentType.DocumentNumerations?.FirstOrDefault(t => t.Active)?.Shortcut;
            // With no active numeration the document number is cleared and SeriesNo is left as it
            // was. Otherwise a new series number and document number come from the repository,
            // with the not-issued state, issue date and document table passed along.
            if (document.DocumentNumerationShortcut.Value == null)
            {
                document.DocumentNumber.Value = "";
            }
            else
            {
                GetDocAndSerieNoResult docAndSerieNoResult = documentNumberRepository.GetDocAndSerieNo(0, documentType.Id, document.DocumentNumerationShortcut.Value, this.loginService.CurrentUser.Id, contractorId, document.DepartmentId.Value, document.Currency.Value, !document.IsIssued.Value, document.IssueDate.Value, (int)document.GetDocumentTable(), 0);
                document.SeriesNo.Value = docAndSerieNoResult.SeriesNo;
                document.DocumentNumber.Value = docAndSerieNoResult.DocumentNumber;
            }

            // Records which of the two modes was applied, after the type and number have been set.
            document.IsFinalAdvanceInvoice.Value = setFinal;

            var result = metadataDTOFactory.GetResult(document, args);
            result["UpdateWithoutValidation"] = true;
            return result;
        }
    }
}
