using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Symfonia.MF.Reports.Common.Enums;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Utils;
using static PrilaDex.Manufacturing.Core.ErpTables;
using ModuleDefs = PrilaDex.Manufacturing.Module.Defs;

namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>The stock documents of the material screens: their ERP document types and the lines kept in the production database.</summary>
    public static class DocumentServiceExtensions
    {
        /// <summary>
        /// The ERP document type for the kind of document of an order of the given type: the order type's own
        /// type when the production setting says the type comes from the order, else the module's default;
        /// the corrections (WZ, PZ) by their ERP code. Null when none is configured.
        /// </summary>
        public static VExtStockDocTypes GetInventoryDocumentType(this IDocumentService documentService, DockType dockType, int orderTypeId)
        {
            using (var db = new ProductionDbContext())
            {
                if (dockType == DockType.Wz || dockType == DockType.Pz)
                    return db.Database.SqlQuery<VExtStockDocTypes>("select top 1 Code from MF.vExtStockDocTypes where Active = 1 and Code = @code",
                        new SqlParameter("@code", dockType.ToString().ToUpperInvariant())).FirstOrDefault();

                int? typeId;
                var fromOrder = db.ProductionSysSettings.Where(x => x.Key == ModuleDefs.ParametersGetDocTypeFromOrder).Select(x => x.Value).FirstOrDefault();
                if (fromOrder == "1" || string.Equals(fromOrder, bool.TrueString, StringComparison.OrdinalIgnoreCase))
                {
                    var orderType = db.Set<ProductionOrderType>().FirstOrDefault(x => x.Id == orderTypeId);
                    typeId = dockType == DockType.Issue ? orderType?.InventoryDocOUT : dockType == DockType.income ? orderType?.InventoryDocIN : orderType?.InventoryTrashDocIN;
                }
                else
                {
                    var key = dockType == DockType.Issue ? ModuleDefs.ParametersDefaultInventoryDocTypeIssue
                        : dockType == DockType.income ? ModuleDefs.ParametersDefaultInventoryDocTypeIncome : ModuleDefs.ParametersDefaultInventoryDocTypeIncomeTrash;
                    typeId = int.TryParse(db.ProductionSysSettings.Where(x => x.Key == key).Select(x => x.Value).FirstOrDefault(), out var id) ? id : (int?)null;
                }

                return typeId == null ? null : db.Database.SqlQuery<VExtStockDocTypes>("select Code from MF.vExtStockDocTypes where ID = @id",
                    new SqlParameter("@id", typeId.Value)).FirstOrDefault();
            }
        }

        /// <summary>Keeps the stock document lines in the production database; false when they could not be saved.</summary>
        public static bool AddDocumentToDatabase(this IDocumentService documentService, IEnumerable<ProductionInventory> documents)
        {
            try
            {
                using (var db = new ProductionDbContext())
                {
                    db.ProductionInventorys.AddRange(documents);
                    db.SaveChanges();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the warehouse holds enough of each material that the BOM lines issue from it; the failure names
        /// the first material short of stock.
        /// </summary>
        public static FeedbackMessage ValidInventoryStates(this IInventoryService inventoryService, IEnumerable<BomItem> bomItems, int inventoryId)
        {
            using (var db = new ProductionDbContext())
            {
                foreach (var bomItem in bomItems.Where(x => x.SelectedInventory?.InventoryID == inventoryId))
                {
                    var itemId = bomItem.Product?.HMID;
                    var state = db.VExtItemsQTYs.Where(x => x.ItemID == itemId && x.SiteID == inventoryId).Select(x => x.QTY).FirstOrDefault() ?? 0m;
                    if ((decimal)bomItem.QuantityToRelease > state)
                        return new FeedbackMessage(false, $"{bomItem.Product?.ItemCode}: {state} < {bomItem.QuantityToRelease}");
                }
            }
            return new FeedbackMessage(true);
        }
    }
}
