using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    /// <summary>
    /// Interfejs repozytorium do obsługi modułu handelowego.
    /// </summary>
    public interface IHmfSettingsRepository
    {
        /// <summary>
        /// Pobranie ustawień modułu HMF.
        /// </summary>
        List<HmfSetting> GetHmfSettingsList();
    }
}
