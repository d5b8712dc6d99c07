/*
 * Maps SalePositionSettlementDBO to a view in HM with SettlementId as key; rows sharing a
 * SettlementId would be tracked as one entity.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.Interfaces.DBO.Documents;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class SalePositionSettlementDboMap : EntityTypeConfiguration<SalePositionSettlementDBO>
    {
        public SalePositionSettlementDboMap()
        {
            ToTable("dbo_SalePositionSettlementsView", "HM");

            HasKey(c => c.SettlementId);
        }
    }
}
