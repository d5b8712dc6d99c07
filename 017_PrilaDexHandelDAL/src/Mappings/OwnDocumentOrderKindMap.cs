/*
 * Maps OwnDocumentOrderKind to the HM.OwnDocumentOrderKinds table, keyed on Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class OwnDocumentOrderKindMap : EntityTypeConfiguration<OwnDocumentOrderKind>
    {
        public OwnDocumentOrderKindMap()
        {
            ToTable("OwnDocumentOrderKinds", "HM");
            HasKey(c => c.Id);
            // Only Delete has a named procedure here. EF still runs insert and update through
            // stored procedures, using its conventional names for them.
            MapToStoredProcedures(m => {                                          
                                          m.Delete(p => p.HasName("OwnDocumentOrderKinds_Delete", "HM"));
                                  });            
        }
    }
}
