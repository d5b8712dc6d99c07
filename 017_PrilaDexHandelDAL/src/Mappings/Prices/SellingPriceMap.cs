/*
 * Configures Entity Framework Code First to map SellingPrice onto rows of HM.Price whose smallint
 * type column is 1. Inserts, updates and deletes go through three named HM stored procedures.
 * Computed or display members are left out of the model.
 */
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Commerces;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Data.Entity;

namespace PrilaDex.Handel.Dal.Mappings.Prices
{
    public class SellingPriceMap : EntityTypeConfiguration<SellingPrice>
    {
        public SellingPriceMap()
        {
            Map(c =>
            {
                // The type value 1 selects which HM.Price rows are read back as SellingPrice, so
                // other price kinds sharing the table need other type values.
                c.ToTable("Price", "HM")
               .Requires("type")
               .HasValue(1)  
               .HasColumnType("smallint");
            });

            MapToStoredProcedures(m => m.Insert(p => p.HasName("SellingPrice_Insert", "HM"))
                                                      .Update(p => p.HasName("SellingPrice_Update", "HM"))
                                                      .Delete(p => p.HasName("SellingPrice_Delete", "HM")));

            Property(c => c.ParameterKind);
            Property(c => c.Parameter);

            // Ignored members get no column and are not passed to the stored procedures, so their
            // values live only in memory.
            Ignore(c => c.Margin);
            Ignore(c => c.Markup);
            Ignore(c => c.IsActive);

            Ignore(c => c.Name);

            Ignore(c => c.SellingPriceType);

        }
    }
}
