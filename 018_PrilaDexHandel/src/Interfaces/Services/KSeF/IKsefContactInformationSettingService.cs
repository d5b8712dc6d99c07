using Symfonia.PL.Common.eArchive.DTO.FA3;
using static Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3Base;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    /// <summary>
    /// The service that manages the setting that concerned the contact information on KSeF invoices.
    /// </summary>
    public interface IKsefContactInformationSettingService
    {
        /// <summary>
        /// Determines whether contact information of first party should be sent, based on current setting.
        /// </summary>
        /// <returns>True if should be sent, otherwise False.</returns>
        bool ShouldSendContactInformationForFirstParty();

        /// <summary>
        /// Determines whether contact information of second party should be sent, based on current setting.
        /// </summary>
        /// <returns>True if should be sent, otherwise False.</returns>
        bool ShouldSendContactInformationForSecondParty();

        /// <summary>
        /// Determines whether contact information of third party should be sent, based on current setting.
        /// </summary>
        /// <returns>True if should be sent, otherwise False.</returns>
        bool ShouldSendContactInformationForThirdParty();

        /// <summary>
        /// Gets contact information of the KSeF invoice on other party.
        /// </summary>
        /// <param name="email">Email.</param>
        /// <param name="phone">Phone.</param>
        /// <returns>Contact information of the KSeF invoice on other party.</returns>
        List<TDaneKontaktoweV3> GetContactInformationFromKsefOtherParty(string email, string phone);

        /// <summary>
        /// Manages the first party contact information by setting.
        /// </summary>
        /// <param name="firstParty">First party.</param>
        void ManageFirstPartyContactInformationBySetting(PodmiotV3 firstParty);

        /// <summary>
        /// Manages the second party contact information by setting.
        /// </summary>
        /// <param name="secondParty">Second party.</param>
        void ManageSecondPartyContactInformationBySetting(PodmiotV3 secondParty);
    }
}
