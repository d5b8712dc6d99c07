/*
 * Maps ProductBarCode to HM.ProductsBarCodes, keyed by Id, and reads ProductId from the TwId
 * column.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Products
{
    public class ProductBarCodesMap : EntityTypeConfiguration<ProductBarCode>
    {
        public ProductBarCodesMap()
        {
            ToTable("ProductsBarCodes", "HM");

            HasKey(p => p.Id);

            Property(p => p.ProductId).HasColumnName("TwId");
            // These calls set no options, so each column keeps its property's name, just as
            // convention alone would give.
            Property(p => p.UnitTypeGuid);
            Property(p => p.UnitTypeName);
            Property(p => p.BarCodeValue);
            Property(p => p.SendToKSeF);
        }
    }
}
