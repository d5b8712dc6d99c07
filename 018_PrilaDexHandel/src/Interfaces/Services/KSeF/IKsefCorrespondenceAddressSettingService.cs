/*
 * Contract that reports, per setting, whether second- and third-party correspondence addresses are
 * sent, and applies that setting to a given second-party PodmiotV3.
 */
using Symfonia.PL.Common.eArchive.DTO.FA3;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    public interface IKsefCorrespondenceAddressSettingService
    {
        bool ShouldSendCorrespondenceAddressForSecondParty();
        bool ShouldSendCorrespondenceAddressForThirdParty();
        void ManageSecondPartyCorrespondenceAddressBySetting(PodmiotV3 secondParty);
    }
}
