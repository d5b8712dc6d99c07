/*
 * Declares four yes/no checks, each taking only the operation arguments: removing a position,
 * cancelling a document, allowing a position removal, and confirming advance-invoice
 * fiscalization.
 */
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface ISaleDocumentConditionalConfirmationService
    {
        bool ConfirmRemovingPosition(ExecuteOperationArgs operationArgs);
        bool ConfirmCancellingDocument(ExecuteOperationArgs operationArgs);
        bool CanRemoveDocumentPosition(ExecuteOperationArgs operationArgs);
        bool ConfirmAdvanceInvoiceFiscalization(ExecuteOperationArgs operationArgs);
    }
}
