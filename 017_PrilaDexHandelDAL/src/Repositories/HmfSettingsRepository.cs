/*
 * Loads every HmfSetting row from the pricing database as a list, then disposes the context once
 * the list is fully read.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.DAL;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class HmfSettingsRepository : IHmfSettingsRepository
    {
        public System.Collections.Generic.List<HmfSetting> GetHmfSettingsList()
        {
            using (var ctx = new PricingDbContext())
            {
                return ctx.Set<HmfSetting>().ToList();
            }
        }
    }
}
