/*
 * Maps inventory positions onto an HM database object keyed by Id, where each position may
 * reference a product through a nullable ProductId.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class InventoryPositionDboMap : EntityTypeConfiguration<InventoryPositionDBO>
    {
        public InventoryPositionDboMap()
        {
            ToTable("dbo_InventoryPositionsView", "HM");
            HasKey(c => c.Id);

            HasOptional(c => c.Product).WithMany().HasForeignKey(p => p.ProductId);
        }
    }
}
