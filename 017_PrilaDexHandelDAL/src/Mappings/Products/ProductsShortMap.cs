/*
 * Maps ProductsShort to HM.ProductsShortView, keyed by Id. VatRateType is left out of the model,
 * so no column is expected for it.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Products
{
    public class ProductsShortMap : EntityTypeConfiguration<ProductsShort>
    {
        public ProductsShortMap()
        {
            ToTable("ProductsShortView", "HM");

            this.HasKey(t => t.Id);
            this.Ignore(t => t.VatRateType);
        }
    }
}
