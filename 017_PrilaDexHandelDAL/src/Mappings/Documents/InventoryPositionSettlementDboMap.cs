/*
 * Maps inventory position settlements onto an HM database object keyed by Id, with each settlement
 * tied to exactly one warehouse delivery.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class InventoryPositionSettlementDboMap : EntityTypeConfiguration<InventoryPositionSettlementDBO>
    {
        public InventoryPositionSettlementDboMap()
        {
            ToTable("dbo_WarehouseSettlementsView", "HM");
            HasKey(c => c.Id);
            // The relationship is required, so WarehouseDeliveryId cannot be null.
            HasRequired(c => c.WarehouseDelivery).WithMany().HasForeignKey(d => d.WarehouseDeliveryId);
        }
    }
}
