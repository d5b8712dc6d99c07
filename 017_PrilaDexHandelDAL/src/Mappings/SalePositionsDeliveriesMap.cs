/*
 * Maps SalePositionsDeliveriesEntity to SalePositionsDeliveries in schema HM. A row is identified
 * by document, position and delivery name together, so DeliveryName cannot be null.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;


namespace PrilaDex.Handel.Dal.Mappings
{
    internal class SalePositionsDeliveriesMap : EntityTypeConfiguration<SalePositionsDeliveriesEntity>
    {
        
        public SalePositionsDeliveriesMap()
        {
            this.ToTable("SalePositionsDeliveries", "HM");
            this.HasKey(c => new { c.SaleDocumentId, c.SalePositionId, c.DeliveryName });
        }
    }
}
