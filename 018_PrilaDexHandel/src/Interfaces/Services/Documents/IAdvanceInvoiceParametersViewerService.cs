/*
 * Declares one call that shows the advance invoice parameters window for a foreign order document
 * and returns an OperationResult.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IAdvanceInvoiceParametersViewerService
    {
        OperationResult ShowAdvanceParametersWindow(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc);
    }
}
