/*
 * Manages product reservations for document positions: quantitative or delivery-based creation,
 * update and removal, keeping issue date and contractor in step, checking stock and cleaning up
 * carts and lost reservations. Each call returns an operation status, and removing several
 * positions returns an aggregate of statuses.
 */
using PrilaDex.App.Interfaces.Operations;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Reservations
{
    public interface IDocumentReservationManager
    {
        IOperationStatus CreateQuantitativeReservation(IProductReservationContext context, decimal? evidenceQuantity, string code = null);
        IOperationStatus CreateReservationFromDelivery(IProductReservationContext context, int deliveryId, decimal? evidenceQuantity, string code = null);
        IOperationStatus UpdateReservation(IProductReservationContext context, decimal? evidenceQuantity, string code = null);
        IOperationStatus RemoveReservation(IProductReservationContext context);
        IOperationStatusAggregate RemoveReservations(IEnumerable<IProductReservationContext> removedPositions);
        IOperationStatus UpdateDocumentIssueDate(IDocumentContext context);
        IOperationStatus UpdateContractor(IDocumentContext context, int? contractorId);
        IOperationStatus CleanupReservationCart(IDocumentContext context);
        /// <summary>
        /// Returns the available quantity through the out parameter alongside the status, for the
        /// reservedQuantity passed in.
        /// </summary>
        IOperationStatus CheckInventoryState(IProductReservationContext context, decimal reservedQuantity, out decimal avaliableQuantity);
        /// <summary>
        /// inventoryId is passed by ref, so the caller must pass a variable and its value may be
        /// replaced on return.
        /// </summary>
        int GetPositionReservationInventoryId(int documentId, System.Guid documentGuid, int positionId, System.Guid positionGuid, ref int inventoryId);
        void CleanupLostReservationsAsync();
    }
}
