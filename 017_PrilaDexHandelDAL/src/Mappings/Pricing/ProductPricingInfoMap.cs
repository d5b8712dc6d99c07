/*
 * Configures ProductPricingInfo as keyed by ProductId, owning many selling prices and exactly one
 * base price.
 */
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Pricing;

namespace PrilaDex.Handel.Dal.Mappings.Pricing
{
    public class ProductPricingInfoMap : EntityTypeConfiguration<ProductPricingInfo>
    {
        public ProductPricingInfoMap()
        {
            this.ToTable("ProductPricingInfos", "HM");

            this.HasKey(p => p.ProductId);

            // Each SellingPrice must belong to one pricing info, linked through its own ProductId
            // property.
            this.HasMany(s => s.SellingPrices)
                .WithRequired(s => s.ProductPricingInfo)
                .HasForeignKey(s => s.ProductId);

            // One-to-one with ProductPricingInfo as principal; BasePrices gets a ProductId column
            // not exposed on BasePrice.
            this.HasRequired(s => s.BasePrice)
                .WithRequiredPrincipal(s => s.ProductPricingInfo)
                .Map(c => c.MapKey("ProductId"));
        }
    }
}
