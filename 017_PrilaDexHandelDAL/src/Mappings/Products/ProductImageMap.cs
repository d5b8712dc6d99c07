/*
 * Maps ProductImage to HM.ProductImage only. Its key and columns come from Entity Framework's
 * conventions.
 */
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Products
{
    public class ProductImageMap : EntityTypeConfiguration<ProductImage>
    {
        public ProductImageMap()
        {
            ToTable("ProductImage", "HM");
        }
    }
}
