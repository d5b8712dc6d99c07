/*
 * Declares validation of a trade document's KSeF status for an operation, returning an
 * OperationResult.
 */
namespace PrilaDex.Handel.Interfaces.Services
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IKsefOperationValidationService
    {
        OperationResult ValidateKsefStatus(ExecuteOperationArgs args, TradeBaseDocument doc);
    }
}
