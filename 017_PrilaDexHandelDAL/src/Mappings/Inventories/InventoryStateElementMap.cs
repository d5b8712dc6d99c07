/*
 * Maps InventoryStateElement to HM.InventoryStateElement with Id as key and names its product,
 * inventory and IsEmpty columns. All inserts, updates and deletes are sent through HM stored
 * procedures.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Inventories
{
#pragma warning disable SG0016
    public class InventoryStateElementMap : EntityTypeConfiguration<InventoryStateElement>
    {
        public InventoryStateElementMap()
        {
            ToTable("InventoryStateElement", "HM");
            this.HasKey(c => c.Id);

            this.Property(c => c.ProductId).HasColumnName("ProductId");
            this.Property(c => c.InventoryId).HasColumnName("InventoryId");
            this.Property(c => c.IsEmpty).HasColumnName("IsEmpty");

            // The procedures receive the mapped property values, so their parameters must follow
            // any change to the mapped properties.
            MapToStoredProcedures(c => {
                c.Insert(p => p.HasName("InventoryStateElement_Zenleza", "HM"));
                c.Update(p => p.HasName("InventoryStateElement_Update", "HM"));
                c.Delete(p => p.HasName("InventoryStateElement_Delete", "HM"));
            });
        }
    }
}
