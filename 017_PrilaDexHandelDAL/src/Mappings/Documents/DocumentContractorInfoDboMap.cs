/*
 * Binds DocumentContractorInfoDBO to HM.dbo_DocumentContractorInfosView and declares Id as its
 * key, so each loaded entity can be tracked.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class DocumentContractorInfoDboMap : EntityTypeConfiguration<DocumentContractorInfoDBO>
    {
        public DocumentContractorInfoDboMap()
        {
            this.ToTable("dbo_DocumentContractorInfosView", "HM");
            this.HasKey(c => c.Id);        
        }
    }
}
