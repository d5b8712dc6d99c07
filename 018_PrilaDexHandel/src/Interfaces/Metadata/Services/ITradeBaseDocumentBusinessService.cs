/*
 * Base contract that the sale and purchase business services both extend. It sets the payment
 * deadline, reacts to a change of the pay registry id, and decides whether a position's value must
 * be checked as greater than zero.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface ITradeBaseDocumentBusinessService
    {
        void SetPaymentDeadline(TradeBaseDocument doc);

        void PayRegistryIdValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, TradeBaseDocument doc);

        bool ShouldValidateValueGreaterThanZero(TradeBasePositionLight pos, TradeBaseDocument doc);
    }
}
