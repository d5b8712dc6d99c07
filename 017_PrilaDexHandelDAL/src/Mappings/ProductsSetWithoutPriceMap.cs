/*
 * Maps ProductSetWithoutPrice into HM.Products as the rows whose Subtype is 2. EF does its
 * inserts, updates and deletes through its own HM stored procedures rather than generated SQL.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ProductsSetWithoutPriceMap : EntityTypeConfiguration<ProductSetWithoutPrice>
    {
        public ProductsSetWithoutPriceMap()
        {
            Map(m =>
            {
                // This value must differ from the 3 that ProductsSetWithPrice uses in the same
                // table.
                m.Requires("Subtype").HasValue(2);
                m.ToTable("Products", "HM");
            });
            MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("ProductSetWithoutPrice_Insert", "HM"))
                    .Update(p => p.HasName("ProductSetWithoutPrice_Update", "HM"))
                    .Delete(p => p.HasName("ProductSetWithoutPrice_Delete", "HM"));
            });
        }
    }
}
