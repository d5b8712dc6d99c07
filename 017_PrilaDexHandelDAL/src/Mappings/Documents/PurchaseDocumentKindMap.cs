/*
 * Maps PurchaseDocumentKind to HM.PurchaseDocumentKinds keyed by Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    internal class PurchaseDocumentKindMap : EntityTypeConfiguration<PurchaseDocumentKind>
    {
        public PurchaseDocumentKindMap()
        {
            ToTable("PurchaseDocumentKinds", "HM");
            HasKey(c => c.Id);

            // Entity Framework sends inserts, updates and deletes to these HM procedures instead
            // of generated SQL, so their parameters must match the entity's mapped properties.
            MapToStoredProcedures(m =>
                {
                    m.Insert(p => p.HasName("PurchaseDocumentKind_Insert", "HM"))
                    .Update(p => p.HasName("PurchaseDocumentKind_Update", "HM"))
                    .Delete(p => p.HasName("PurchaseDocumentKind_Delete", "HM"))
                    ;
                }
            );
        }
    }
}
