/*
 * Maps per-document-type settings with an AutoSend flag onto HM.KSefSettings_DocumentTypes, keyed
 * by DocumentTypeId.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
	internal class DocumentTypeKsefSettingMap : EntityTypeConfiguration<DocumentTypeKsefSetting>
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public DocumentTypeKsefSettingMap()
		{
			ToTable("KSefSettings_DocumentTypes", schemaName: "HM");
			HasKey(c => c.DocumentTypeId);
			// The two Property calls on DocumentTypeId add up: this one turns off generation, so
			// the caller supplies the key, and the next one sets the column name.
			Property(c => c.DocumentTypeId).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
			Property(c => c.DocumentTypeId).HasColumnName("DocumentTypeId");
			Property(c => c.AutoSend).HasColumnName("AutoSend");
		}
	}
}
