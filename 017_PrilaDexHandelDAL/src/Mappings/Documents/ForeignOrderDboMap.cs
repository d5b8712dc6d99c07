/*
 * Maps foreign orders onto an HM database object for Entity Framework, tying each order to its
 * positions, an optional contractor and two optional addresses.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class ForeignOrderDboMap : EntityTypeConfiguration<ForeignOrderDBO>
    {
        public ForeignOrderDboMap()
        {
            ToTable("dbo_ForeignOrdersView", "HM");
            HasKey(c => c.Id);

            // Positions have no navigation back to the order, and each must carry a non-null
            // DocumentId pointing at it.
            HasMany(c => c.Positions).WithRequired().HasForeignKey(pos => pos.DocumentId);
            HasOptional(c => c.Contractor).WithMany().HasForeignKey(d => d.ContractorId);
            HasOptional(c => c.ContractorAddress).WithMany().HasForeignKey(c => c.ContractorAddressId);
            HasOptional(c => c.ReceiverAddress).WithMany().HasForeignKey(c => c.ReceiverAddressId);
        }
    }
}
