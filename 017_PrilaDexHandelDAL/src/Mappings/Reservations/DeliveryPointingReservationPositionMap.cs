/*
 * Maps the delivery-pointing reservation position as one subtype sharing the
 * HM.ReservationPosition table, telling its rows apart by a discriminator, and saves it through
 * stored procedures.
 */
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Reservations;

namespace PrilaDex.Handel.Dal.Mappings.Reservations
{
    public class DeliveryPointingReservationPositionMap : EntityTypeConfiguration<DeliveryPointingReservationPosition>
    {
        public DeliveryPointingReservationPositionMap()
        {
            Map(c =>
            {
                // Only rows whose smallint Type column holds 4 load as this type, and inserts
                // write 4 there.
                c.ToTable("ReservationPosition", "HM")
                    .Requires("Type").HasValue(4).HasColumnType("smallint");
            });

            this.HasKey(c => c.Id);
            // DeliveryId is a column only this subtype uses in the shared table.
            this.Property(c => c.DeliveryId).HasColumnName("DeliveryId");

            // Insert, update and delete for this type run these HM procedures rather than
            // generated SQL.
            MapToStoredProcedures(c =>
            {
                c.Insert(p => { p.HasName("DeliveryPointingReservationPosition_Insert", "HM"); });
                c.Update(p => { p.HasName("DeliveryPointingReservationPosition_Update", "HM"); });
                c.Delete(p => { p.HasName("DeliveryPointingReservationPosition_Delete", "HM"); });
            });
        }
    }
}
