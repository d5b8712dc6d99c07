/*
 * Maps AmountReservation onto the shared HM.Reservation table as the rows whose IsAmmount flag is
 * true. Its writes are routed to three HM stored procedures. DeliveryPointingReservationMap takes
 * the false side of the same flag.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Commerces;
using System.Data.Entity;

namespace PrilaDex.Handel.Dal.Mappings.Reservations
{
    public class AmountReservationMap : EntityTypeConfiguration<AmountReservation>
    {
        public AmountReservationMap()
        {

            Map(c =>
            {
                c.ToTable("Reservation", "HM")
               .Requires("IsAmmount")
               .HasValue(true);
            });

            MapToStoredProcedures(c => c.Insert(p => p.HasName("AmountReservation_Insert", "HM"))
                                                      .Update(p => p.HasName("AmountReservation_Update", "HM"))
                                                      .Delete(p => p.HasName("AmountReservation_Delete", "HM")));
        }
    }
}
