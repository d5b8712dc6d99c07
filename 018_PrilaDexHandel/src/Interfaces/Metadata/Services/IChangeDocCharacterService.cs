/*
 * Changes the character of a document: a SaleDocument through ChangeToPar or ChangeToVat, or any
 * BaseDocument from one type shortcut to another. Each call returns an OperationResult.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface IChangeDocCharacterService
    {
        OperationResult ChangeToPar(SaleDocument saleDoc, ExecuteOperationArgs args);

        OperationResult ChangeToVat(SaleDocument saleDoc, ExecuteOperationArgs args);

        OperationResult ChangeType(string sourceShortcut, string targetShortcut, BaseDocument doc, ExecuteOperationArgs args);
    }
}
