/*
 * Supplies document custom-field values and ordered lists of related documents, mostly by
 * delegating to three injected repositories. The two list methods share one pattern. They first
 * narrow down the candidate documents and collect their ids. They then fetch
 * order-of-issued-documents rows for those ids and inner-join on the document id. Finally they
 * sort by date, then by the joined row's id, then by number, and keep at most maxOccurs entries.
 */
using System;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Repositories.Warehouse;
using System.Collections.Generic;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Linq;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    /// <summary>
    /// Holds no state besides the repositories passed to the constructor, so each call depends only
    /// on its arguments and repository data.
    /// </summary>
    public class KsefRelatedDocumentsOwnFieldsService : IKsefRelatedDocumentsOwnFieldsService
    {
        private readonly IForeignOrderRepository _foreignOrderRepository;

        private readonly IInventoryRepository _inventoryRepository;
        private readonly IOrderOfIssuedDocumentsRepository _orderOfIssuedDocumentsRepository;

        public KsefRelatedDocumentsOwnFieldsService(IForeignOrderRepository foreignOrderRepository, IInventoryRepository inventoryRepository, IOrderOfIssuedDocumentsRepository orderOfIssuedDocumentsRepository)
        {
            _foreignOrderRepository = foreignOrderRepository;
            _inventoryRepository = inventoryRepository;
            _orderOfIssuedDocumentsRepository = orderOfIssuedDocumentsRepository;
        }

        /// <summary>
        /// Passes straight through to the foreign order repository, with both custom field ids
        /// forwarded unchanged, null included.
        /// </summary>
        public List<ForeginOrderCustomFieldsValuesDBO> GetForeginOrderDocumentCustomFieldsValues(IEnumerable<int> documentIdList, int? customField1Id, int? customField2Id)
        {
            return
                _foreignOrderRepository
                    .GetForeginOrderDocumentCustomFieldsValues(documentIdList, customField1Id, customField2Id);
        }

        /// <summary>
        /// Pobiera wartości dodatkowych pól słownikowych magazynu dla nagłówków dokumentów magazynowych
        /// </summary>
        /// <param name="documentIdList">Lista identyfikatorów dokumentów magazynowych</param>
        /// <param name="customFieldId">Identyfikator dodatkowego pola słownikowego</param>
        /// <returns>Lista dokumentów magazynowych i wartości przypisanych im dodatkowych pól słownikowych</returns>
        public List<InventoryCustomFieldValueDBO> GetWarehouseDocumentCustomFieldValues(IEnumerable<int> documentIdList, int? customFieldId)
        {
            return _inventoryRepository.GetWarehouseDocumentCustomFieldValues(documentIdList, customFieldId);
        }

        public List<(int Id, string Number, DateTime Date)> GetOrderedWZListFromRelatedDocuments(IList<RelatedDocumentLight> relatedDocuments, int maxOccurs = 1000)
        {
            // Keeps only external-issue documents that are not in the buffer, and collapses
            // entries with the same Id, Number and Date into one.
            var derivedRelatedDocuments = relatedDocuments
                .Where(d => d.DocumentTypeId == (short)EntityEnum.DocumentTypeEnum.WydanieZewnetrzne && !d.InBuffer)
                .Select(x => (x.Id, x.Number, x.Date))
                .Distinct()
                .ToList();

            // With no qualifying documents, an empty list is returned before the repository is
            // queried.
            if (derivedRelatedDocuments != null && !derivedRelatedDocuments.Any())
                return new List<(int Id, string Number, DateTime Date)>();

            var documentIdList = derivedRelatedDocuments.Select(x => x.Id).ToList();

            var orderDetails =
                _orderOfIssuedDocumentsRepository.GetByDocumentIdList(
                    documentIdList, (short)EntityEnum.DocumentTypeEnum.WydanieZewnetrzne);

            // Documents that have no order-of-issued-documents row are dropped by the inner join.
            // The row id breaks ties between documents with the same date, and the number breaks
            // any remaining ties. Take runs after sorting, so with maxOccurs 2 and dates 3rd, 1st
            // and 2nd, the 1st and 2nd are kept.
            return (from ro in derivedRelatedDocuments
                    join od in orderDetails on ro.Id equals od.Iddk
                    select (ro.Id, ro.Number, ro.Date, SortOrder: od.Id))
                    .OrderBy(x => x.Date)
                    .ThenBy(x => x.SortOrder)
                    .ThenBy(x => x.Number)
                    .Take(maxOccurs)
                    .Select(x => (x.Id, x.Number, x.Date))
                    .ToList();
        }

        public List<KsefRelatedForeginOrder> GetOrderedZOListFromRelatedDocuments(TradeBaseDocument tradeBaseDocument, int maxOccurs = 100)
        {
            // Id.Value throws if the trade document has no id yet, so it must already be saved.
            var relatedForeignOrders = _foreignOrderRepository.GetAllRelatedForeginOrdersForSaleDocument(tradeBaseDocument.Id.Value);


            // Returns early so no order-detail lookup is made for a sale document without related
            // foreign orders.
            if (!relatedForeignOrders.Any())
                return new List<KsefRelatedForeginOrder>();

            var forginOrderIdList = relatedForeignOrders.Select(x => x.Id).ToList();

            var orderDetails =
                _orderOfIssuedDocumentsRepository.GetByDocumentIdList(forginOrderIdList, (short)EntityEnum.DocumentTypeEnum.ForeignTransaction);


            // Uses the same join and ordering as the external-issue list, but with the
            // foreign-transaction document type. The limit is applied before results are projected
            // into KsefRelatedForeginOrder objects.
            return (from ro in relatedForeignOrders
                    join od in orderDetails on ro.Id equals od.Iddk
                    select (ro.Id, ro.Number, ro.Date, SortOrder: od.Id))
                 .OrderBy(x => x.Date)
                 .ThenBy(x => x.SortOrder)
                 .ThenBy(x => x.Number)
                 .Take(maxOccurs)
                 .Select(x => new KsefRelatedForeginOrder
                 {
                     Id = x.Id,
                     Number = x.Number,
                     Date = x.Date,
                 })
                 .Distinct()
                 .ToList();
        }
    }
}
