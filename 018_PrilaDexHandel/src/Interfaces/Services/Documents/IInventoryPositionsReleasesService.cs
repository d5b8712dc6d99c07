/*
 * Declares a try-pattern check that computes the maximum allowed quantity for an inventory
 * document position.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IInventoryPositionsReleasesService
    {
        bool TryCalculatePositionRelease(InventoryPosition inventoryPosition, int inventoryId, out decimal maxAllowedQuantity);
    }
}
