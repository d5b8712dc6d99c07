/*
 * Maps InventoryState to table InventoryState in schema HM, keyed by Id, with ProductId,
 * InventoryId, AmountInStore, AmountToSale and Value read from columns of the same names.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Inventory
{
    public class InventoryStateMap : EntityTypeConfiguration<InventoryState>
    {
        public InventoryStateMap()
        {
            ToTable("InventoryState", "HM");

            HasKey(c => c.Id);

            Property(c => c.ProductId);
            Property(c => c.InventoryId);
            Property(c => c.AmountInStore);
            Property(c => c.AmountToSale);
            Property(c => c.Value);
        }
    }
}
