using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Converts between net and gross amounts and works out position prices.
    /// </summary>
    public interface IPriceCalculationService
    {
        /// <summary>
        /// Metoda służąca do uzyskania wartości wskazującej, czy cena jednostkowa powinna być wyliczona na podstawie ceny brutto
        /// </summary>
        /// <param name="doc">Dokument, którego dane podlegają wyliczeniom</param>
        /// <param name="position">Pozycja dokumentu, którego dane podlegają wyliczeniom</param>
        /// <param name="eventParams">Wagi zmiany danych w dokumencie</param>
        /// <returns><b>True</b> - wartość powinna zostać przeliczona na podstawie VAT i ceny brutto.<br/><b>False</b> - wartość powinna zostać przeliczona na podstawie VAT i ceny netto.</returns>
        bool ShouldCalculatePrice(SaleBaseDocument doc, SaleBasePosition position,
            ExecuteEventOperationParams eventParams);

        /// <summary>
        /// Changes the position value so that it matches the price.
        /// </summary>
        void AdjustValueByPrice(SaleBaseDocument doc, SaleBasePosition position);

        /// <summary>
        /// The Purchase variants take purchase positions, while the general variants take any trade
        /// position.
        /// </summary>
        decimal CalculatePrice(TradeBasePosition position);
        decimal CalculatePurchasePrice(PurchaseBasePosition position);
        decimal CalculatePriceGross(TradeBasePosition position);
        decimal CalculatePurchasePriceGross(PurchaseBasePosition position);
        /// <summary>
        /// The VAT rate is passed as a double, even though the amounts are decimal.
        /// </summary>
        decimal Gross2Net(decimal gross, double vatRateValue);
        decimal Net2Gross(decimal net, double vatRateValue);
    }
}
