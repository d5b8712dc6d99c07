/*
 * Declares discount calculation either from a price and a price list price, or for a position on a
 * sale document.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IDiscountCalculationService
    {
        decimal Calculate(decimal price, decimal priceListPrice);

        decimal Calculate(SaleBaseDocument document, SaleBasePositionLight positionLight);
    }
}
