/*
 * Maps AmountReservationPosition onto HM.ReservationPosition, limited to rows whose smallint Type
 * column is 1. Inserts, updates and deletes go through three HM stored procedures.
 */
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;
using System.Data.Entity;

namespace PrilaDex.Handel.Dal.Mappings.Reservations
{
    public class AmountReservationPositionMap : EntityTypeConfiguration<AmountReservationPosition>
    {
        public AmountReservationPositionMap()
        {
            Map(c =>
            {
                c.ToTable("ReservationPosition", "HM");

                c.Requires("Type")
               .HasValue(1)
               .HasColumnType("smallint");
            });

            HasKey(c => c.Id);
            // The summary id is stored in the DeliveryId column. Because the navigation is
            // ignored, EF infers no relationship and persists only the raw id.
            Property(c => c.AmountReservationsSumaryId).HasColumnName("DeliveryId");
            Ignore(c => c.AmountReservationsSumary);

            MapToStoredProcedures(c => c.Insert(p => p.HasName("AmountReservationPosition_Insert", "HM"))
                                                      .Update(p => p.HasName("AmountReservationPosition_Update", "HM"))
                                                      .Delete(p => p.HasName("AmountReservationPosition_Delete", "HM")));
        }
    }
}
