/*
 * Configures how CurrencyPriceParameter is read from and written to HM.CurrencyPriceParameter,
 * keyed by Id, with an optional link to a product.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Prices;


namespace PrilaDex.Handel.Dal.Mappings.Prices
{
    /// <summary>
    /// Mapowanie parametru cennika na obiekt bazodanowy
    /// </summary>
    public class CurrencyPriceParameterMap : EntityTypeConfiguration<CurrencyPriceParameter>
    {
        public CurrencyPriceParameterMap()
        {
            this.ToTable("CurrencyPriceParameter", "HM");
            this.HasKey(c => c.Id);
            this.Property(c => c.ProductId);
            this.Property(c => c.Value);
            this.Property(c => c.Unit);
            this.Property(c => c.DateFrom);
            this.Property(c => c.DateTo);
            this.Property(c => c.CreatedBy);

            // Because the link is optional, a parameter may have no product, and WithMany with no
            // argument lets many parameters point to one product without a collection on the
            // product side.
            this.HasOptional(c => c.Product).WithMany();
        }
    }
}
