/*
 * Configures how Entity Framework stores AmountReservationsSummary as rows of the shared
 * HM.InventoryStateElement table, keyed by Id, with writes going through HM stored procedures.
 */
namespace PrilaDex.Handel.Dal.Mappings.Inventories {

	using System.Data.Entity.ModelConfiguration;
	using PrilaDex.Handel.BusinessLayer.Entities.Inventories;

	public class AmountReservationsSummaryMap : EntityTypeConfiguration<AmountReservationsSummary> {

		public AmountReservationsSummaryMap () {

			this.Map (c => {
				c.ToTable ("InventoryStateElement", "HM");
				// Only rows whose type column holds 2 load as this entity, and saving one writes 2
				// there.
				c.Requires ("type").HasValue ("2");
			});

			HasKey (c => c.Id);
			Property (c => c.AmountReservationsState).HasColumnName ("AmountReservationsState");

			this.MapToStoredProcedures (c => {
				c.Insert (p => p.HasName ("AmountReservationsSummary_Insert", "HM"));
				c.Update (p => p.HasName ("AmountReservationsSummary_Update", "HM"));
				c.Delete (p => p.HasName ("AmountReservationsSummary_Delete", "HM"));
			});
		}
	}
}
