/*
 * Maps Excise into the same HM.CurrencyPriceParameter table as Duty, told apart only by the type
 * discriminator, and sends its writes to Excise stored procedures.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;

namespace PrilaDex.Handel.Dal.Mappings.Prices
{
    public class ExciseMap : EntityTypeConfiguration<Excise>
    {
        public ExciseMap()
         {
            // Value 11 keeps these rows apart from Duty's rows, which use 10 in the same table.
            this.Map(c => { c.ToTable("CurrencyPriceParameter", "HM").Requires("type").HasValue(11).HasColumnType("smallint");});

             this.MapToStoredProcedures(m =>
             {
                 m.Insert(p => p.HasName("Excise_Insert", "HM"))
                 .Update(p => p.HasName("Excise_Update", "HM"))
                 .Delete(p => p.HasName("Excise_Delete", "HM"));
             });
           
        }
    }
}
