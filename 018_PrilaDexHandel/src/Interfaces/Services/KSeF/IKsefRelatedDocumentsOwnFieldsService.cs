/*
 * Reads custom-field values for foreign-order and warehouse documents by id list, and extracts
 * ordered ZO and WZ entries from a trade document or its related documents.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;

using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    public interface IKsefRelatedDocumentsOwnFieldsService
    {
        List<ForeginOrderCustomFieldsValuesDBO> GetForeginOrderDocumentCustomFieldsValues(IEnumerable<int> documentIdList, int? customField1Id, int? customField2Id);
        List<InventoryCustomFieldValueDBO> GetWarehouseDocumentCustomFieldValues(IEnumerable<int> documentIdList, int? customFieldId);
        /// <summary>
        /// maxOccurs defaults to 100 here and to 1000 in the WZ variant, which returns plain (Id,
        /// Number, Date) tuples instead of KsefRelatedForeginOrder objects.
        /// </summary>
        List<KsefRelatedForeginOrder> GetOrderedZOListFromRelatedDocuments(TradeBaseDocument tradeBaseDocument, int maxOccurs = 100);
        List<(int Id, string Number, DateTime Date)> GetOrderedWZListFromRelatedDocuments(IList<RelatedDocumentLight> relatedDocuments, int maxOccurs = 1000);
    }
}
