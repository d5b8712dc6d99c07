/*
 * Maps SellingPriceType to HM.SellingPriceTypes, keyed by Id.
 */
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Pricing;

namespace PrilaDex.Handel.Dal.Mappings.Pricing
{
    public class SellingPriceTypeMap : EntityTypeConfiguration<SellingPriceType>
    {
        public SellingPriceTypeMap()
        {
            this.ToTable("SellingPriceTypes", "HM");

            // SellingPriceMap points its typeId column at this key.
            this.HasKey(sp => sp.Id);
        }
    }
}
