/*
 * Maps ReservationPosition to HM.ReservationPosition with explicit column names.
 */
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities.Reservations;

namespace PrilaDex.Handel.Dal.Mappings.Reservations
{
    public class ReservationPositionMap : EntityTypeConfiguration<ReservationPosition>
    {
        public ReservationPositionMap()
        {
            // This table is shared with the delivery-pointing subtype, which uses a Type value of
            // 4 to pick out its rows.
            this.ToTable("ReservationPosition", "HM");
            this.HasKey(c => c.Id);
            Property(c => c.ProductId).HasColumnName("ProductId");
            Property(c => c.Amount).HasColumnName("Amount");
            Property(c => c.RepossessedAmount).HasColumnName("RepossessedAmount");
            // Value and Amount use default decimal precision here, not the 18,4 set for prices.
            Property(c => c.Value).HasColumnName("Value");
            Property(c => c.ReservationDate).HasColumnName("ReservationDate");
        }
    }
}
