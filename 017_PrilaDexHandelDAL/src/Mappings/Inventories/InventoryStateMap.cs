/*
 * Maps InventoryState to HM.InventoryState with Id as key. Every state must have a product and an
 * inventory, and two members are kept out of the database.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Inventories
{
    public class InventoryStateMap : EntityTypeConfiguration<InventoryState>
    {
        public InventoryStateMap()
        {
            this.ToTable("InventoryState", "HM");
            this.HasKey(c => c.Id);
            // No foreign key is named for Product, so Entity Framework picks one by convention.
            // WithMany() gives Product no collection back.
            this.HasRequired(c => c.Product).WithMany();
            this.Property(c => c.InventoryId).HasColumnName("InventoryId");
            this.HasRequired(c => c.Inventory).WithMany();
            this.Property(c => c.AmountInStore).HasColumnName("AmountInStore");
            this.Property(c => c.AmountToSale).HasColumnName("AmountToSale");
            this.Property(c => c.Value).HasColumnName("Value");
            // Ignored members have no column: they are neither loaded nor saved, and they hold
            // only what the object itself sets.
            this.Ignore(c => c.DeliveriesInStore);
            this.Ignore(c => c.AmountReservationsSummary);
        }
    }
}
