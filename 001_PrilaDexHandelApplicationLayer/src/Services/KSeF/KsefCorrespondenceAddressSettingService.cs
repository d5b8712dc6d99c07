/*
 * Reads the CorrespondenceAddress additional setting as a bit mask of parties. It removes the
 * second party's correspondence address when that party's bit is not set. A missing or inactive
 * setting reads as 0, which disables every party, and the setting is fetched again on each check.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using Symfonia.PL.Common.eArchive.DTO.FA3;

namespace PrilaDex.Handel.ApplicationLayer.Services.KSeF
{
	public class KsefCorrespondenceAddressSettingService : IKsefCorrespondenceAddressSettingService
	{
		private readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;

		public KsefCorrespondenceAddressSettingService(
				IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository)
		{
			_ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
		}


		private int GetCorrespondenceAddressSettingFlagValue()
		{
			var setting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.CorrespondenceAddress);
			return setting != null && setting.IsActive ? setting.SettingSelector : 0;
		}

		public bool ShouldSendCorrespondenceAddressForThirdParty() => 
			ShouldSendCorrespondenceAddress(KsefAdditionalSettingsCorrespondenceAddressEnum.ThirdParty);

		public bool ShouldSendCorrespondenceAddressForSecondParty() => 
			ShouldSendCorrespondenceAddress(KsefAdditionalSettingsCorrespondenceAddressEnum.SecondParty);

		/// <summary>
		/// Requires every bit of the flag to be present in the selector. Other parties' bits are
		/// ignored.
		/// </summary>
		private bool ShouldSendCorrespondenceAddress(KsefAdditionalSettingsCorrespondenceAddressEnum flag) => 
			(GetCorrespondenceAddressSettingFlagValue() & (int)flag) == (int)flag;

		public void ManageSecondPartyCorrespondenceAddressBySetting(PodmiotV3 secondParty)
		{
			if (secondParty is null)
			{
				return;
			}

			// Only clears an existing address. When sending is allowed, the address is left
			// exactly as it is.
			if (!ShouldSendCorrespondenceAddressForSecondParty() && secondParty.AdresKoresp != null)
			{
				secondParty.AdresKoresp = null;
			}
		}
	}
}
