/*
 * Maps foreign order positions onto an HM database object keyed by Id, with an optional product.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class ForeignOrderPositionDboMap : EntityTypeConfiguration<ForeignOrderPositionDBO>
    {
        public ForeignOrderPositionDboMap()
        {
            ToTable("dbo_ForeignOrderPositionsView", "HM");
            HasKey(c => c.Id);

            // ProductId must be nullable, because the product link is optional.
            HasOptional(c => c.Product).WithMany().HasForeignKey(p => p.ProductId);
        }
    }
}
