/*
 * Reads inventories by id, in full, per user (with or without an explicit user id) or per
 * department, along with a department's default inventory. It also fetches custom field values for
 * warehouse documents, the inventory documents related to a sale document, and an inventory's FK
 * account text.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Inventories
{
    public interface IInventoryRepository
    {
        Inventory GetById(int id);

        List<Inventory> GetAll();

        List<Inventory> GetAllUserInventories();

        List<Inventory> GetAllUserInventories(int userId);

        List<Inventory> GetAllDepartmentInventories(int departmentId);

        Inventory GetDefaultInventoryForDepartment(int departmentId);

        List<InventoryCustomFieldValueDBO> GetWarehouseDocumentCustomFieldValues(IEnumerable<int> documentIdList, int? customFieldId);

        List<KsefRelatedInventoryDocument> GetAllRelatedInventoryDocumentsForSaleDocument(int saleDocumentId);

        string GetInventoryFKAccount(int inventoryId);
    }
}
