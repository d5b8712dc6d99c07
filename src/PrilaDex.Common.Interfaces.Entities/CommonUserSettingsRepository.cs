using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symfonia.Common.DAL;

namespace PrilaDex.Common.Interfaces.Entities
{
    /// <summary>
    /// The users' settings of the programs in the company database: SSCommon.STUserSettings, created at first use (no
    /// file of the first commit names their table), a row for each program, user, key and name. A setting of no user
    /// (user 0 when saved) is shared by all users. Of a user's settings of one key, one at most is the one used last.
    /// </summary>
    public class CommonUserSettingsRepository : ICommonUserSettingsRepository
    {
        private const string Table = "SSCommon.STUserSettings";
        private const string OfKey = " WHERE App = @p0 AND SettingKey = @p1 AND (UserId = @p2 OR UserId IS NULL AND @p2 IS NULL)";

        public IEnumerable<CommonUserSetting> ReadSettings(int? userId, string app, string settingKey)
        {
            Ensure();
            return DALSql.Query("SELECT Id, App, UserId, SettingKey, SettingName, Value, LastUsed, Irremovable FROM " + Table + OfKey + " ORDER BY Id",
                Read, app, settingKey, userId);
        }

        public CommonUserSetting ReadSetting(int? userId, string app, string settingKey, string settingName) =>
            ReadSettings(userId, app, settingKey).FirstOrDefault(s => string.Equals(s.SettingName, settingName, StringComparison.OrdinalIgnoreCase));

        public CommonUserSetting ReadSetting(int? userId, string app, string settingKey, bool lastUsed)
        {
            var settings = ReadSettings(userId, app, settingKey).ToList();
            return (lastUsed ? settings.FirstOrDefault(s => s.LastUsed) : null) ?? settings.FirstOrDefault();
        }

        /// <summary>Writes the setting of its program, user, key and name; used last, it is the only one of its key.</summary>
        public void SaveSetting(CommonUserSetting setting)
        {
            Ensure();
            DALSql.Execute((setting.LastUsed ? "UPDATE " + Table + " SET LastUsed = 0" + OfKey + ";" : string.Empty) +
                "UPDATE " + Table + " SET Value = @p4, LastUsed = @p5, Irremovable = @p6" + OfKey + " AND SettingName = @p3;" +
                "IF @@ROWCOUNT = 0 INSERT INTO " + Table + " (App, SettingKey, UserId, SettingName, Value, LastUsed, Irremovable) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                setting.App, setting.SettingKey, UserOf(setting), setting.SettingName ?? string.Empty, setting.Value, setting.LastUsed, setting.Irremovable);
        }

        public void SaveSettings(IList<CommonUserSetting> settings)
        {
            foreach (var setting in settings)
                SaveSetting(setting);
        }

        public void RemoveSetting(CommonUserSetting setting)
        {
            Ensure();
            DALSql.Execute("DELETE FROM " + Table + OfKey + " AND SettingName = @p3", setting.App, setting.SettingKey, UserOf(setting), setting.SettingName ?? string.Empty);
        }

        private static object UserOf(CommonUserSetting setting) => setting.UserId == 0 ? null : (object)setting.UserId;

        private static CommonUserSetting Read(IDataRecord r) => new CommonUserSetting
        {
            Id = r.Get<int>("Id"),
            App = r.Get<string>("App"),
            UserId = r["UserId"] is int user ? user : 0,
            SettingKey = r.Get<string>("SettingKey"),
            SettingName = r.Get<string>("SettingName"),
            Value = r.Get<string>("Value"),
            LastUsed = r.Get<bool>("LastUsed"),
            Irremovable = r.Get<bool>("Irremovable"),
        };

        private static void Ensure() => DALSql.Ensure(Table,
            "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
            "IF OBJECT_ID('" + Table + "') IS NULL CREATE TABLE " + Table + " (Id int IDENTITY PRIMARY KEY, App nvarchar(50) NOT NULL, UserId int NULL," +
            " SettingKey nvarchar(200) NOT NULL, SettingName nvarchar(200) NOT NULL, Value nvarchar(max) NULL, LastUsed bit NOT NULL DEFAULT 0, Irremovable bit NOT NULL DEFAULT 0)");
    }
}
