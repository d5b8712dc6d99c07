/*
 * Maps DeliveryReservation onto HM.ReservationPosition, the table AmountReservationPositionMap
 * also uses. Id is the key, and each listed property is bound to the column of the same name.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;

namespace PrilaDex.Handel.Dal.Mappings.Reservations
{
    public class DeliveryReservationMap : EntityTypeConfiguration<DeliveryReservation>
    {
        public DeliveryReservationMap()
        {
            // Unlike AmountReservationPositionMap, no Type condition is set here, so this mapping
            // applies no discriminator filter of its own.
            Map(c =>
            {
                c.ToTable("ReservationPosition", "HM");
            });

            HasKey(c => c.Id);

            Property(c => c.ProductId).HasColumnName("ProductId");
            Property(c => c.Amount).HasColumnName("Amount");
            Property(c => c.RepossessedAmount).HasColumnName("RepossessedAmount");
            Property(c => c.Value).HasColumnName("Value");
            Property(c => c.ReservationDate).HasColumnName("ReservationDate");
            Property(c => c.DeliveryId).HasColumnName("DeliveryId");
        }
    }

}
