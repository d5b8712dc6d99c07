/*
 * Configures how Entity Framework 6 stores DocumentType entities: the table, the identity key, an
 * explicit column name for most scalar properties, and the one-to-many link to the type's
 * numerations. All settings are made in the constructor and take effect once this configuration is
 * added to a model builder; nothing here runs per query.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class DocumentTypeMap : EntityTypeConfiguration<DocumentType>
	{
		public DocumentTypeMap()
		{
			this.ToTable("TD", "HM");

			this.HasKey(c => c.Id);
			// Identity means the database assigns Id on insert and EF reads it back after
			// SaveChanges, so an Id set on a new entity is not sent in the insert.
			this.Property(c => c.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);


			// Each column name must match the database exactly; a property left out of this list
			// is mapped by convention to a column named after the property.
			this.Property(c => c.Flag).HasColumnName("flag");
			this.Property(c => c.Active).HasColumnName("aktywny");

			this.Property(c => c.BaseType).HasColumnName("typ");
			this.Property(c => c.Type).HasColumnName("charakter");
			this.Property(c => c.Code).HasColumnName("kod");
			this.Property(c => c.Name).HasColumnName("nazwa");
			this.Property(c => c.Description).HasColumnName("opis");
			this.Property(c => c.RegisterId).HasColumnName("idRejestr");
			this.Property(c => c.RegisterIdAccured).HasColumnName("idRejestrNaliczony");
			this.Property(c => c.RegisterIdNp).HasColumnName("idRejestrNP");
			this.Property(c => c.RegisterIdOO).HasColumnName("idRejestrOO");
			this.Property(c => c.DeadlineDays).HasColumnName("terminRozl");
			this.Property(c => c.AccountingSchemaId).HasColumnName("idSchematKs");

			this.Property(c => c.JpkV7Initial).HasColumnName("jpk_v7");

			this.Property(c => c.InRegisterDate).HasColumnName("datarej");

			this.Property(c => c.AssociatedDocId).HasColumnName("idDokSkojarz");
			this.Property(c => c.AssociatedDocumentNumerationId).HasColumnName("idSeriaSkojarz");

			this.Property(c => c.AssociatedDocId2).HasColumnName("idDokSkojarz2");
			this.Property(c => c.AssociatedDocumentNumerationId2).HasColumnName("idSeriaSkojarz2");

			this.Property(c => c.BillingPeriod).HasColumnName("billingPeriod");
			this.Property(c => c.BillingPeriodType).HasColumnName("billingPeriodType");
			this.Property(c => c.BillingPeriodTypeSeries).HasColumnName("billingPeriodSerie");

			this.Property(c => c.AdvanceInvoiceTypeId).HasColumnName("idDokZal");
			this.Property(c => c.FinalAdvanceInvoiceTypeId).HasColumnName("idDokZalKon");
			this.Property(c => c.CorrectionTypeId).HasColumnName("idDokKoryg");
			this.Property(c => c.CorrectionDocumentNumerationId).HasColumnName("idSeriaKoryg");

			this.Property(c => c.IsOssProcedure).HasColumnName("procedura_OSS");
			this.Property(c => c.IsSmeProcedure).HasColumnName("procedura_SME");
			this.Property(c => c.IsNonPayerContractorDocument).HasColumnName("daneKh3");
			this.Property(c => c.RegisterIdSme).HasColumnName("idRejestr_SME");

			this.Property(c => c.NpTaxCategoryId).HasColumnName("katPodatkowaNP");
			this.Property(c => c.ZeroTaxCategoryId).HasColumnName("katPodatkowaZero");

			// Each numeration must belong to a document type through its DocumentTypeId foreign
			// key; WithRequired() has no lambda, so a numeration has no navigation back to its
			// type.
			this.HasMany(c => c.DocumentNumerations).WithRequired().HasForeignKey(c => c.DocumentTypeId);
		}
	}
}
