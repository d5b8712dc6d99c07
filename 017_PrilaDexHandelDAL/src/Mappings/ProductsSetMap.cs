/*
 * Maps ProductSet onto HM.Products, and each of its elements must reference exactly one set
 * through a non-nullable key.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ProductsSetMap : EntityTypeConfiguration<ProductSet>
    {
        public ProductsSetMap()
        {
            ToTable("Products", "HM");

            HasMany(c => c.Elements).WithRequired(c => c.ProductSet);
        }
    }
}
