/*
 * Stores per-user key/value settings in the UserSetting set of a SettingsDbContext, opening a new
 * context for each call. Every operation is scoped to the logged-in user's id, which is read
 * lazily from ILoginService and forgotten when the UserLoggedOff event fires. With no user, reads
 * give empty results and writes do nothing. Plain settings are looked up by SettingKey alone,
 * while layout settings use the pair of SettingKey and SettingName, so one key can hold several
 * named layouts.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class UserSettingsRepository : ISettingsRepository, ILayoutSettingsRepository
    {
		private readonly ILoginService loginService;
		/// <summary>
		/// Cached copy of the current user's id. It is null until first needed and again after
		/// log-off.
		/// </summary>
		private int? userId;

		public UserSettingsRepository(ILoginService loginService)
		{
			this.loginService = loginService;
			// Clearing the id on log-off lets the next access pick up whoever logs in next.
			loginService.UserLoggedOff += LoginService_UserLoggedOff;
		}

		private void LoginService_UserLoggedOff(object sender, EventArgs e)
		{
			userId = null;
		}

		private int? UserId
		{
			get
			{
				// CurrentUser is queried only while no id is cached. If no one is logged in, the
				// result stays null and every caller returns early.
				if (!userId.HasValue && loginService.CurrentUser != null)
				{
					userId = loginService.CurrentUser.Id;
				}

				return userId;
			}
		}

		public bool IsExist(string name)
		{
            if (!UserId.HasValue)
                return false;
                        
			using (var settingsDbContext = new SettingsDbContext())
			{
				// Matches on key only, for any SettingName, and reports whether at least one row
				// exists.
				return settingsDbContext.Set<UserSetting>().Count(u => u.UserId == UserId && u.SettingKey == name) > 0;
			}
		}

		public void ReadSettings(string key, out string value)
		{
			value = "";

			if (!UserId.HasValue)
				return;

			using (var settingsDbContext = new SettingsDbContext())
			{
				// Filters by key alone, so when several rows share one key, whichever comes first
				// is returned. The value stays empty when none is found.
				var model = settingsDbContext.Set<UserSetting>().Where(e => e.UserId == UserId && e.SettingKey == key).FirstOrDefault();

				if (model != null)
				{
					value = model.Value;
				}
			}
		}

		public void RemoveSettings(string key)
		{
			if (!UserId.HasValue)
				return;

			using (var settingsDbContext = new SettingsDbContext())
			{
				var model = settingsDbContext.Set<UserSetting>().Where(e => e.UserId == UserId && e.SettingKey == key).FirstOrDefault();

				if (model != null)
				{
					settingsDbContext.Entry(model).State = System.Data.Entity.EntityState.Deleted;

					settingsDbContext.SaveChanges();
				}
			}
		}

		public void SaveSettings(string key, string value)
		{
			if (!UserId.HasValue)
				return;
			using (var settingsDbContext = new SettingsDbContext())
			{
				// Updates the existing row in place, or adds a new one whose SettingName copies
				// the key. One SaveChanges covers both cases.
				var model = settingsDbContext.Set<UserSetting>().Where(e => e.UserId == UserId && e.SettingKey == key).FirstOrDefault();

				if (model != null)
				{
					model.Value = value;
				}
				else
				{
					settingsDbContext.Set<UserSetting>().Add(new UserSetting { UserId = UserId.Value, SettingKey = key,  SettingName = key, Value = value });
				}

				settingsDbContext.SaveChanges();
			}
		}

        public void SaveLayoutSettings(string settingKey, string layoutName, string value)
		{
			if (!UserId.HasValue)
				return;
			using (var settingsDbContext = new SettingsDbContext())
			{
				var model = settingsDbContext.Set<UserSetting>().Where(e => e.UserId == UserId && e.SettingKey == settingKey && e.SettingName == layoutName).FirstOrDefault();

				if (model != null)
				{
					model.Value = value;
				}
				else
				{
                    // A null layoutName is stored as an empty string.
                    settingsDbContext.Set<UserSetting>().Add(new UserSetting
					{
						UserId = UserId.Value,
						SettingKey = settingKey,
						SettingName = layoutName ?? string.Empty,
						Value = value
					});
				}

				settingsDbContext.SaveChanges();
			}
		}

		public void ReadLayoutSettings(string settingKey, string layoutName, out string value)
		{
			value = "";

			if (!UserId.HasValue)
				return;

			using (var settingsDbContext = new SettingsDbContext())
			{
				var model = settingsDbContext.Set<UserSetting>().Where(e => e.UserId == UserId && e.SettingKey == settingKey && e.SettingName == layoutName).FirstOrDefault();

				if (model != null)
				{
					value = model.Value;
				}
			}
		}

		public void RemoveLayoutSettings(string settingKey, string layoutName)
		{
			if (!UserId.HasValue)
				return;

			using (var settingsDbContext = new SettingsDbContext())
			{
                var model = settingsDbContext.Set<UserSetting>().Where(e => e.UserId == UserId && e.SettingKey == settingKey && e.SettingName == layoutName).FirstOrDefault();
				// Nothing is written when no row matches.
				if (model == null)
					return;
				settingsDbContext.Set<UserSetting>().Remove(model);
				settingsDbContext.SaveChanges();
			}
		}

		public IEnumerable<string> GetLayoutSettings(string settingKey)
		{
			if (!UserId.HasValue)
				return Enumerable.Empty<string>();

			using (var settingsDbContext = new SettingsDbContext())
			{
				// Returns only the layout names under the key. ToList runs the query before the
				// context is disposed.
				return settingsDbContext.Set<UserSetting>().Where(e => e.UserId == UserId && e.SettingKey == settingKey).Select(e => e.SettingName).ToList();
			}
		}

		public bool IsExist(string settingKey, string layoutName)
		{
			if (!UserId.HasValue)
				return false;

			using (var settingsDbContext = new SettingsDbContext())
			{
				return settingsDbContext.Set<UserSetting>().Count(u => u.UserId == UserId && u.SettingKey == settingKey && u.SettingName == layoutName) > 0;
			}
		}
	}
}
