/*
 * Configures inventory document catalogs and kinds, each mapped to its own HM table keyed by Id.
 * Entity Framework sends inserts, updates and deletes for both through named HM stored procedures
 * instead of generated SQL.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    /// <summary>
    /// Mapping klasy InventoryDocumentCatalog
    /// </summary>
    public class InventoryDocumentCatalogMap : EntityTypeConfiguration<InventoryDocumentCatalog>
    {
        public InventoryDocumentCatalogMap()
        {
            this.ToTable("InventoryDocumentCatalogs", "HM");
            this.HasKey(c => c.Id);

            // On SaveChanges, Entity Framework calls these procedures with parameters named after
            // the entity's properties, so the procedure signatures must match the mapped
            // properties.
            MapToStoredProcedures(m =>
            { 
                m.Insert(p => p.HasName("InventoryDocumentCatalog_Insert", "HM"));
                m.Update(p => p.HasName("InventoryDocumentCatalog_Update", "HM"));
                m.Delete(p => p.HasName("InventoryDocumentCatalog_Delete", "HM"));
            });
        }
    }

    /// <summary>
    /// Mapping klasy InventoryDocumentKind
    /// </summary>
    public class InventoryDocumentKindMap : EntityTypeConfiguration<InventoryDocumentKind>
    {
        public InventoryDocumentKindMap()
        {
            this.ToTable("InventoryDocumentKinds", "HM");
            this.HasKey(c => c.Id);
            // Routes writes through procedures the same way as the catalog map, using the kind's
            // own procedure names.
            MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("InventoryDocumentKind_Insert", "HM"));
                m.Update(p => p.HasName("InventoryDocumentKind_Update", "HM"));
                m.Delete(p => p.HasName("InventoryDocumentKind_Delete", "HM"));
            });
        }
    }
}
