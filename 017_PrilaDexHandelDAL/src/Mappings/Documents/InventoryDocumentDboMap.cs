/*
 * Maps inventory documents onto an HM database object keyed by Id. Child positions are linked by
 * DocumentId, with an optional contractor and contractor address but no receiver address.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class InventoryDocumentDboMap : EntityTypeConfiguration<InventoryDocumentDBO>
    {
        public InventoryDocumentDboMap()
        {
            ToTable("dbo_InventoryDocumentsView", "HM");
            HasKey(c => c.Id);

            HasMany(c => c.Positions).WithRequired().HasForeignKey(pos => pos.DocumentId);
            HasOptional(c => c.Contractor).WithMany().HasForeignKey(d => d.ContractorId);
            HasOptional(c => c.ContractorAddress).WithMany().HasForeignKey(c => c.ContractorAddressId);
        }
    }
}
