/*
 * Recalculates document positions after a product change on a position, across a whole document,
 * or after a quantity change on an inventory position given its previous value.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IPositionCalculatorService
    {
        void CalculateAfterProductChange(BasePosition position, BaseDocument document, string fieldPath,
            bool isMultilink, ExecuteOperationArgs operationArgs);

        void RecalculateDocument(BaseDocument document);
        void RecalculateAfterQuantityChange(InventoryDocument doc, InventoryPosition position, decimal oldValue, ExecuteOperationArgs args);
    }
}
