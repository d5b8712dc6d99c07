/*
 * Supplies the date from which FA3 applies, taken from the stored setting of that type or a fixed
 * default.
 */
using System;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using Symfonia.PL.Common.eArchive.API.Interfaces;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class LorvomexCloudKSefSettingsService : ILorvomexCloudKSefSettingsService
    {
        private readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;

        public LorvomexCloudKSefSettingsService(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository)
        {
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
        }

        public DateTime? GetKsefFA3StartDate()
        {
            var result = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.KsefFa3DateTime);
            var defaultDate = new DateTime(2026, 02, 01);
            // Falls back to the fixed default both when the repository returns no setting and when
            // the setting exists but its date value is null, so this never returns null despite
            // the nullable return type.
            return result?.SettingDateTimeUserValue ?? defaultDate;
        }
    }
}
