/*
 * Maps InventoryStateElement to table InventoryStateElement in schema HM, keyed by Id; each listed
 * property uses its own name as the column name.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Inventory
{
    public class InventoryStateElementMap : EntityTypeConfiguration<InventoryStateElement>
    {
        public InventoryStateElementMap()
        {
            ToTable("InventoryStateElement", "HM");

            HasKey(c => c.Id);

            Property(c => c.ProductId);
            Property(c => c.InventoryId);
            Property(c => c.AmountToSale);
            Property(c => c.CountryOfOriginId);
            Property(c => c.DeliveryDate);
            Property(c => c.InventoryDocumentNumber);
            Property(c => c.InventoryDocumentId);
            Property(c => c.Price);
            Property(c => c.Type);

            // Property calls with no settings keep the convention mapping, so these three columns
            // also carry the property names.
            Property(c => c.AmountReservationsState);
            Property(c => c.IsAccepted);

            Property(c => c.Number);
        }
    }
}
