/*
 * Declares a protection check for fiscalized sale documents that returns the document inside an
 * OperationResult.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IFiscalizedDocumentHelperService
    {
        OperationResult<SaleDocument> ShouldProtectFiscalizedDocuments(ExecuteOperationArgs args, SaleDocument doc);
    }
}
