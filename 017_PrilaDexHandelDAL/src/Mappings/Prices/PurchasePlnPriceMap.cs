/*
 * Maps PurchasePlnPrice to the HM.Price rows with type 6, and sends inserts, updates and deletes
 * to its own HM stored procedures.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Prices;


namespace PrilaDex.Handel.Dal.Mappings.Prices
{
    /// <summary>
    /// Mapowanie parametru cennika zakupu PLN na obiekt bazodanowy
    /// </summary>
    public class PurchasePlnPriceMap : EntityTypeConfiguration<PurchasePlnPrice>
    {
        public PurchasePlnPriceMap()
        {
            this.Map(c =>
            {
                c.ToTable("Price", "HM").Requires("type").HasValue(6).HasColumnType("smallint");
            });

            // Each of the three operations has its own procedure name, so renaming any of them in
            // the database breaks saving this entity.
            this.MapToStoredProcedures(m =>
                m.Insert(p => p.HasName("PurchasePlnPrice_Insert", "HM"))
                .Update(p => p.HasName("PurchasePlnPrice_Update", "HM"))
                .Delete(p => p.HasName("PurchasePlnPrice_Delete", "HM"))
                );
        }
    }
}
