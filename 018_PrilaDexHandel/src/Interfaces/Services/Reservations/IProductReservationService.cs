/*
 * Lower-level reservation contract keyed by session, document type, document id and GUID, and
 * position id and GUID. It creates, updates, deletes and merges reservations, changes contractor
 * and issue date across a document's reservations, reads stock state and cleans up lost
 * reservations. Several operations also have an Async-named variant that returns void, so callers
 * get no count or result from it.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Services.Reservations
{
    public interface IProductReservationService
    {
        /// <summary>
        /// quantity and cartId are ref: callers must pass variables, and both values may be
        /// replaced on return.
        /// </summary>
        int CreateQuantitativeProductReservationForDocumentPosition(string sessionId, int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, string reservationCode, string reservationName, int? inventoryId, int productId, ref decimal quantity, ref int? cartId);
        int CreateProductReservationFromDeliveryForDocumentPosition(string sessionId, int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, string reservationCode, string reservationName, int? inventoryId, int deliveryId, int productId, ref decimal quantity, ref int? cartId);
        /// <summary>
        /// Unlike the create methods, this takes the reservation type as an int together with the
        /// issue date and the contractor id.
        /// </summary>
        int UpdateProductReservationForDocumentPosition(int reservationType, string sessionId, int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, DateTime? issueDate, string reservationCode, string reservationName, int? inventoryId, int? contractorId, int productId, ref decimal quantity, ref int? cartId);
        int GetPositionReservationInventoryId(int documentId, Guid documentGuid, int positionId, Guid positionGuid, ref int inventoryId);
        int UpdateContractorForProductReservationsForDocument(int documentType, int? documentId, Guid documentGuid, int? contractorId);
        int UpdateIssueDateForProductReservationsForDocument(int documentType, int? documentId, Guid documentGuid, DateTime? IssueDate);
        /// <summary>
        /// Unlike its neighbours, this takes a non-nullable documentId and no document GUID.
        /// </summary>
        int UpdateContractorAndIssueDateForPermanentReservationsForDocument(int documentType, int documentId, int? contractorId, DateTime? issueDate);
        int DeleteProductReservationForDocumentPosition(int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, string reservationCode, string reservationName);
        int DeleteTemporaryProductReservationsForDocument(Guid documentGuid);
        void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid);
        int MergeProductReservationsForDocument(int documentType, int documentId);
        void MergeProductReservationsForDocumentAsync(int documentType, int documentId);
        Handel.BusinessLayer.Entities.Inventories.InventoryState GetInventoryState(int productId, int inventoryId);
        void GetTotalInventoryState(int productId, out decimal amountInStore, out decimal amountToSale);
        void UpdateReservationStatus(System.Guid documentGuid, int status);
        void CleanupLostReservations();
        void CleanupLostReservationsAsync();
    }
}
