/*
 * Reads inventory records and inventory-related values through Entity Framework contexts that are
 * created and disposed inside each method. Two factories supply separate contexts: the trade
 * context holds inventories and users, and the metadata context holds department links,
 * permissions and the custom-field procedure. Most methods wrap their body in
 * OperationContext.Resolve with a name and their key argument. Some methods build on others: the
 * current-user overload calls the by-id overload, and the department default calls GetById. Each
 * method materializes its results before its context is disposed.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Metadata;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class InventoryRepository : IInventoryRepository
    {
        /// <summary>
        /// Contexts from these factories live only for a single method body, so no context or
        /// tracked entity is shared between calls.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IMetadataTradeDbContextFactory metadataTradeDbContextFactory;
        private readonly ILoginService loginService;

        public InventoryRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            IMetadataTradeDbContextFactory metadataTradeDbContextFactory,
            ILoginService loginService)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.metadataTradeDbContextFactory = metadataTradeDbContextFactory;
            this.loginService = loginService;
        }

        public Inventory GetById(int id)
        {
            return OperationContext.Resolve("InventoryRepository.GetById", id, () =>
            {
                Inventory result = null;
                using (var dbContext = this.tradeDbContextFactory.Create())
                {
                    // Returns null when no inventory has the given id.
                    result = dbContext.Inventories.FirstOrDefault(i => i.Id == id);
                }
                return result;
            });
        }

        public List<Inventory> GetAll()
        {
            return OperationContext.Resolve("InventoryRepository.GetAll", () =>
            {
                var result = new List<Inventory>();
                using (var dbContext = this.tradeDbContextFactory.Create())
                {
                    result = dbContext.Inventories.ToList();
                }

                return result;
            });
        }

        public List<Inventory> GetAllUserInventories(int userId)
        {
            return OperationContext.Resolve("InventoryRepository.GetAllUserInventories", userId, () =>
            {
                var result = new List<Inventory>();
                using (var dbContext = this.tradeDbContextFactory.Create())
                {
                    // Selects the user row and flattens its Inventories collection, so an unknown
                    // userId yields an empty list rather than null.
                    result = dbContext.UserInfos
                        .Where(user => user.Id == userId)
                        .SelectMany(u => u.Inventories, (u, i) => i)
                        .ToList();
                }

                return result;
            });
        }

        public List<Inventory> GetAllUserInventories()
        {
            return OperationContext.Resolve("InventoryRepository.GetAllUserInventories", () =>
            {
                // With no logged-in user this returns null, not an empty list, so callers must
                // check for null. Otherwise it delegates to the overload with the user's Id.
                return this.loginService.CurrentUser != null 
                    ? this.GetAllUserInventories(this.loginService.CurrentUser.Id)
                    : null;
            });
        }

        public List<Inventory> GetAllDepartmentInventories(int departmentId)
        {
            return OperationContext.Resolve("InventoryRepository.GetAllDepartmentInventories", departmentId, () =>
            {
                // Loads every inventory into memory first and filters afterwards, because the
                // department lookup runs against the separate metadata context and the two sets
                // are matched here rather than in SQL.
                var result = GetAll();

                var departmentInventories = new List<int>();
                using (var metadataTradeDbContext = this.metadataTradeDbContextFactory.Create())
                {
                    departmentInventories = metadataTradeDbContext.DepartmentInventoryInfos
                        .Where(c => c.DepartmentId == departmentId)
                        .Select(c => c.Id)
                        .ToList();
                }

                // Keeps inventories whose Id appears among the Id values of the matched
                // DepartmentInventoryInfos rows. For example, ids [3, 7] against inventories 1 to
                // 10 keep 3 and 7, and an empty lookup gives an empty list.
                result = result.Where(c => departmentInventories.Contains(c.Id)).ToList();

                return result;
            });

        }

        public Inventory GetDefaultInventoryForDepartment(int departmentId)
        {
            return OperationContext.Resolve("InventoryRepository.GetDefaultInventoryForDepartment", departmentId, () =>
            {
                DepartmentInventoryPermission defaultDepartmentInventoriyPermission;
                using (var metadataTradeDbContext = this.metadataTradeDbContextFactory.Create())
                {
                    // FirstOrDefault has no ordering, so when a department has several matching
                    // rows, the database decides which one is returned.
                    defaultDepartmentInventoriyPermission = metadataTradeDbContext
                        .DepartmentInventoryPermissions
                        .Where(c => c.DepartmentId == departmentId && c.Type == 108)
                        .FirstOrDefault();
                }

                if (defaultDepartmentInventoriyPermission != null)
                {
                    // Runs a second lookup on the trade side. Null results both when no permission
                    // row exists and when the referenced inventory is missing.
                    return this.GetById(defaultDepartmentInventoriyPermission.InventoryId);
                }

                return null;
            });
        }

        public List<InventoryCustomFieldValueDBO> GetWarehouseDocumentCustomFieldValues(IEnumerable<int> documentIdList,
            int? customFieldId)
        {
            // A missing custom field id returns an empty list without opening a context.
            if (!customFieldId.HasValue)
            {
                return new List<InventoryCustomFieldValueDBO>();
            }

            // Builds a one-column id table for a table-valued parameter. A null documentIdList
            // throws during enumeration, while an empty one sends an empty table.
            var dt = new DataTable();
            dt.Columns.Add("Id", typeof(int));
            foreach (var id in documentIdList)
            {
                dt.Rows.Add(id);
            }

            using (var context = this.metadataTradeDbContextFactory.Create())
            {
                // A Structured parameter's TypeName must name the server's table type, and the
                // DataTable columns must match its layout.
                var IdListParameter = new SqlParameter()
                {
                    ParameterName = "@IdList",
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "HM.IntListTypeUnique",
                    Value = dt
                };

                var documentCustomFieldIdParameter = new SqlParameter()
                {
                    ParameterName = "@customFieldId",
                    SqlDbType = SqlDbType.Int,
                    Value = customFieldId.Value
                };

                var sql = @"EXEC HM.GetWarehouseDocumentCustomFieldValues @IdList, @customFieldId";

                // ToList runs the query before the context is disposed, because SqlQuery results
                // are enumerated lazily.
                return context.Database.SqlQuery<InventoryCustomFieldValueDBO>(sql, IdListParameter, documentCustomFieldIdParameter).ToList();
            }
        }

        // KSEF
        public List<KsefRelatedInventoryDocument> GetAllRelatedInventoryDocumentsForSaleDocument(int saleDocumentId)
        {
            // Creates TradeDbContext directly rather than through the factory, and this method is
            // not wrapped in OperationContext.Resolve.
            using (var dbContext = new TradeDbContext())
            {
                // The aliases Number and Date let SqlQuery map the columns by name onto the result
                // type's properties.
                var sql = @"SELECT [Id], [DocumentCode] AS [Number], [DateW] AS [Date] FROM HM.ft_GetAllRelatedInventoryDocumentsForSaleDocument (@cSaleDocId) ";
                object[] parameters = { new SqlParameter("@cSaleDocId", saleDocumentId) };
                return dbContext.Database.SqlQuery<KsefRelatedInventoryDocument>(sql, parameters).ToList();
            }
        }

        public string GetInventoryFKAccount(int inventoryId)
        {
            return OperationContext.Resolve("InventoryRepository.GetInventoryFKAccount",
                inventoryId, () =>
                {
                    using (var dbContext = this.tradeDbContextFactory.Create())
                    {
                        // Returns khfk for the matching hm.KH row of type 105, or null when no row
                        // matches.
                        return dbContext.Database.SqlQuery<string>("SELECT kh.khfk FROM hm.KH kh WHERE kh.typ = 105 and kh.id = @id",
                            new SqlParameter("id", inventoryId)).FirstOrDefault();
                    }
                });
        }
    }
}
