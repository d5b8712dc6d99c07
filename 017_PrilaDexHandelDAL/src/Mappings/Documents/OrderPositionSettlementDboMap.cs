/*
 * Maps foreign order position settlements onto an HM database object and configures no
 * relationships.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class OrderPositionSettlementDboMap : EntityTypeConfiguration<ForeignOrderPositionSettlementDBO>
    {
        public OrderPositionSettlementDboMap()
        {
            ToTable("dbo_ForeignOrderPositionSettlementsView", "HM");
            // SettlementId is the identity, so rows that share a SettlementId are materialized as
            // one tracked entity.
            HasKey(c => c.SettlementId);
        }   
    }
}
