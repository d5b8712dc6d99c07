/*
 * Answers inventory and site questions against ProductionDbContext, opening a short-lived context
 * per call. Each query is materialized with ToList or FirstOrDefault inside the using block, so
 * results exist before the context is disposed. Site lists are read without change tracking.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Bom;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Utils;
using PrilaDex.Reports.Services.Interfaces.Inventory;
using Symfonia.MF.Reports.Models.Site;

namespace PrilaDex.Reports.Services.Services.Inventory
{
    public partial class InventoryService : IInventoryService
    {
        /// <summary>
        /// Valid means a KH row with this Id whose Type is 105.
        /// </summary>
        public bool IsInventoryValid(int inventoryId)
        {
            using (var dbContext = new ProductionDbContext())
                return dbContext.KH.Any(x => x.Type == 105 && x.Id == inventoryId);
        }

        /// <summary>
        /// Runs one query per id and stops at the id after the first invalid one. For [1, 2, 3]
        /// with 2 invalid, 3 is never queried. An empty sequence returns true.
        /// </summary>
        public bool AreInventoriesValid(IEnumerable<int> inventoriesId)
        {
            var result = true;
            foreach (var inventoryId in inventoriesId)
            {
                if (!result)
                    return false;
                result = IsInventoryValid(inventoryId);
            }
            return result;
        }

        /// <summary>
        /// Only items whose selected inventory matches are checked. Each gets its State refreshed
        /// from InventoryStates as a side effect. The first one with stock below QuantityToRelease
        /// returns an Error naming the product, and later items keep their old State.
        /// </summary>
        public IResult ValidInventoryStates(IEnumerable<BomItem> bomItems, int inventoryId)
        {
            using (var dbContext = new ProductionDbContext())
                foreach (var item in bomItems.Where(x => x.SelectedInventory.InventoryID == inventoryId))
                {
                    item.SelectedInventory.State = dbContext.InventoryStates.Where(x => x.ItemID == item.Product.HMID && x.InventoryID == inventoryId).Select(x => x.State).FirstOrDefault();
                    if ((double)item.SelectedInventory.State < item.QuantityToRelease)
                        return new Error($"Stan magazynowy produktu:\n {item.Product.ItemName}\n jest mniejszy od ilości do wydania.");
                }
            return new Success();
        }

        public IEnumerable<Site> GetSites()
        {
            using (var dbContext = new ProductionDbContext())
                return dbContext.Sites.Include(x => x.KH).AsNoTracking().ToList();
        }

        public IEnumerable<int> GetSiteIds()
        {
            using (var dbContext = new ProductionDbContext())
                return dbContext.Sites.AsNoTracking().Select(x => x.Id).ToList();
        }

        public Site GetSiteById(int siteId)
        {
            using (var dbContext = new ProductionDbContext())
                return dbContext.Sites.Include(z => z.KH).Where(x => x.Id == siteId).AsNoTracking().FirstOrDefault();
        }

        /// <summary>
        /// No id gives an empty string, while an id with no matching site gives null.
        /// </summary>
        public string GetProductionSiteCodeById(int? inventoryId)
        {
            if (!inventoryId.HasValue)
                return string.Empty;
            using (var dbContext = new ProductionDbContext())
                return dbContext.Sites.Where(c => c.Id == inventoryId).Select(c => c.KH.Code).FirstOrDefault();
        }

        public string GetErpSiteCodeById(int? inventoryId)
        {
            if (!inventoryId.HasValue)
                return string.Empty;
            using (var dbContext = new ProductionDbContext())
                return dbContext.KH.Where(c => c.Id == inventoryId).Select(c => c.Code).FirstOrDefault();
        }
    }
}
