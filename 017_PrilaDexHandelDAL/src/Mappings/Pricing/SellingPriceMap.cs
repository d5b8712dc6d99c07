/*
 * Maps SellingPrice to HM.SellingPrices with four-decimal values and a required price type.
 */
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Pricing;

namespace PrilaDex.Handel.Dal.Mappings.Pricing
{
    public class SellingPriceMap : EntityTypeConfiguration<SellingPrice>
    {
        public SellingPriceMap()
        {
            this.ToTable("SellingPrices", "HM");

            this.HasKey(s => s.Id);

            this.Property(p => p.Value).HasPrecision(18, 4);

            // Required link through a typeId column; SellingPriceType has no collection navigating
            // back.
            this.HasRequired(s => s.Type)
                .WithMany()
                .Map(c => c.MapKey("typeId"));
        }
    }
}
