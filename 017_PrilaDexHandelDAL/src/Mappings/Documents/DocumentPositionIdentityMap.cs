/*
 * Sets fixed column names for DocumentPositionIdentity wherever it is embedded, instead of Entity
 * Framework's default names prefixed with the owning property.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class DocumentPositionIdentityMap : ComplexTypeConfiguration<DocumentPositionIdentity>
    {
        public DocumentPositionIdentityMap()
        {
            Property(c => c.DocumentBaseId).HasColumnName("DocumentBaseId");
            Property(c => c.DocumentId).HasColumnName("DocumentId");
            Property(c => c.PositionBaseId).HasColumnName("PositionBaseId");
            Property(c => c.PositionId).HasColumnName("PositionId");
        }
    }
}
