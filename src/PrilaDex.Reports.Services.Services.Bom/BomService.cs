using System.Collections.Generic;
using System.Linq;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Document;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService
    {
        /// <summary>
        /// The stock document lines of the order kept in the production module (its documents' history), of one BOM
        /// line when <paramref name="bomItemId"/> is given; corrections are left out, they count towards their line.
        /// </summary>
        public IEnumerable<InventoryDocumentDTO> GetInventoryDocumentsFromHistoryByOrderIdAndBomItemId(int? orderId, int? bomItemId)
        {
            using var context = new ProductionDbContext();
            return context.ProductionInventorys
                .Where(x => x.OrderID == orderId && !x.IsCorrection && (bomItemId == null || x.BOMLineID == bomItemId))
                .ToList()
                .Select(c => new InventoryDocumentDTO
                {
                    ID = c.Id,
                    DocumentDate = c.DocumentDate,
                    InventoryId = c.InventoryID,
                    QTY = c.QTY,
                    DocumentNumber = c.DocumentNumber,
                    InternalDocId = c.InternalDocID,
                    StockDockId = c.StockDocumentID,
                    StockDocLineID = c.StockDocLineID,
                    StockDocKind = (StockDocKind)c.StockDocKind,
                    BomLineID = c.BOMLineID,
                    ItemId = c.ItemID
                }).ToList();
        }
    }
}
