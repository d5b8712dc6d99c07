/*
 * Validates the document number carried by the operation arguments and returns a MessageResult.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IDocumentNumberValidateService
    {
        MessageResult ValidateAndAsk(ExecuteOperationArgs operationArgs);
    }
}
