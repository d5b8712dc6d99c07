/*
 * Maps the StElements entity onto table STElements in schema SSCommon, unlike the HM schema used
 * by most of these maps. Each column is named after its property.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class StElementsMap : EntityTypeConfiguration<PrilaDex.Handel.BusinessLayer.Entities.StElements>
	{
		public StElementsMap()
		{
			this.ToTable("STElements", "SSCommon");

			// HasKey is needed because EF's key convention looks for a property named Id or
			// StElementsId, and neither matches ElementId.
			this.HasKey(e => e.ElementId);
			this.Property(e => e.Guid).HasColumnName("Guid");
			this.Property(e => e.Title).HasColumnName("Title");
			this.Property(e => e.Active).HasColumnName("Active");
			this.Property(e => e.AccountNo).HasColumnName("AccountNo");
			this.Property(e => e.Description).HasColumnName("Description");
			this.Property(e => e.ElementKindId).HasColumnName("ElementKindId");
			this.Property(e => e.Shortcut).HasColumnName("Shortcut");
			this.Property(e => e.Position).HasColumnName("Position");
			this.Property(e => e.ObjVer).HasColumnName("ObjVer");
			this.Property(e => e.st_last_modified).HasColumnName("st_last_modified");
		}
	}
}
