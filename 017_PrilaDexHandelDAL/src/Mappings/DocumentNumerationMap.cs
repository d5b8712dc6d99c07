/*
 * Maps DocumentNumeration onto table HM.SD with renamed columns, and marks Id as a
 * database-generated identity.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class DocumentNumerationMap : EntityTypeConfiguration<DocumentNumeration>
	{
		public DocumentNumerationMap()
		{
			this.ToTable("SD", "HM");
			this.HasKey(c => c.Id);
			// With Identity, the database assigns Id on insert and EF reads the value back after
			// SaveChanges, so an Id set in code before saving is not written.
			this.Property(c => c.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
			this.Property(c => c.Active).HasColumnName("aktywny");
			this.Property(c => c.DocumentTypeId).HasColumnName("idTypDok");
			this.Property(c => c.Shortcut).HasColumnName("kod");
			this.Property(c => c.IsDepartmentNumeration).HasColumnName("dzial");
			this.Property(c => c.Template).HasColumnName("szablon");
			this.Property(c => c.NumerationPeriod).HasColumnName("numeracja");
		}
	}
}
