/*
 * Carries a nullable BOM item id, inventory id and collected quantity as one result.
 */
namespace PrilaDex.Reports.Services.Services.Bom.Utils
{
    public class GetCollectedQuantityResult
    {
        public int? BomItemId { get; set; }

        public int? InventoryId { get; set; }

        public decimal? CollectedQuantity { get; set; }
    }
}
