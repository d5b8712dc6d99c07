/*
 * Configures OwnOrderCatalog to use the HM.OwnOrderCatalogs table, keyed on Id. Inserts, updates
 * and deletes run through the named HM stored procedures.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class OwnOrderCatalogMap : EntityTypeConfiguration<OwnOrderCatalog>
    {
        public OwnOrderCatalogMap()
        {
            ToTable("OwnOrderCatalogs", "HM");
            HasKey(c => c.Id);
            // Only saves go through these procedures. Queries still select from the
            // OwnOrderCatalogs table itself.
            MapToStoredProcedures(m => {
                                          m.Insert(p => p.HasName("OwnOrderCatalog_Insert", "HM"));
                                          m.Update(p => p.HasName("OwnOrderCatalog_Update", "HM"));
                                          m.Delete(p => p.HasName("OwnOrderCatalog_Delete", "HM"));
                                  });
        }
    }
}
