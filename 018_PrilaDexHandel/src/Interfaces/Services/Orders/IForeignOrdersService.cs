/*
 * Saves, issues and loads foreign orders, including XML-based saving with document base and type
 * enums, answers stock-state queries and removes temporary product reservations by document GUID.
 */
using PrilaDex.Handel.Interfaces.DTO.Orders;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;

namespace PrilaDex.Handel.Interfaces.Services.Orders
{
    public interface IForeignOrdersService
    {
        bool Save(IForeignOrderDTO foreignOrderDTO);
        object[] SaveJsonForRI(string xml, DocumentBaseTypeEnum documentBaseTypeEnum);
        bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentBaseTypeEnum, IForeignOrderDTO foreignOrderDTO, DocumentTypeEnum documentType);
        bool Issue(IForeignOrderDTO foreignOrderDTO);
        IForeignOrderDTO Load(int saleDocumentId);
        /// <summary>
        /// Results come back through out parameters: the amount in store and the amount to sale,
        /// for one inventory here or, in GetTotalInventoryState, without an inventory id.
        /// </summary>
        void GetInventoryState(int productId, int inventoryId, out decimal amountInStore, out decimal amountToSale);
        void GetTotalInventoryState(int productId, out decimal amountInStore, out decimal amountToSale);
        void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid);
    }
}
