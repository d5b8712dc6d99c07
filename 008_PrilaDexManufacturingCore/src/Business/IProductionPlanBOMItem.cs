/*
 * Declares one material entry of a plan: an item, a source site, a receipt BOM line, and settable
 * calculation and scrap quantities. It has no ID member.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionPlanBOMItem
    {
        IProductionInventoryItem Item { get; set; }

        IProductionSites SourceSite { get; set; }

        decimal CalculationQTY { get; set; }

        decimal CalculationScrapQTY { get; set; }

        IProductionReceiptBOM BOMLine { get; set; }
    }
}
