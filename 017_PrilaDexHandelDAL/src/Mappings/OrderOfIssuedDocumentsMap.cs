using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie kolejnosci wydanych dokumentow na bazodanowa strukture widoku HW.
    /// </summary>
    public class OrderOfIssuedDocumentsMap : EntityTypeConfiguration<OrderOfIssuedDocument>
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public OrderOfIssuedDocumentsMap()
        {
            // Maps onto the HW table keyed by Id; only these two columns have lowercase names that
            // differ from their properties.
            ToTable("HW", "HM");
            HasKey(c => c.Id);
            Property(c => c.Iddk).HasColumnName("iddk");
            Property(c => c.Typdk).HasColumnName("typdk");
            // reszta mapowan,  zgodnie z nazwami propertiesow
        }
    }
}
