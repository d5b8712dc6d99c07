/*
 * Tells Entity Framework how Product is stored in the HM.Products table: its key, its columns and
 * two optional one-to-many links to price data.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ProductMap : EntityTypeConfiguration<Product>
    {
        public ProductMap()
        {
            ToTable("Products", "HM");
            HasKey(c => c.Id);
            Property(c => c.IsActive);
            Property(c => c.Mpp);
            Property(c => c.KindId);
            Property(c => c.CatalogId);
            Property(c => c.Flag);
            Property(c => c.Tag);
            Property(c => c.Info);
            Property(c => c.Shortcut);
            Property(c => c.Name);
            Property(c => c.Barcode);
            Property(c => c.FullNameId);
            Property(c => c.SaleMethod);
            Property(c => c.PriceRecalculationMethod);
            Property(c => c.SupplyTemplate);
            // Pins the column name, so renaming the property in code keeps reading the same
            // column.
            Property(c => c.UnitOfMeassure).HasColumnName("UnitOfMeassure");
            Property(c => c.Super);
            Property(c => c.CreatedBy);
            Property(c => c.CreationDate);
            Property(c => c.ModifiedBy);
            Property(c => c.ModificationDate);
            Property(c => c.JPK_V7);
            // Both links are optional, so a price or currency price parameter row can exist with
            // no product and its foreign key column must allow null.
            HasMany(c => c.Prices).WithOptional(c => c.Product);
            HasMany(c => c.CurrencyPriceParameters).WithOptional(c => c.Product);
        }
    }
}
