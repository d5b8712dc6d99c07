using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Business.Interfaces.Settings.Enums;

namespace PrilaDex.Common.Business.Interfaces.ChargingInterest
{
    /// <summary>
    /// Serwis przechowuje bieżące ustawienia obliczania odsetek dla firm bądź obliczania odsetek dla osób fizycznych.
    /// </summary>
    public interface IChargingInterestSettingsService
    {
        /// <summary>
        /// Returns the stored interest settings for companies or for natural persons, picked by the
        /// subject argument.
        /// </summary>
        PrilaDex.Common.Business.Interfaces.Metadata.DTO.ChargingInterest GetChargingInterestSettings(ChargingInterestSubject interestSubject);
    }
}
