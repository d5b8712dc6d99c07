using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie relacyjnego modelu danych do modelu obiektowego 
    /// dla zdefiniowania pól encji DocumentsTypesDescriptions
    /// </summary>
    public class DocumentsTypesDescriptionsMap : EntityTypeConfiguration<DocumentsTypesDescriptions>
    {
        /// <summary>
        /// Konstruktor mapowania relacyjnego modelu danych do modelu obiektowego 
        /// dla zdefiniowania pól encji DocumentsTypesDescriptions
        /// </summary>
        public DocumentsTypesDescriptionsMap()
        {
            // Mapped to a view with all columns taken by convention; property names must equal
            // view column names, and saving through a view depends on the database allowing it.
            this.ToTable("DocumentsTypesDescriptionsView", "HM");
        }
    }
}
