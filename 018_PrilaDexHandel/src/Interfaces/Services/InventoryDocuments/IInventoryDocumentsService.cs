using PrilaDex.Handel.Interfaces.DTO.InventoryDocuments;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.InventoryDocuments
{
    /// <summary>
    /// Saving, issuing and loading inventory documents, and their settlements and reservations.
    /// </summary>
    public interface IInventoryDocumentsService
    {
        /// <summary>
        /// The purpose of this method is saving new and existing inventory documents.
        /// </summary>
        /// <param name="inventoryDocumentDTO">document to save</param>
        /// <returns></returns>
        bool Save(IInventoryDocumentDTO inventoryDocumentDTO);

        /// <summary>
        /// Use only in RI controller
        /// </summary>
        /// <param name="json"></param>
        /// <param name="documentBaseTypeEnum"></param>     
        /// <returns>Instance full inventory document dto and query to save</returns>
        object[] SaveJsonForRI(string json,DocumentBaseTypeEnum documentBaseTypeEnum);

        /// <summary>
        /// Use only in RI controller
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="id"></param>
        /// <param name="documentBaseTypeEnum"></param>
        /// <param name="inventoryDocumentDTO"></param>
        /// <returns></returns>
        bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentBaseTypeEnum,
            IInventoryDocumentDTO inventoryDocumentDTO, DocumentTypeEnum documentType);

        /// <summary>
        /// Issues the given inventory document. The result reports success.
        /// </summary>
        bool Issue(IInventoryDocumentDTO inventoryDocumentDTO);

        /// <summary>
        /// Method returns inventory document dto
        /// </summary>
        /// <param name="inventoryDocumentId"></param>
        /// <returns></returns>
        IInventoryDocumentDTO Load(int inventoryDocumentId);

        /// <summary>
        /// Settlements are loaded per inventory position id.
        /// </summary>
        IList<IInventoryPositionSettlementDTO> LoadPositionSettlements(int inventoryPositionId);

        IList<IInventoryPositionSettlementDTO> LoadPositionReservationSettlements(int inventoryPositionId);

        IList<WarehouseDeliveryDTO> LoadProductDeliveriesFromInventory(int productId, int inventoryId);

        /// <summary>
        /// Cart reservations are keyed by a Guid rather than a database id.
        /// </summary>
        IList<IInventoryPositionSettlementDTO> LoadCartPositionReservations(Guid guid);

        /// <summary>
        /// Asynchronously drop temporary reservations for produvt settlements for the specified document.
        /// </summary>
        /// <param name="documentGuid"></param>
        void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid);
    }
}
