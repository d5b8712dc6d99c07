/*
 * Maps ProductCatalog to HM.ProductCatalog with Id as key. Inserts, updates and deletes are routed
 * through three HM procedures.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Products
{
    public class ProductCatalogMap : EntityTypeConfiguration<ProductCatalog>
    {
        public ProductCatalogMap()
        {
            this.ToTable("ProductCatalog", "HM");

            this.HasKey(c => c.Id);

            // The procedures receive the entity's mapped values, so a changed property needs
            // matching parameters.
            MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("ProductCatalog_Zenleza", "HM"));
                m.Update(p => p.HasName("ProductCatalog_Update", "HM"));
                m.Delete(p => p.HasName("ProductCatalog_Delete", "HM"));
            });
        }
    }
}
