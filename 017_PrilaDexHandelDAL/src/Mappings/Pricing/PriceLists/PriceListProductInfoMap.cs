/*
 * Maps the products of a price list onto HM.PriceListProducts, with saves done through stored
 * procedures.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Pricing.PriceLists
{
	public class PriceListProductInfoMap : EntityTypeConfiguration<PriceListProductInfo>
	{
		public PriceListProductInfoMap()
		{
			this.ToTable("HM.PriceListProducts");
			// A product can appear only once in each price list.
			this.HasKey(pl => new { pl.PriceListId, pl.ProductId });
			this.MapToStoredProcedures(m =>
			{
				m.Insert(p => p.HasName("api_PriceListProducts_Insert", "HM"));
				m.Update(p => p.HasName("api_PriceListProducts_Update", "HM"));
				m.Delete(p => p.HasName("api_PriceListProducts_Delete", "HM"));
			});

			// Name and shortcut are not stored in this table.
			this.Ignore(pl => pl.ProductName);
			this.Ignore(pl => pl.ProductShortcut);

			// Each price row points to its product entry through both parts of the composite key.
			this.HasMany(pl => pl.Prices)
				.WithRequired()
				.HasForeignKey(p => new { p.PriceListId, p.ProductId })
				.WillCascadeOnDelete(false);
		}
	}
}
