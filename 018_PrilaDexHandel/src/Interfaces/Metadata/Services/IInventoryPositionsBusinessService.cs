/*
 * Validates inventory position values and tries quantity changes. Each TryChangePositionQuantity
 * variant reports the maximum allowed quantity through an out parameter.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface IInventoryPositionsBusinessService
    {
        bool IsPositionValueValid(InventoryDocument doc, InventoryPosition position);
        bool IsPositionValueValid(InventoryDocument doc, InventoryPositionLight position);

        bool
            TryChangePositionQuantity(InventoryDocument inventoryDocument, InventoryPosition position,
                out decimal maxAllowedQuantity);

        /// <summary>
        /// Works from plain values (whether related trade documents exist, the position id and its
        /// evidence quantity) instead of document objects.
        /// </summary>
        bool
            TryChangePositionQuantity(bool hasRelatedTradeDocuments, int positionId, decimal positionEvidenceQuantity, out decimal maxAllowedQuantity);
    }
}
