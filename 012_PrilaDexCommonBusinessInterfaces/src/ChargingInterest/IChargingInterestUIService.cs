using PrilaDex.Common.Business.Interfaces.Settings.Enums;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Business.Interfaces.ChargingInterest
{
    /// <summary>
    /// Serwis zapewnia interakcje z użytkownikiem związane z odsetkami: wyświetla danych odsetek, pozwala na ich modyfikację.
    /// </summary>
    public interface IChargingInterestUIService
    {
        /// <summary>
        /// Metoda umożliwia ustawienie danych do obliczenia odsetek, pozwala je także zmienić.
        /// </summary>
        /// <param name="title">Tytuł okna dialogowego.</param>
        /// <param name="interestSubject">Kto płaci odsetki: <br /><see cref="ChargingInterestSubject.Company" /> lub <br /><see cref="ChargingInterestSubject.NaturalPerson" />.</param>
        /// <param name="interestSettings">Ustawia dodatkowe ustawienia dostępne w oknie dialogowym, na przykład <see cref="ShowAdditionalSettings.ChargeTransport" />.</param>
        /// <returns><c>PopupServiceResult</c> zawierający dane wybrane przez użytkownika.</returns>
        PopupServiceResult ShowChargingInterestSettingsPopup(string             title,
                                                             ChargingInterestSubject interestSubject,
                                                             ShowAdditionalSettings  interestSettings);
    }
}
