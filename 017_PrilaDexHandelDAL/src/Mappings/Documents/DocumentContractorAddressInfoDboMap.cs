/*
 * Maps DocumentContractorAddressInfoDBO to HM.dbo_DocumentContractorAddressInfosView and declares
 * Id as the key, so Entity Framework can identify and track each loaded row.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class DocumentContractorAddressInfoDboMap : EntityTypeConfiguration<DocumentContractorAddressInfoDBO>
    {
        public DocumentContractorAddressInfoDboMap()
        {
            this.ToTable("dbo_DocumentContractorAddressInfosView", "HM");
            this.HasKey(c => c.Id);            
        }
    }
}
