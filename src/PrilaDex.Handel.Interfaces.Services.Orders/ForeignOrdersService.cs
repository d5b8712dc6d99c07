// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds. Only
// EArchiveInvoiceV1Service takes it, and no code calls its members: they are not written here.
using System;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.Orders;

namespace PrilaDex.Handel.Interfaces.Services.Orders
{
    /// <summary>Foreign orders as DTOs, their stock figures and reservations; no code of the program asks for them.</summary>
    public class ForeignOrdersService : IForeignOrdersService
    {
        public bool Save(IForeignOrderDTO foreignOrderDTO) => throw NotWritten();

        public object[] SaveJsonForRI(string xml, DocumentBaseTypeEnum documentBaseTypeEnum) => throw NotWritten();

        public bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentBaseTypeEnum, IForeignOrderDTO foreignOrderDTO, DocumentTypeEnum documentType)
            => throw NotWritten();

        public bool Issue(IForeignOrderDTO foreignOrderDTO) => throw NotWritten();

        public IForeignOrderDTO Load(int saleDocumentId) => throw NotWritten();

        public void GetInventoryState(int productId, int inventoryId, out decimal amountInStore, out decimal amountToSale) => throw NotWritten();

        public void GetTotalInventoryState(int productId, out decimal amountInStore, out decimal amountToSale) => throw NotWritten();

        public void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid) => throw NotWritten();

        private static NotSupportedException NotWritten() =>
            new NotSupportedException("Zamówienia obce jako DTO nie są tu napisane: żadna część programu ich nie wywołuje.");
    }
}
