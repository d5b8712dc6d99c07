/*
 * Maps ProductShortInfo to HM.ProductShortInfo, keyed by Id. VatRateType is ignored, so no column
 * is read or written for it.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Products
{
    public class ProductShortInfoMap : EntityTypeConfiguration<ProductShortInfo>
    {
        public ProductShortInfoMap()
        {
            ToTable("ProductShortInfo", "HM");

            this.HasKey(t => t.Id);
            this.Ignore(t => t.VatRateType);
        }
    }
}
