/*
 * Contract for the over-release warning on inventory positions: one member shows the warning, the
 * other only builds its text from all positions, the current position and its product name.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface ITooMuchQuantityReleasedServiceWithGui
    {
        void ShowTooMuchQuantityReleasedMessage(IEnumerable<InventoryPositionLight> allPositions, InventoryPositionLight currentPosition);
        string GetTooMuchQuantityReleasedMessage(IEnumerable<InventoryPositionLight> allPositions, InventoryPositionLight currentPosition, string currentProductName);
    }
}
