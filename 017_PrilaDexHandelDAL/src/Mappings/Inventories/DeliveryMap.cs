/*
 * Maps Delivery as one kind of row in HM.InventoryStateElement, the same table
 * InventoryStateElementMap uses. A type column marks which rows are deliveries, and several
 * properties are bound to explicitly named columns. Inserts, updates and deletes go through HM
 * stored procedures instead of generated SQL.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Inventories
{
#pragma warning disable SG0016
    public class DeliveryMap : EntityTypeConfiguration<Delivery>
    {
        public DeliveryMap()
        {
            // This is a discriminator mapping. Only rows whose type column holds "1" load as
            // Delivery, and Entity Framework writes "1" there when it inserts one.
            Map(c => { c.ToTable("InventoryStateElement", "HM").Requires("type").HasValue("1"); });
            this.HasKey(c => c.Id);

            this.Property(c => c.IsValueAccepted).HasColumnName("IsValueAccepted");
            this.Property(c => c.InventoryDocumentNumber).HasColumnName("InventoryDocumentNumber");
            this.Property(c => c.ConnectedDeliveryId).HasColumnName("ConnectedDeliveryId");
            this.Property(c => c.InventoryDocumentId).HasColumnName("InventoryDocumentId");
            this.Property(c => c.SupplierId).HasColumnName("SupplierId");
            this.Property(c => c.PurchaseDocumentId).HasColumnName("PurchaseDocumentId");
            this.Property(c => c.DeliveryDate).HasColumnName("DeliveryDate");
            // The column is spelled BeginingAmount, unlike the property, so this line is what
            // joins them. The same holds further down for InventoryStateValue and the column
            // InventorySateValue.
            this.Property(c => c.BeginningAmount).HasColumnName("BeginingAmount");
            this.Property(c => c.Price).HasColumnName("Price");
            this.Property(c => c.AmountToSale).HasColumnName("AmountToSale");
            this.Property(c => c.ValueToSale).HasColumnName("ValueToSale");
            this.Property(c => c.PzAmount).HasColumnName("PzAmount");
            this.Property(c => c.InventoryStateAmount).HasColumnName("InventoryStateAmount");
            this.Property(c => c.InventoryStateValue).HasColumnName("InventorySateValue");
            this.Property(c => c.IsAccepted).HasColumnName("IsAccepted");

            // Entity Framework calls these procedures with the entity's mapped values as
            // parameters. Adding or renaming a mapped property therefore also means changing the
            // procedures.
            MapToStoredProcedures(c =>
            {
                c.Insert(p => p.HasName("Delivery_Zenleza", "HM"));
                c.Update(p => p.HasName("Delivery_Update", "HM"));
                c.Delete(p => p.HasName("Delivery_Delete", "HM"));
            });
        }

    }
}
