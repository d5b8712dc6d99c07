/*
 * Maps ProductPackage to the HM object ProductPackageView with Id as key; all other properties
 * follow EF conventions.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Products
{
    public class ProductPackageMap : EntityTypeConfiguration<ProductPackage>
    {
        public ProductPackageMap()
        {
            ToTable("ProductPackageView", "HM");

            HasKey(c => c.Id);
        }
    }
}
