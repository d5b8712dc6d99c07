/*
 * Declares the reservation work on sale positions: recalculating a position's reservations,
 * computing them for product sets against a default inventory and delivery settlements, choosing
 * an inventory for a department and adding reserved quantities to a position detail.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface ISalePositionsDetailBusinessService
    {
        void RecalculateReservations(Metadata.DTO.SaleBaseDocument doc, SaleBasePosition position, ExecuteOperationArgs operationArgs);
        void CalculateProductSetReservations(SaleBaseDocument document, SaleBasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettelments);
        /// <summary>
        /// The result is nullable, so callers must handle the case where no inventory id comes
        /// back.
        /// </summary>
        int? CalculateInventoryForReservation(int departmentId, int? defaultInventoryId);
        void AddReservationToPosition(SalePositionDetail position, SaleBasePosition salePosition, decimal quantityToReservation, int inventoryId, List<DeliverySettlementLight> deliverySettlements);
        /// <summary>
        /// This overload differs from the one above only in leaving out the owning sale position.
        /// </summary>
        void AddReservationToPosition(SalePositionDetail position, decimal quantityToReservation, int inventoryId, List<DeliverySettlementLight> deliverySettlements);
        void FillInventoryReservarionsForDeliveryReservation(SalePositionDetail position);
    }
}
