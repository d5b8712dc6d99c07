/*
 * Maps DocumentReservationSettlementDBO to HM.dbo_DocumentReservationSettlementsView, keyed by Id,
 * and ties each settlement to a warehouse delivery.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class DocumentReservationSettlementDboMap : EntityTypeConfiguration<DocumentReservationSettlementDBO>
    {
        public DocumentReservationSettlementDboMap()
        {
            this.ToTable("dbo_DocumentReservationSettlementsView", "HM");
            this.HasKey(c => c.Id);          
            // WarehouseDeliveryId is the foreign key, and HasRequired makes the link mandatory.
            // WithMany() gives the delivery no collection back.
            this.HasRequired(c => c.WarehouseDelivery).WithMany().HasForeignKey(d => d.WarehouseDeliveryId);
        }
    }
}
