/*
 * Declares advance invoice handling. A DocumentType for an advance invoice or its correction is
 * resolved from a base type and shortcut. The invoice is then created from
 * AdvanceInvoiceParameters with that type, and it can be opened by id in a card index view.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Interfaces.CardIndex;
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.BusinessLayer.Entities;
    using PrilaDex.Handel.BusinessLayer.Enums;

    public interface IAdvanceInvoiceService
    {
        DocumentType GetAdvanceInvoiceDocumentType(DocumentTypeEnum baseType, string documentTypeShortcut);

        DocumentType GetAdvanceInvoiceCorrectionDocumentType(DocumentTypeEnum baseType, string documentTypeShortcut);

        /// <summary>
        /// Takes a DocumentType such as the one returned by GetAdvanceInvoiceDocumentType.
        /// </summary>
        OperationResult CreateAdvanceInvoice(AdvanceInvoiceParameters advanceInvoiceParameters, DocumentType advanceInvoiceDocumentType);

        CardIndexViewOpenResult OpenAdvanceInvoice(int id);
    }
}
