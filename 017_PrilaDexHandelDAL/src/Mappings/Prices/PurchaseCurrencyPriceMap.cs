/*
 * Maps PurchaseCurrencyPrice to the HM.Price rows whose smallint type column is 7, and saves
 * changes through HM stored procedures.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Prices;


namespace PrilaDex.Handel.Dal.Mappings.Prices
{
    /// <summary>
    /// Mapowanie parametru cennika zakupu na obiekt bazodanowy
    /// </summary>
    public class PurchaseCurrencyPriceMap : EntityTypeConfiguration<PurchaseCurrencyPrice>
    {
        public PurchaseCurrencyPriceMap()
        {
            this.Map(c =>
            {
                // HM.Price also holds the rows of the other price maps, told apart only by this
                // type value, so the value must stay unique among them.
                c.ToTable("Price", "HM").Requires("type").HasValue(7).HasColumnType("smallint");
            });

            this.MapToStoredProcedures(m =>
                m.Insert(p => p.HasName("PurchaseCurrencyPrice_Insert", "HM"))
                .Update(p => p.HasName("PurchaseCurrencyPrice_Update", "HM"))
                .Delete(p => p.HasName("PurchaseCurrencyPrice_Delete", "HM"))
                );
        }
    }
}
