/*
 * Maps ProductElement, which links a ProductSet to an Element, to HM.ProductElements and routes
 * all writes through the named HM stored procedures.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ProductElementMap : EntityTypeConfiguration<ProductElement>
    {
        public ProductElementMap()
        {
            ToTable("ProductElements", "HM");
            MapToStoredProcedures(m =>
           {
               m.Insert(p => p.HasName("ProductElement_Insert", "HM"));
               m.Update(p => p.HasName("ProductElement_Update", "HM"));
               m.Delete(p => p.HasName("ProductElement_Delete", "HM"));
           });

            this.HasKey(c => c.Id);

            Property(c => c.ProductSetId).HasColumnName("ProductSetId");

            // Required on the set side: every row must reference a product set, and it appears in
            // that set's Elements collection.
            HasRequired(c => c.ProductSet).WithMany(c => c.Elements);

            Property(c => c.ElementId).HasColumnName("ElementId");

            Property(c => c.ProductSetShortcut).HasColumnName("ProductSetShortcut");

            Property(c => c.ElmentShortcut).HasColumnName("ElmentShortcut");

            // Element is also required, but it has no inverse collection.
            HasRequired(c => c.Element).WithMany();

            // UnitOfMeasurment has no column and is never persisted.
            Ignore(x => x.UnitOfMeasurment);

        }
    }
}
