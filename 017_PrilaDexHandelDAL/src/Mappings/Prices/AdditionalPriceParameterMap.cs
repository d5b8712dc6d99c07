/*
 * Configures Entity Framework to store AdditionalPriceParameter in HM.CurrencyPriceParameter, to
 * tell its rows apart by a smallint type column, and to save it through stored procedures.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Prices;


namespace PrilaDex.Handel.Dal.Mappings.Prices
{
    /// <summary>
    /// Mapowanie rozszerzonego parametru cennika na obiekt bazodanowy
    /// </summary>
    public class AdditionalPriceParameterMap : EntityTypeConfiguration<AdditionalPriceParameter>
    {
        public AdditionalPriceParameterMap()
        {
            this.Map(c =>
            {
                // Only rows whose type column is 9 load as this entity, so this value must differ
                // from any other type mapped to the same table.
                c.ToTable("CurrencyPriceParameter", "HM").Requires("type").HasValue(9).HasColumnType("smallint");
            });

            this.MapToStoredProcedures(m =>
                m.Insert(p => p.HasName("AdditionalPriceParameter_Insert", "HM"))
                .Update(p => p.HasName("AdditionalPriceParameter_Update", "HM"))
                .Delete(p => p.HasName("AdditionalPriceParameter_Delete", "HM"))
                );
        }
    }
}
