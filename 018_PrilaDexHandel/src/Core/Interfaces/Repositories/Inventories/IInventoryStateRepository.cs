/*
 * Declares data access for per-product, per-inventory stock records and for product reservations
 * tied to document positions. The reservation methods identify a document and a position both by
 * nullable integer ids and by GUIDs, so they can reach positions that have no database id yet;
 * most of them return an int. Stock records are read, created, updated and locked by product and
 * inventory pair. The two LockInventoryState overloads take either that pair or a record already
 * loaded.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Core.Interfaces.DTO.Inventories;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Inventories
{
    public interface IInventoryStateRepository
    {
        /// <summary>
        /// quantity and cartId are passed by ref, so the implementation can change the caller's
        /// values; read them back after the call instead of assuming the requested quantity went
        /// through.
        /// </summary>
        int CreateQuantitativeProductReservationForDocumentPosition(string sessionId, int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, string reservationCode, string reservationName, int inventoryId, int productId, ref decimal quantity, ref int? cartId);
        /// <summary>
        /// Same shape as the quantitative variant, plus a deliveryId naming the delivery the
        /// reservation is drawn from.
        /// </summary>
        int CreateProductReservationFromDeliveryForDocumentPosition(string sessionId, int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, string reservationCode, string reservationName, int inventoryId, int deliveryId, int productId, ref decimal quantity, ref int? cartId);
        /// <summary>
        /// reservationType picks the kind of reservation; issueDate and contractorId are nullable,
        /// so positions without them can still be updated.
        /// </summary>
        int UpdateProductReservationForDocumentPosition(int reservationType, string sessionId, int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, DateTime? issueDate, string reservationCode, string reservationName, int inventoryId, int? contractorId, int productId, ref decimal quantity, ref int? cartId);
        /// <summary>
        /// The found inventory id comes back through the ref argument, not through the int return
        /// value.
        /// </summary>
        int GetPositionReservationInventoryId(int documentId, Guid documentGuid, int positionId, Guid positionGuid, ref int inventoryId);
        int MergeProductReservationsForDocument(int documentType, int documentId);
        int DeleteProductReservationForDocumentPosition(int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, string reservationCode, string reservationName);
        int DeleteTemporaryProductReservationsForDocument(Guid documentGuid);
        int UpdateContractorForProductReservationsForDocument(int documentType, int? documentId, Guid documentGuid, int? contractorId);
        int UpdateIssueDateForProductReservationsForDocument(int documentType, int? documentId, Guid documentGuid, DateTime? IssueDate);
        /// <summary>
        /// Unlike the methods above, the document id is non-nullable and no GUID is taken, so only
        /// documents already stored with an id can be addressed.
        /// </summary>
        int UpdateContractorAndIssueDateForPermanentReservationsForDocument(int documentType, int documentId, int? contractorId, DateTime? issueDate);
        void CleanupLostReservations();
        void UpdateReservationStatus(Guid documentGuid, int status);
        void LockInventoryState(int productId, int inventoryId);
        void LockInventoryState(InventoryState inventoryState);
        InventoryState GetInventoryState(int productId, int inventoryId);
        InventoryState CreateInventoryState(int ProductId, int InventoryId);
        void UpdateInventoryState(InventoryState inventoryState);
        List<InventoryState> GetInventoryStatesOfProduct(int productId, bool withSummary = false);
        List<InventoryStateInfo> GetInventoryStateInfos(int productId);
        /// <summary>
        /// Both totals come back through out parameters.
        /// </summary>
        void GetTotalInventoryState(int productId, out decimal amountInStore, out decimal amountToSale);
        InventoryState GetInvontoryStateById(int inventoryStateId);
        /// <summary>
        /// inventoryId is nullable; showEmptyState defaults to true and ignoreServices to false.
        /// </summary>
        IQueryable<ProductInventoryStateInfo> GetProductInventoryStateInfo(int? inventoryId, WorkingContext ctx, bool showEmptyState = true, bool ignoreServices = false);
    }

}
