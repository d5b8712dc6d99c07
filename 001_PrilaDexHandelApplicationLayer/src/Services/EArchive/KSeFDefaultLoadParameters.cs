/*
 * Reads the stored invoice-direction setting and turns its two user values into flags. The first
 * value answers IsCost and the second answers IsTrading, and each is true only when the stored
 * value equals 1.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using Symfonia.Business.Cloud.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    /// <summary>
    /// A missing user value counts as 0, so an unset flag reads as false. Both methods query the
    /// repository on every call, so a changed setting is picked up without caching.
    /// </summary>
    public class KSeFDefaultLoadParameters : IKSeFDefaultLoadParameters
    {
        private readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;

        public KSeFDefaultLoadParameters(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository)
        {
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
        }

        public bool IsCost()
        {
            var param = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.InvoiceDirection);
            return param.SettingUserValue.GetValueOrDefault() == 1;

        }

        public bool IsTrading()
        {
            var param = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.InvoiceDirection);
            return param.SettingUserValue2.GetValueOrDefault() == 1;

        }
    }
}
