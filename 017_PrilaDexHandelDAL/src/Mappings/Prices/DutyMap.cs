/*
 * Maps Duty as one subtype in the shared HM.CurrencyPriceParameter table, with inserts, updates
 * and deletes sent to named HM stored procedures instead of generated SQL.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;

namespace PrilaDex.Handel.Dal.Mappings.Prices
{
    public class DutyMap : EntityTypeConfiguration<Duty>
    {
        public DutyMap()
        {
            // Only rows whose smallint type column holds 10 are loaded as Duty.
            this.Map(c => { c.ToTable("CurrencyPriceParameter", "HM").Requires("type").HasValue(10).HasColumnType("smallint"); });
            this.MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("Duty_Insert", "HM"))
                .Update(p => p.HasName("Duty_Update", "HM"))
                .Delete(p => p.HasName("Duty_Delete", "HM"));
            });
        }
    }
}
