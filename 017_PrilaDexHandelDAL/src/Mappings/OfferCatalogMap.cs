/*
 * Configures Entity Framework to map OfferCatalog to the HM.OfferCatalogs table, keyed on Id.
 * Inserts, updates and deletes go through the named HM stored procedures.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class OfferCatalogMap : EntityTypeConfiguration<OfferCatalog>
    {
        public OfferCatalogMap()
        {
            ToTable("OfferCatalogs", "HM");
            HasKey(c => c.Id);
            // Only saves use these procedures. Queries still read the OfferCatalogs table
            // directly.
            MapToStoredProcedures(m => {
                                          m.Insert(p => p.HasName("OfferCatalog_Insert", "HM"));
                                          m.Update(p => p.HasName("OfferCatalog_Update", "HM"));
                                          m.Delete(p => p.HasName("OfferCatalog_Delete", "HM"));
                                  });
        }
    }
}
