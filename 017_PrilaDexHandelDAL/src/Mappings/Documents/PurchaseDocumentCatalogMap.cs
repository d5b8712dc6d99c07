/*
 * Maps purchase document catalogs to their HM table keyed by Id. Entity Framework sends inserts,
 * updates and deletes for them through three named HM stored procedures.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    /// <summary>
    /// Mapping klasy PurchaseDocumentCatalog
    /// </summary>
    public class PurchaseDocumentCatalogMap : EntityTypeConfiguration<PurchaseDocumentCatalog>
    {
        public PurchaseDocumentCatalogMap()
        {
            this.ToTable("PurchaseDocumentCatalogs", "HM");
            this.HasKey(c => c.Id);

            // Without this block, SaveChanges would issue generated SQL against the table instead.
            MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("PurchaseDocumentCatalog_Insert", "HM"));
                m.Update(p => p.HasName("PurchaseDocumentCatalog_Update", "HM"));
                m.Delete(p => p.HasName("PurchaseDocumentCatalog_Delete", "HM"));
            });
        }
    }
}
