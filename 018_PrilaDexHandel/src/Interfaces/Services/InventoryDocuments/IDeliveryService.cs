/*
 * Contract for keeping deliveries in step with inventory document positions. It creates,
 * re-creates, updates and deletes deliveries, updates basic delivery information and delivered
 * quantities, and splits delivered value. Create and re-create come in single-position and list
 * overloads, while deletion takes only the position, without its document.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.InventoryDocuments
{
    public interface IDeliveryService
    {
        void CreateDelivery(InventoryDocument document, InventoryPosition position);

        void ReCreateDelivery(InventoryDocument document, InventoryPosition position);

        void ReCreateDelivery(InventoryDocument document, IList<InventoryPosition> positions);

        void CreateDelivery(InventoryDocument document, IList<InventoryPosition> positions);

        void DeleteDeliveries(InventoryPosition position);

        void UpdateDeliveries(InventoryDocument document, InventoryPosition position);

        void UpdateBasicDeliveryInformation(InventoryDocument document, InventoryPosition position);

        void UpdateDeliveredQuantities(InventoryDocument document, InventoryPosition position);

        void SplitDeliveredValue(InventoryDocument document, InventoryPosition position);
    }
}
