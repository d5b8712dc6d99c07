/*
 * Reads integration settings from the trade database by integer key and keeps each found setting
 * in a per-instance cache, so repeated lookups skip the database. The cache is emptied when the
 * login service reports a log-off and on Dispose, so the next lookup reads fresh rows. Two helpers
 * turn specific settings into a typed integration kind and an on/off flag.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Entity;
using System.Linq;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class FkIntegrationSettingsRepository : IFkIntegrationSettingsRepository, IDisposable
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly ILoginService loginService;
        /// <summary>
        /// Holds only settings whose Value is non-null, so a row with a null Value is queried again
        /// on every call.
        /// </summary>
        private ConcurrentDictionary<int, FkIntegrationSetting> settingsCache = new ConcurrentDictionary<int, FkIntegrationSetting>();
        
        public FkIntegrationSettingsRepository(ITradeDbContextFactory tradeDbContextFactory, ILoginService loginService)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.loginService = loginService;
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            settingsCache.Clear();
        }

        public FkIntegrationSetting GetSettingByKey(int key)
        {
            if (settingsCache.TryGetValue(key, out var value))
            {
                return value;
            }

            using (var dbContext = new TradeDbContext())
            {
                value = dbContext.FkIntegrationSettings.AsNoTracking().FirstOrDefault(x => x.Key == key);
            }
            if (value?.Value != null)
            {
                settingsCache.TryAdd(key, value);
                return value;
            }
            return null;
        }

        
        public void Dispose()
        {
            settingsCache.Clear();
        }

        public FkIntegrationType GetIntegrationType()
        {
            // A missing setting, a null Value or text that matches no enum member all yield
            // eDokumenty.
            return Enum.TryParse(GetSettingByKey(38)?.Value, out FkIntegrationType integrationType) 
                ? integrationType 
                : FkIntegrationType.eDokumenty;
        }

        public bool IsAutoSynchronization()
        {
            // True only for an integer other than zero: "1" gives true, while "0", "yes" or a
            // missing setting give false.
            return int.TryParse(GetSettingByKey(7)?.Value, out var value) && value != 0;
        }
    }
}
