/*
 * Maps BasePrice onto the shared HM.Price table as the rows whose type column holds 8, and routes
 * inserts, updates and deletes through stored procedures.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Prices;


namespace PrilaDex.Handel.Dal.Mappings.Prices
{
    /// <summary>
    /// Mapowanie parametru cennika cen głównych na obiekt bazodanowy
    /// </summary>
    public class BasePriceMap : EntityTypeConfiguration<BasePrice>
    {
        public BasePriceMap()
        {
            this.Map(c =>
            {
                c.ToTable("Price", "HM").Requires("type").HasValue(8).HasColumnType("smallint");
            });

            // Entity Framework calls these HM procedures instead of generating its own SQL, so
            // their parameters must match the entity's mapped properties.
            this.MapToStoredProcedures(m =>
                m.Insert(p => p.HasName("BasePrice_Insert", "HM"))
                .Update(p => p.HasName("BasePrice_Update", "HM"))
                .Delete(p => p.HasName("BasePrice_Delete", "HM"))
                );
        }
    }
}
