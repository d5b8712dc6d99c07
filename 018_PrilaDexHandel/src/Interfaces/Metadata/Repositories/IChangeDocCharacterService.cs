/*
 * Declares two operations that each take a sale document with operation arguments and return an
 * operation result, one named for Par and one for Vat.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
  public interface IChangeDocCharacterService
  {
    OperationResult ChangeToPar(SaleDocument saleDoc, ExecuteOperationArgs args);

    OperationResult ChangeToVat(SaleDocument saleDoc, ExecuteOperationArgs args);
  }
}
