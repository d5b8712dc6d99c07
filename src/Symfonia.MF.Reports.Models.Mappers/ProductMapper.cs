using Symfonia.MF.Reports.Entities;

namespace Symfonia.MF.Reports.Models.Mappers
{
    /// <summary>Turns the bill-of-materials and product rows into the terminal's materials and products.</summary>
    public static class ProductMapper
    {
        /// <summary>A line of the order's bill of materials, issued by default from the line's warehouse.</summary>
        public static BomItem ToBomItem(this VMFPanelsOrderBom entity) =>
            entity == null ? null : new BomItem
            {
                Id = entity.Id,
                OrderId = entity.OrderId,
                LP = entity.Lp,
                Product = entity.Product,
                ItemUoM = entity.ItemUoM ?? entity.Product?.UoM,
                Comments = entity.Comments,
                BomItemState = BomItemState.NewBom,
                InventoryId = entity.SourceSiteId ?? 0
            };

        /// <summary>The product counted in its register unit (which is its default unit).</summary>
        public static ProductsView ToProductsView(this ProductionInventoryItem entity) =>
            entity == null ? null : new ProductsView
            {
                HMID = entity.HMID,
                UoM = entity.UoM,
                UoMDef = entity.UoM,
                UoMDefConverter = 1m
            };
    }
}
