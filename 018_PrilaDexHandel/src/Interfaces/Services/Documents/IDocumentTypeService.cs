/*
 * Declares document type checks: whether a type, given as an enum or an id, is a correction, and
 * whether an id is an advance invoice correction.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.BusinessLayer.Enums;

    /// <summary>
    /// Serwis do obsługi typów dokumentów
    /// </summary>
    public interface IDocumentTypeService
    {
        bool IsCorrectionDocType(DocumentTypeEnum docType);

        bool IsCorrectionDocType(int docTypeId);

        bool IsAdvanceInvoiceCorrectionDocType(int docTypeId);
    }
}
