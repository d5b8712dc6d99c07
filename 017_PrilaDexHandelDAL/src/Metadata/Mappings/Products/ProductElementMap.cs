/*
 * Maps ProductElement to table ProductElements in schema HM, keyed by Id; ProductSetId and
 * ElementId use columns named after the properties.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Products
{
    public class ProductElementMap : EntityTypeConfiguration<ProductElement>
    {
        public ProductElementMap()
        {
            ToTable("ProductElements", "HM");

            HasKey(c => c.Id);

            Property(c => c.ProductSetId);
            Property(c => c.ElementId);
        }
    }
}
