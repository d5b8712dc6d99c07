/*
 * Maps SaleDocumentKind to HM.SaleDocumentKinds keyed by Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    internal class SaleDocumentKindMap : EntityTypeConfiguration<SaleDocumentKind>
    {
        public SaleDocumentKindMap()
        {
            ToTable("SaleDocumentKinds", "HM");
            HasKey(c => c.Id);

            // Entity Framework sends inserts, updates and deletes to these HM procedures instead
            // of generated SQL, so their parameters must match the entity's mapped properties.
            MapToStoredProcedures(m =>
                {
                    m.Insert(p => p.HasName("SaleDocumentKind_Insert", "HM"))
                    .Update(p => p.HasName("SaleDocumentKind_Update", "HM"))
                    .Delete(p => p.HasName("SaleDocumentKind_Delete", "HM"))
                    ;
                }
            );
        }
    }
}
