using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Mappings
{
	/// <summary>
	/// Klasa potrzebna do edmx (mapowania modelu)
	/// </summary>
	internal class OrderAttachmentMap : EntityTypeConfiguration<OrderAttachment>
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public OrderAttachmentMap()
		{
			// Primary Key
			HasKey(d => d.Id);
			// Ignorowane pola
			Ignore(s => s.TemporaryFilePath);
			// State and the temporary path have no columns, so they are never saved and come back
			// empty after a load.
			Ignore(s => s.State);

			// Table & Column Mappings
			ToTable("OrderAttachments", schemaName: "HM");
		}
	}
}
