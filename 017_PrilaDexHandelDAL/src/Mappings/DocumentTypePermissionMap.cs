/*
 * Maps document type permission rows onto HM.DocumentTypePermission, naming the user, type id and
 * type code columns explicitly.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	/// <summary>
	/// Klasa potrzebna do edmx (mapowania modelu)
	/// </summary>
	internal class DocumentTypePermissionMap : EntityTypeConfiguration<DocumentTypePermission>
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public DocumentTypePermissionMap()
		{
			ToTable("DocumentTypePermission", schemaName: "HM");

			Property(c => c.UserId).HasColumnName("UserId");
			// Only DocumentTypeId forms the key, and UserId, mapped above, is an ordinary column
			// that is not part of it.
			HasKey(c => c.DocumentTypeId);
			Property(c => c.DocumentTypeId).HasColumnName("DocumentTypeId");
			Property(c => c.DocumentTypeCode).HasColumnName("DocumentTypeCode");
			
		}
	}
}
