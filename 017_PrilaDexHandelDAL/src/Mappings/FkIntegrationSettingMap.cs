/*
 * Maps key-value settings read from the HM.FkIntegrationSettingsView view, with Key as the
 * identity of each row.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class FkIntegrationSettingMap : EntityTypeConfiguration<FkIntegrationSetting>
	{
		public FkIntegrationSettingMap()
		{
			HasKey(c => c.Key);
			Map(c => 
			{
				c.ToTable("FkIntegrationSettingsView", schemaName: "HM");
			});
			Property(c => c.Key);
			Property(c => c.Value);
		}
	}
}
