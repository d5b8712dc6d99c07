/*
 * Works out a position's discount as a percentage below its list price, using net or gross prices
 * according to the document's price kind.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PriceKind = PrilaDex.Handel.BusinessLayer.Enums.PriceKind;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class DiscountCalculationService : IDiscountCalculationService
    {
        public decimal Calculate(decimal price, decimal priceListPrice)
        {
            // Discount = 100 − 100·price/listPrice, rounded to two places: a price of 80 against a
            // list price of 100 gives 20.00, and a price above list gives a negative value.
            return Math.Round(100M - (100M * price / priceListPrice), 2, MidpointRounding.AwayFromZero);
        }

        public decimal Calculate(SaleBaseDocument document, SaleBasePositionLight positionLight)
        {
            var isGross = (int)document.PriceKind.Value == (int)PriceKind.Gross;
            if (isGross && positionLight.PriceListPriceGross != 0)
            {
                return Calculate(positionLight.PriceGross, positionLight.PriceListPriceGross);
            }
            if (!isGross && positionLight.PriceListPrice != 0)
            {
                return Calculate(positionLight.Price, positionLight.PriceListPrice);
            }

            // A zero list price for the chosen kind gives no discount instead of dividing by zero.
            return 0.0M;
        }
    }
}
