/*
 * Maps Reservation to HM.Reservation with explicit column names, required product and inventory
 * links, an ignored contractor object and its positions.
 */
using System.Data.Entity.ModelConfiguration;

using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;

namespace PrilaDex.Handel.Dal.Mappings.Reservations
{
    public class ReservationMap : EntityTypeConfiguration<Reservation>
    {
        public ReservationMap()
        {
            this.ToTable("Reservation", "HM");
            Property(c => c.IsManual).HasColumnName("IsManual");
            Property(c => c.IsLifo).HasColumnName("IsLifo");
            Property(c => c.Type).HasColumnName("Type");
            // Required links store ProductId and InventoryId columns that the entity does not
            // expose; Product and Inventory have no collection back to reservations.
            HasRequired<Product>(c => c.Product).WithMany().Map(c => c.MapKey("ProductId"));
            HasRequired<Inventory>(c => c.Inventory).WithMany().Map(c => c.MapKey("InventoryId"));
            Property(c => c.ContractorId).HasColumnName("ContractorId");
            // Only ContractorId is persisted; the Contractor object is never loaded or saved by
            // this mapping.
            Ignore(c => c.Contractor);
            Property(c => c.ReservationDate).HasColumnName("ReservationDate");
            Property(c => c.ExpirationDate).HasColumnName("ExpirationDate");
            Property(c => c.Amount).HasColumnName("Amount");
            Property(c => c.RepossessedAmount).HasColumnName("RepossessedAmount");
            Property(c => c.Value).HasColumnName("Value");
            // The four parts of OwnerPositionIdentity are flattened into separate columns of this
            // table.
            Property(c => c.OwnerPositionIdentity.DocumentBaseId).HasColumnName("DocumentBaseId");
            Property(c => c.OwnerPositionIdentity.DocumentId).HasColumnName("DocumentId");
            Property(c => c.OwnerPositionIdentity.PositionBaseId).HasColumnName("PositionBaseId");
            Property(c => c.OwnerPositionIdentity.PositionId).HasColumnName("PositionId");
            // Every position must have a reservation; the Reservation navigation on each position
            // supplies the link.
            HasMany(c => c.Positions).WithRequired(c => c.Reservation);
        }
    }
}
