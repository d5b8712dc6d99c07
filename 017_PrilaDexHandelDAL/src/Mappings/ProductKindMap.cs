/*
 * Maps ProductKind to HM.ProductKind keyed by Id. All writes use stored procedures, and only the
 * delete procedure is given an explicit name in the HM schema.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ProductKindMap : EntityTypeConfiguration<ProductKind>
    {
        public ProductKindMap()
        {
            ToTable("ProductKind", "HM");
            this.HasKey(c => c.Id);

            MapToStoredProcedures(m =>
            {
                m.Delete(p => p.HasName("ProductKind_Delete", "HM"));
            });


        }
    }
}
