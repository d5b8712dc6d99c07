/*
 * Maps WarehouseDeliveryDBO to a view in HM with Id as key; rows sharing an Id would be tracked as
 * one entity.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.Interfaces.DBO.Documents;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class WarehouseDeliveryDboMap : EntityTypeConfiguration<WarehouseDeliveryDBO>
    {
        public WarehouseDeliveryDboMap()
        {
            ToTable("dbo_WarehouseDeliveriesView", "HM");
            
            HasKey(c => c.Id);
        }
    }
}
