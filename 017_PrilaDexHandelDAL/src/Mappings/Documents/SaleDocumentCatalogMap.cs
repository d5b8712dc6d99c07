/*
 * Maps SaleDocumentCatalog to HM.SaleDocumentCatalogs keyed by Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class SaleDocumentCatalogMap : EntityTypeConfiguration<SaleDocumentCatalog>
    {
        public SaleDocumentCatalogMap()
        {
            ToTable("SaleDocumentCatalogs", "HM");
            HasKey(c => c.Id);

            // Entity Framework sends inserts, updates and deletes to these HM procedures instead
            // of generated SQL, so their parameters must match the entity's mapped properties.
            MapToStoredProcedures(m =>
                {
                    m.Insert(p => p.HasName("SaleDocumentCatalog_Insert", "HM"))
                    .Update(p => p.HasName("SaleDocumentCatalog_Update", "HM"))
                    .Delete(p => p.HasName("SaleDocumentCatalog_Delete", "HM"))
                    ;
                }
            );
        }
    }
}
