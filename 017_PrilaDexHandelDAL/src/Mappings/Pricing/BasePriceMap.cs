/*
 * Stores BasePrice entities in the HM.BasePrices table.
 */
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Pricing;

namespace PrilaDex.Handel.Dal.Mappings.Pricing
{
    public class BasePriceMap : EntityTypeConfiguration<BasePrice>
    {
        public BasePriceMap()
        {
            this.ToTable("BasePrices", "HM");

            // Scale 4 keeps four decimal places, e.g. 12.3456; Entity Framework's default decimal
            // mapping keeps only two.
            this.Property(p => p.Value).HasPrecision(18, 4);
        }
    }
}
