using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis do obliczenia cen na pozycji dokumentu zakupu <see cref="PurchaseDocument"/>
    /// </summary>
    public interface IProductPricesCalculationService
    {
        /// <summary>
        /// Otwiera okno służące do obliczenia cen dla zaznaczonej pozycji dokumentu zakupu <see cref="PurchaseDocument"/>
        /// </summary>
        /// <param name="doc">Dokument określonego końtrahenta.</param>
        /// <param name="selectedIndex">Zaznaczona pozycja.</param>
        /// <returns>Rezultat wyboru okna oraz przeliczona w nim cena.</returns>
        (MessageResult messageResult, decimal? newBuyPrice) OpenCalculationWindow(PurchaseDocument doc, int selectedIndex);

        /// <summary>
        /// Metoda sprawdza, czy na zaznaczonej pozycji dokumentu możliwe jest otwarcie okna służącego do obliczenia cen <see cref="PurchaseDocument"/>
        /// </summary>
        /// <param name="doc">Dokument określonego końtrahenta.</param>
        /// <param name="selectedIndex">Zaznaczona pozycja.</param>
        /// <returns>true jeżeli na zaznczonej pozycji możliwe jest otwarcie okna w przeciwnym wypadku false</returns>
        bool CanOpen(PurchaseDocument doc, int selectedIndex);
    }
}
