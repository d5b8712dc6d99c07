/*
 * Maps InventoryState to HM.InventoryState with stock amounts, a value, and required links to
 * Product and Inventory that have no collection on the other side.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class _OldInventoryStateMap : EntityTypeConfiguration<PrilaDex.Handel.BusinessLayer.Entities.Inventories.InventoryState>
	{
		public _OldInventoryStateMap()
		{
			ToTable("InventoryState", "HM");
			HasKey(c => c.Id);

			Property(c => c.AmountInStore).HasColumnName("AmountInStore");
			Property(c => c.AmountToSale).HasColumnName("AmountToSale");
			Property(c => c.Value).HasColumnName("Value");

			HasRequired(c => c.Product).WithMany();
			HasRequired(c => c.Inventory).WithMany();

			// These two properties are not stored, so EF leaves them unset when it loads an
			// InventoryState.
			Ignore(c => c.AmountReservationsSummary);
			Ignore(c => c.DeliveriesInStore);
		}
	}
}
