/*
 * Points DocumentProductInfoDBO at HM.dbo_DocumentProductInfosView with Id as key. All other
 * columns follow Entity Framework's naming conventions.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class DocumentProductInfoDboMap : EntityTypeConfiguration<DocumentProductInfoDBO>
    {
        public DocumentProductInfoDboMap()
        {
            this.ToTable("dbo_DocumentProductInfosView", "HM");
            this.HasKey(c => c.Id);           
        }
    }
}
