/*
 * Maps PriceListProductPrice to HM.PriceListProductPrices, keyed by Id, with writes going through
 * HM stored procedures.
 */
namespace PrilaDex.Handel.Dal.Mappings.Pricing.PriceLists
{
	using System.Data.Entity.ModelConfiguration;
	using PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists;

	public class PriceListProductPriceMap : EntityTypeConfiguration<PriceListProductPrice>
	{
		public PriceListProductPriceMap ()
		{
			ToTable ("PriceListProductPrices", "HM");

			this.MapToStoredProcedures (m =>
			{
				m.Insert (p => p.HasName ("api_PriceListProductPrices_Insert", "HM"));
				m.Update (p => p.HasName ("api_PriceListProductPrices_Update", "HM"));
				m.Delete (p => p.HasName ("api_PriceListProductPrices_Delete", "HM"));
			});

			HasKey (c => c.Id);
			// Allows 18 digits in all, 4 of them after the point, e.g. 12345678901234.5678.
			Property (p => p.Value)
				.HasPrecision (18, 4);

			// Every price needs a Type, and deleting a Type won't delete its prices.
			HasRequired (c => c.Type)
				.WithMany ()
				.WillCascadeOnDelete (false);
		}
	}
}
