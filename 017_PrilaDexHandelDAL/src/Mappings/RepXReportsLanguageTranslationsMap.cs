/*
 * Maps RepXReportsLanguageTranslations to HM.ReportsLanguageTranslations keyed by Id, with
 * OriginalValue, Localization and TranslatedValue pinned to columns of the same names.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.Interfaces.DTO.Reports;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class RepXReportsLanguageTranslationsMap : EntityTypeConfiguration<RepXReportsLanguageTranslations>
    {
        public RepXReportsLanguageTranslationsMap()
        {
            this.ToTable("ReportsLanguageTranslations", "HM");
            this.HasKey(c => c.Id);
            this.Property(c => c.OriginalValue)
                .HasColumnName("OriginalValue");
            this.Property(c => c.Localization)
                .HasColumnName("Localization");
            this.Property(c => c.TranslatedValue)
                .HasColumnName("TranslatedValue");
        }
    }
}
