/*
 * Shows delivery details for an inventory document's positions, resolves which product delivery a
 * position uses, and loads existing deliveries into a delivery detail object.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IPositionDeliveryDetailsViewerService
    {
        OperationResult ShowPositionDeliveryDetails(ExecuteOperationArgs operationArgs, InventoryDocument doc, bool editMode);

        void ResolveDeliverySelection(PositionDeliveryDetail positionDeliveryDetail,
            InventoryPosition inventoryPosition, ProductDeliveryLight selectedDelivery = null);

        /// <summary>
        /// Callers that omit loadExhaustedDeliveries pass false.
        /// </summary>
        void LoadExistingProductDeliveries(PositionDeliveryDetail positionDeliveryDetail,
            InventoryPosition inventoryPosition, bool loadExhaustedDeliveries = false);
    }
}
