/*
 * Declares validation of one document by id and base type, returning a DataFieldMessage.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Services
{
    public interface IKsefInvoiceExportValidationService
    {
        DataFieldMessage ValidateDocument(int documentId, DocumentBaseTypeEnum documentBaseType);
    }
}
