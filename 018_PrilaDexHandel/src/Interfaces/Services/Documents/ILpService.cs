using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis do obsługi numerów Lp
    /// </summary>
    public interface ILpService
    {
        /// <summary>
        /// Returns the line number (Lp) of a position as a string, worked out against the whole
        /// list of positions.
        /// </summary>
        string GetLp(
            BasePositionLight position,
            IEnumerable<BasePositionLight> positions);

        /// <summary>
        /// Przenosi <see cref="BasePosition"/> na wyznaczoną pozycję w dokumencie.
        /// </summary>
        /// <param name="doc">Dokument <see cref="BaseDocument"/>.</param>
        /// <param name="currentIndex"> Aktualny indeks <see cref="IBasePosition"/></param>
        /// <param name="destinationPosition">Pozycja do której chcesz przenieść <see cref="BasePosition"/> </param>
        /// <returns>True, jeżeli operacja się powiodła </returns>
        bool MoveDocumentPosition(BaseDocument doc, int currentIndex, int destinationPosition);

        /// <summary>
        /// Zwraca pozycję nową pozycję w dokumencie z uwzględnieniem podpozycji.
        /// </summary>
        /// <param name="doc">Dokument <see cref="BaseDocument"/>.</param>
        /// <param name="userOrdinalNumber">Numer porządkowy w dokumencie.</param>
        BasePositionLight GetPositionByUserOrdinalNumber(BaseDocument doc, int userOrdinalNumber);
    }
}
