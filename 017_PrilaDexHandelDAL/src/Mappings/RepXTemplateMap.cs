/*
 * Maps report templates to the Reports table in schema HM, naming each persisted column and
 * excluding three properties from the model.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.Diagnostics.CodeAnalysis;
using PrilaDex.Handel.BusinessLayer.Entities.RepXTemplates;

// ReSharper disable once CheckNamespace
namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Konfiguracja mapowania <see cref="RepXTemplate"/>.
    /// </summary>
    [SuppressMessage(category: "StyleCop.CSharp.ReadabilityRules", checkId: "SA1649:File name must match first type name", Justification = "Wymagana nazwa mapy zgodna z nazwa obiektu biznesowego")]
    public class RepXTemplateMap : EntityTypeConfiguration<RepXTemplate>
    {
        /// <summary>
        /// Mapuje encje na tabele.
        /// </summary>
        public RepXTemplateMap()
        {
            ToTable("Reports", "HM");
            HasKey(x => x.Id);
            Property(x => x.Active).HasColumnName("Active");
            Property(x => x.Name).HasColumnName("Name");
            Property(x => x.Irremovable).HasColumnName("Irremovable");
            Property(x => x.Catalog).HasColumnName("Catalog");
            // The template content is stored in the column File, the only column here whose name
            // differs from its property.
            Property(x => x.ReportTemplateFile).HasColumnName("File");
            Property(x => x.Type).HasColumnName("Type");
            // Ignored properties get no column, so they are neither saved nor filled on load, and
            // after loading they hold only what the class itself assigns.
            Ignore(x => x.SubTypes);
            Ignore(x => x.ReportKind);
            Ignore(x => x.ReportTemplateDocumentType);
        }
    }
}
