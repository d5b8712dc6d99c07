/*
 * Declares one call that shows the advance invoice correction parameters window for a sale
 * document and returns an OperationResult.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IAdvanceInvoiceCorrectionParametersViewerService
    {
        OperationResult ShowParametersWindow(ExecuteOperationArgs operationArgs, SaleDocument doc);
    }
}
