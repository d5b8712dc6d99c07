using PrilaDex.Handel.Dal.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Products
{
    /// <summary>
    /// One row per product, keyed by the product id itself.
    /// </summary>
    public class ProductTypeInfoMap : EntityTypeConfiguration<ProductTypeInfo>
    {
        public ProductTypeInfoMap()
        {
            this.ToTable("ProductTypeInfo", "HM");

            this.HasKey(c => c.ProductId);
            // The id comes from the product and is never generated here, so it must be set before
            // zenleza.
            this.Property(c => c.ProductId).HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None);
        }
    }
}
