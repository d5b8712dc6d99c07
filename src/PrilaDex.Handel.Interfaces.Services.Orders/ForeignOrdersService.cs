// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds; written over
// 017's stock and document-procedure repositories. Only EArchiveInvoiceV1Service takes it, and it calls none of
// its members: saving, issuing and loading a foreign order as a DTO (ForeignOrderDTO) are not written here.
using System;
using System.Threading.Tasks;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.DTO.Orders;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Interfaces.Services.Orders
{
    /// <summary>
    /// Foreign orders: their stock figures and temporary reservations through the stock repository, the
    /// RI conversion through the company database's procedure; the DTO's save, issue and load say they are not here.
    /// </summary>
    public class ForeignOrdersService : IForeignOrdersService
    {
        private readonly IInventoryStateRepository inventoryStateRepository;
        private readonly IDocumentToXMLToSQLRepository documentToXMLToSQLRepository;

        public ForeignOrdersService(IInventoryStateRepository inventoryStateRepository, IDocumentToXMLToSQLRepository documentToXMLToSQLRepository)
        {
            this.inventoryStateRepository = inventoryStateRepository;
            this.documentToXMLToSQLRepository = documentToXMLToSQLRepository;
        }

        public bool Save(IForeignOrderDTO foreignOrderDTO) => throw NotWritten();

        public object[] SaveJsonForRI(string xml, DocumentBaseTypeEnum documentBaseTypeEnum)
            => documentToXMLToSQLRepository.SaveJsonForRI(xml, documentBaseTypeEnum);

        public bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentBaseTypeEnum, IForeignOrderDTO foreignOrderDTO, DocumentTypeEnum documentType)
            => throw NotWritten();

        public bool Issue(IForeignOrderDTO foreignOrderDTO) => throw NotWritten();

        public IForeignOrderDTO Load(int saleDocumentId) => throw NotWritten();

        public void GetInventoryState(int productId, int inventoryId, out decimal amountInStore, out decimal amountToSale)
        {
            var state = inventoryStateRepository.GetInventoryState(productId, inventoryId);
            amountInStore = (decimal)(state?.AmountInStore ?? 0);
            amountToSale = (decimal)(state?.AmountToSale ?? 0);
        }

        public void GetTotalInventoryState(int productId, out decimal amountInStore, out decimal amountToSale)
            => inventoryStateRepository.GetTotalInventoryState(productId, out amountInStore, out amountToSale);

        public void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid)
            => Task.Run(() => inventoryStateRepository.DeleteTemporaryProductReservationsForDocument(documentGuid));

        private static NotSupportedException NotWritten() =>
            new NotSupportedException("Zapis, zatwierdzenie i wczytanie zamówienia obcego jako DTO nie są tu napisane: żadna część programu ich nie wywołuje.");
    }
}
