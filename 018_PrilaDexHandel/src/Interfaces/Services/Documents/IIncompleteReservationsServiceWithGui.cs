using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// <para>
    /// Serwis umożliwia wyświetlanie informacji o towarach, które nie mogły być zarezerwowane
    /// podczas reorganizacji rezerwacji.
    /// </para>
    /// <para>
    /// Użycie metody <see cref="ShowIncompleteReservationsMessage"/> wymaga obecności modułu UI.
    /// </para>
    /// </summary>
    public interface IIncompleteReservationsServiceWithGui
    {
        /// <summary>
        /// <para>
        /// Wyświetla okno komunikatu z informacją o niepełnych rezerwacjach wszystkich towarów.
        /// </para>
        /// <para>
        /// Jeżeli wszystkie towary zostały zarezerwowane, to informacja nie będzie wyświetlona.
        /// </para>
        /// </summary>
        /// <param name="allPositions">Wszystkie pozycje dokumentu</param>
        /// <param name="currentPosition">Aktualnie wybrana pozycja dokumentu</param>
        /// <remarks>Wymagany jest moduł UI</remarks>
        void ShowIncompleteReservationsMessage(IEnumerable<BasePositionLight> allPositions,
            BasePositionLight currentPosition);

        /// <summary>
        /// Pobiera informacje o towarach, które nie zostały zarezerwowane (również częściowo).
        /// </summary>
        /// <param name="allPositions">Wszystkie pozycje dokumentu</param>
        /// <param name="currentPosition">Aktualnie wybrana pozycja dokumentu</param>
        /// <param name="currentProductName">Nazwa aktualnie wybranego produktu. Jeżeli pusta wartość, to zostanie pobrana z innego obiektu. </param>
        /// <returns>Tekst informacji</returns>
        string GetIncompleteReservationsMessage(IEnumerable<BasePositionLight> allPositions,
            BasePositionLight currentPosition, string currentProductName);
    }
}
