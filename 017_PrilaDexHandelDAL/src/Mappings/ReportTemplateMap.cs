/*
 * Maps ReportTemplate to table HM.ReportTemplates keyed on Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ReportTemplateMap : EntityTypeConfiguration<ReportTemplate>
    {
        public ReportTemplateMap()
        {
            ToTable("ReportTemplates", "HM");

            HasKey(x => x.Id);

            // IsRequired marks these three columns as non-nullable in the model, and Entity
            // Framework validation refuses to save a template with any of them left null.
            Property(x => x.Name)
                .HasColumnName("Name")
                .IsRequired();

            Property(x => x.ReportTemplateFile)
                .HasColumnName("ReportTemplateFile")
                .IsRequired();

            Property(x => x.ReportTemplateDocumentType)
                .HasColumnName("ReportTemplateDocumentType")
                .IsRequired();
        }
    }
}
