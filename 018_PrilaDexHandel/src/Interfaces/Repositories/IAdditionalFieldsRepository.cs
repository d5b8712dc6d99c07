/*
 * Reads and saves additional field values for documents, their positions and warehouse deliveries,
 * keyed by a classification Guid. Values come back as dictionaries from field name to value. The
 * nested forms key an outer dictionary by an int id, with one inner dictionary for each id.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IAdditionalFieldsRepository
    {
        /// <summary>
        /// onlyActive defaults to true, so callers get only active fields unless they pass false.
        /// </summary>
        List<AdditionalField> GetFields(Guid ClasificationGuid, bool onlyActive = true);

        Dictionary<string, object> GetDocumentFieldsValues(Guid clasificationGuid, int documentId);

        void SaveDoucmentFieldsValues(Guid clasificationGuid, int documentId, IEnumerable<KeyValuePair<string, object>> values);

        /// <summary>
        /// customSchema and customParentIdColumn are optional and default to null.
        /// </summary>
        Dictionary<int, Dictionary<string, object>> GetPositionsFieldsValues(Guid clasificationGuid, int documentId,
                                                                             string customSchema = default(string),
                                                                             string customParentIdColumn = default(string));

        Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValues(int positonId);

        /// <summary>
        /// There are two overloads: this one finds a position by int id together with its document
        /// base type, and the other finds it by position Guid.
        /// </summary>
        Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(int positionId, DocumentBaseTypeEnum documentBaseTypeEnum);

        /// <summary>
        /// Returns one string for each delivery id, with the values written as XML, for the named
        /// business object.
        /// </summary>
        Dictionary<int, string> GetWarehouseDeliveriesFieldsValuesAsXML(IEnumerable<int> deliveriesId, string businessObjName);

        Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(Guid positionGuid);

        Dictionary<int, Dictionary<string, object>> GetProductWarehouseDeliveriesFromInventoryFieldsValues(int productId, int inventoryId);
    }
}
