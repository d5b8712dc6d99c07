/*
 * Maps DeliveryPointingReservation to the HM.Reservation rows whose IsAmmount flag is false, so it
 * and AmountReservationMap split that table on the flag. Inserts, updates and deletes go through
 * three HM stored procedures.
 */
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;
using System.Data.Entity;

namespace PrilaDex.Handel.Dal.Mappings.Reservations
{
    public class DeliveryPointingReservationMap : EntityTypeConfiguration<DeliveryPointingReservation>
    {
        public DeliveryPointingReservationMap()
        {
            Map(c =>
            {
                c.ToTable("Reservation", "HM")
                 .Requires("IsAmmount")
                 .HasValue(false);
            });

            MapToStoredProcedures(c => c.Insert(p => p.HasName("DeliveryPointingReservation_Insert", "HM"))
                                                      .Update(p => p.HasName("DeliveryPointingReservation_Update", "HM"))
                                                      .Delete(p => p.HasName("DeliveryPointingReservation_Delete", "HM")));
        }
    }
}
