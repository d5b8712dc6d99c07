/*
 * Decides from the Contact additional setting whether contact details are sent for each invoice
 * party, and strips the details from party objects when they are not. The setting's selector is
 * treated as a bit mask with one flag per party. A missing or inactive setting reads as 0, so no
 * party gets contact details. The setting is fetched from the repository on every check rather
 * than cached.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using static Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3Base;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Services.KSeF
{
	public class KsefContactInformationSettingService : IKsefContactInformationSettingService
	{
		private readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;

		public KsefContactInformationSettingService(
				IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository)
		{
			_ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
		}

		public bool ShouldSendContactInformationForFirstParty() => 
			ShouldSendContactInformation(KsefAdditionalSettingsContactInformationEnum.FirstParty);

		public bool ShouldSendContactInformationForSecondParty() =>
			ShouldSendContactInformation(KsefAdditionalSettingsContactInformationEnum.SecondParty);

		public bool ShouldSendContactInformationForThirdParty() =>
			ShouldSendContactInformation(KsefAdditionalSettingsContactInformationEnum.ThirdParty);

		/// <summary>
		/// Returns a one-entry list when either value is non-empty, with the other value kept as
		/// given. Returns null when both are null or empty.
		/// </summary>
		public List<TDaneKontaktoweV3> GetContactInformationFromKsefOtherParty(string email, string phone)
		{
			if (!string.IsNullOrEmpty(email) || !string.IsNullOrEmpty(phone))
			{
				return new List<TDaneKontaktoweV3>()
				{
					new TDaneKontaktoweV3()
					{
						Email = email,
						Telefon = phone
					}
				};
			}
			return null;
		}

		/// <summary>
		/// Every bit of the party's flag must be set in the selector. Bits belonging to other
		/// parties do not affect the answer.
		/// </summary>
		private bool ShouldSendContactInformation(KsefAdditionalSettingsContactInformationEnum flag) =>
			(GetContactInformationSettingFlagValue() & (int)flag) == (int)flag;

		private int GetContactInformationSettingFlagValue()
		{
			var setting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.Contact);
			return setting != null && setting.IsActive ? setting.SettingSelector : 0;
		}

		public void ManageFirstPartyContactInformationBySetting(PodmiotV3 firstParty)
		{
			ManageContactInformationBySetting(firstParty, ShouldSendContactInformationForFirstParty());
		}

		public void ManageSecondPartyContactInformationBySetting(PodmiotV3 secondParty)
		{
			ManageContactInformationBySetting(secondParty, ShouldSendContactInformationForSecondParty());
		}

		private void ManageContactInformationBySetting(PodmiotV3 party, bool shouldSendContactInformation)
		{
			if (party is null)
			{
				return;
			}

			// Only removes existing details. It never adds details when the setting allows sending
			// them.
			if (!shouldSendContactInformation && party.DaneKontaktowe != null)
			{
				party.DaneKontaktowe = null;
			}
		}
	}
}
