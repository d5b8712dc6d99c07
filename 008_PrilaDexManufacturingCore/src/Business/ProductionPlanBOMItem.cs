/*
 * Holds one line of a production plan's bill-of-materials calculation in memory. The item, source
 * site, calculated and scrap quantities, the receipt BOM line and temporary stock, requirement and
 * manufactured figures are plain auto-properties. The class is not an XPO object, so nothing is
 * saved or tracked.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [NonPersistent]
    public class ProductionPlanBOMItem
    {
        public ProductionInventoryItem Item { get; set; }
        public ProductionSites SourceSite { get; set; }
        public decimal CalculationQTY { get; set; }
        public decimal CalculationScrapQTY { get; set; }

        public ProductionReceiptBOM BOMLine { get; set; }
        public decimal CurrentStockTemp { get; set; }
        public decimal CurrentOrdersRequirementsTemp { get; set; }
        public decimal CurrentManufacturedItemQTYsTemp { get; set; }

        public ProductionPlanBOMItem()
        {
        }
    }
}
