/*
 * Maps per-department settings with an AutoSend flag onto the HM.KSefSettings_Departments table,
 * keyed by DepartmentId.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
	internal class DepartmentKsefSettingMap : EntityTypeConfiguration<DepartmentKsefSetting>
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public DepartmentKsefSettingMap()
		{
			ToTable("KSefSettings_Departments", schemaName: "HM");
			HasKey(c => c.DepartmentId);
			// With generation turned off, the caller must set DepartmentId before insert, and
			// Entity Framework sends it as given instead of reading back an identity value.
			Property(c => c.DepartmentId)
				.HasDatabaseGeneratedOption(DatabaseGeneratedOption.None)
				.HasColumnName("DepartmentId");
			Property(c => c.AutoSend).HasColumnName("AutoSend");
		}
	}
}
