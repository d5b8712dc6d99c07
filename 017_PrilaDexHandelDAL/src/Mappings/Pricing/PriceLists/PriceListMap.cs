/*
 * Maps price lists onto HM.PriceLists, with saves done through HM stored procedures. Each price
 * list owns four child collections: products, product kinds, contractors and contractor kinds.
 * Each child row needs a PriceListId, and none of them refers back to the price list.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Pricing.PriceLists
{
	public class PriceListMap : EntityTypeConfiguration<PriceList>
	{
		public PriceListMap()
		{
			this.ToTable("PriceLists", "HM");
			this.MapToStoredProcedures(m => 
			{
				m.Insert(p => p.HasName("api_PriceLists_Insert", "HM"));
				m.Update(p => p.HasName("api_PriceLists_Update", "HM"));
				m.Delete(p => p.HasName("api_PriceLists_Delete", "HM"));
			});

			this.HasKey(pl => pl.Id);

			// Cascade delete is off for all four collections, so child rows must be removed before
			// their price list or the delete hits the foreign key.
			this.HasMany(pl => pl.Products)
				.WithRequired()
				.HasForeignKey(p => p.PriceListId)
				.WillCascadeOnDelete(false);
			this.HasMany(pl => pl.ProductKinds)
				.WithRequired()
				.HasForeignKey(p => p.PriceListId)
				.WillCascadeOnDelete(false);
			this.HasMany(pl => pl.Contractors)
				.WithRequired()
				.HasForeignKey(p => p.PriceListId)
				.WillCascadeOnDelete(false);
			this.HasMany(pl => pl.ContractorKinds)
				.WithRequired()
				.HasForeignKey(p => p.PriceListId)
				.WillCascadeOnDelete(false);
		}
	}
}
