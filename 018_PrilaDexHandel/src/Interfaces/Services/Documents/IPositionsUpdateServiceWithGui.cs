using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// <para>
    /// Interfejs serwisu, który ondowiada za aktualizację pozycji które nie mają <see cref="BasePosition.IsPriceFixed"/> 
    /// na podstawie produktu i cen netto ustawionych w szablonach. Przy czym pozycje, które mają wypełniony numor umowy 
    /// <see cref="BasePosition.ContractNumber"/> oraz w tej umowie przypisana jest cena tego produktu <see cref="ProductContractPriceLight"/>
    /// pozostają nie ruszone.
    /// </para>
    /// </summary>
    public interface IPositionsUpdateServiceWithGui
    {
        /// <summary>
        /// <para>
        /// Aktualizuje pozycje wyświetlić pytanie o kalkulację z balnco.
        /// </para>
        /// <para>
        /// Uwaga ta metoda wymaga istnienia modułu UI.
        /// </para>
        /// </summary>
        void UpdatePositions(SaleBaseDocument doc);

        /// <summary>
        /// <para>
        /// Jeżeli istnieją pozycje wymagające uaktualnienia,
        /// aktualizuje pozycje i wyświetlić pytanie o kalkukację z balnco.
        /// </para>
        /// <para>
        /// Uwaga ta metoda wymaga istnienia modułu UI.
        /// </para>
        /// </summary>
        void UpdatePositionsIfShould(SaleBaseDocument doc);
    }
}
