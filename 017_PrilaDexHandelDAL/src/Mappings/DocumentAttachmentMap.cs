using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Mappings
{
	/// <summary>
	/// Klasa potrzebna do edmx (mapowania modelu)
	/// </summary>
	internal class DocumentAttachmentMap : EntityTypeConfiguration<DocumentAttachment>
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public DocumentAttachmentMap()
		{
			// Primary Key
			HasKey(d => d.Id);
			// Ignorowane pola
			Ignore(s => s.TemporaryFilePath);
			// These ignored members live in memory only; their values are lost once the attachment
			// is reloaded from the database.
			Ignore(s => s.State);

			// Table & Column Mappings
			ToTable("DocumentAttachments", schemaName: "HM");
		}
	}
}
