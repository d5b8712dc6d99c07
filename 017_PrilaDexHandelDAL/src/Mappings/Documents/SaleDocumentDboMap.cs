/*
 * Maps sale documents onto an HM database object keyed by Id, linking their positions and an
 * optional contractor, contractor address and receiver address.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class SaleDocumentDboMap : EntityTypeConfiguration<SaleDocumentDBO>
    {
        public SaleDocumentDboMap()
        {
            ToTable("dbo_SaleDocumentsView", "HM");
            HasKey(c => c.Id);

            // Positions need a non-null DocumentId but expose no navigation back to the document.
            HasMany(c => c.Positions).WithRequired().HasForeignKey(pos => pos.DocumentId);
            HasOptional(c => c.Contractor).WithMany().HasForeignKey(d => d.ContractorId);
            HasOptional(c => c.ContractorAddress).WithMany().HasForeignKey(c => c.ContractorAddressId);
            HasOptional(c => c.ReceiverAddress).WithMany().HasForeignKey(c => c.ReceiverAddressId);
        }
    }
}
