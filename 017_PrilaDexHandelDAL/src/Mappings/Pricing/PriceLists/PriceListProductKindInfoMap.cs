/*
 * Maps PriceListProductKindInfo to HM.PriceListProductKinds, with writes going through HM stored
 * procedures, and links it to the prices it holds.
 */
namespace PrilaDex.Handel.Dal.Mappings.Pricing.PriceLists
{
	using System.Data.Entity.ModelConfiguration;
	using PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists;

	public class PriceListProductKindInfoMap : EntityTypeConfiguration<PriceListProductKindInfo>
	{
		public PriceListProductKindInfoMap ()
		{
			ToTable ("HM.PriceListProductKinds");

			this.MapToStoredProcedures (m =>
			{
				m.Insert (p => p.HasName ("api_PriceListProductKinds_Insert", "HM"));
				m.Update (p => p.HasName ("api_PriceListProductKinds_Update", "HM"));
				m.Delete (p => p.HasName ("api_PriceListProductKinds_Delete", "HM"));
			});

			// PriceListId and ProductKindId together form the key, so a price list has at most one
			// row per product kind.
			HasKey (e => new {e.PriceListId, e.ProductKindId});

			// Each price uses the same two columns as its foreign key, and cascade delete is off,
			// so the database won't remove the prices along with the parent.
			HasMany (pl => pl.Prices)
				.WithRequired ()
				.HasForeignKey (p => new {p.PriceListId, p.ProductKindId})
				.WillCascadeOnDelete (false);
		}
	}
}
