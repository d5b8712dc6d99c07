/*
 * Maps price history records to PriceHistoryViewList in schema HM, naming each column explicitly
 * and fixing the decimal precision of the price.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class PriceHistoryEntityMap : EntityTypeConfiguration<PriceHistoryEntity>
    { 
        public PriceHistoryEntityMap()
        {
            ToTable("PriceHistoryViewList", "HM");
            HasKey(c => c.Id);
            Property(c => c.ProductId).HasColumnName("ProductId");
            Property(c => c.PriceListId).HasColumnName("PriceListId");
            Property(c => c.PriceListName).HasColumnName("PriceListName");
            Property(c => c.PriceType).HasColumnName("PriceType");
            Property(c => c.PriceName).HasColumnName("PriceName");
            Property(c => c.Currency).HasColumnName("Currency");
            Property(c => c.Brutto).HasColumnName("Brutto");
            Property(c => c.Price).HasColumnName("Price");
            Property(c => c.UserName).HasColumnName("UserName");
            // Date and Time are the only properties whose columns differ from their names: they
            // map to ModificationDate and ModificationTime.
            Property(c => c.Date).HasColumnName("ModificationDate");
            Property(c => c.Time).HasColumnName("ModificationTime");
            Property(c => c.IsMistake).HasColumnName("IsMistake");
            Property(c => c.ProductShortcut).HasColumnName("ProductShortcut");
            Property(c => c.ProductName).HasColumnName("ProductName");

            // This adds to the Price configuration above: precision 24 with scale 2 leaves 22
            // digits before the point and 2 after, as in 1234.56.
            Property(c => c.Price).HasPrecision(24, 2);
        }
    }
}
