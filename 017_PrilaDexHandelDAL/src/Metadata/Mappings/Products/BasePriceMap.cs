/*
 * Maps BasePrice from the Pricing entities to table BasePrices in schema HM, keyed by Id, with
 * ProductId, Value and Currency under their own names.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Pricing;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Products
{
    public class BasePriceMap : EntityTypeConfiguration<BasePrice>
    {
        public BasePriceMap()
        {
            ToTable("BasePrices", "HM");

            HasKey(c => c.Id);

            Property(c => c.ProductId);
            Property(c => c.Value);
            Property(c => c.Currency);
        }
    }
}
