/*
 * Declares one handler for a change in a position's product id value, which takes operation
 * arguments, event parameters, the sale base document and the position, and returns an operation
 * result.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
  public interface ISaleBasePositionProductIdService
  {
    OperationResult ExecuteProductIdValueChanged( ExecuteOperationArgs operationArgs,
     ExecuteEventOperationParams eventParams, SaleBaseDocument doc, SaleBasePosition position);
  }
}
