/*
 * Maps sale positions onto an HM database object keyed by Id, where each position may reference a
 * product through ProductId.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class SalePositionDboMap : EntityTypeConfiguration<SalePositionDBO>
    {
        public SalePositionDboMap()
        {
            ToTable("dbo_SalePositionsView", "HM");
            HasKey(c => c.Id);

            HasOptional(c => c.Product).WithMany().HasForeignKey(p => p.ProductId);
        }
    }
}
