/*
 * Maps UserSetting onto table HM.UserSettings, keyed by user, setting key and setting name
 * together.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.Dal.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class UserSettingMap : EntityTypeConfiguration<UserSetting>
	{
		public UserSettingMap()
		{
			this.ToTable("UserSettings", "HM");
			// Rows for one user are distinct only when the key or the name differs.
			this.HasKey(e => new { e.UserId, e.SettingKey, e.SettingName });
			this.Property(e => e.SettingKey).HasMaxLength(200);
			this.Property(e => e.SettingName).HasMaxLength(200);
		}
	}
}
