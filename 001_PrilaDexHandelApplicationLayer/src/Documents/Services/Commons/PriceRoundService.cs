/*
 * Rounds prices to the precision chosen by a PriceRounding code.
 */
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PriceRoundService : IPriceRoundService
    {
        public decimal PriceRound(decimal price, short priceRounding = -1)
        {
            var val = price;
            // Short codes that are not defined in PriceRounding are replaced by -1 before the cast
            // to the enum.
            var intValue = Enum.IsDefined(typeof(PriceRounding), (int)priceRounding) ? priceRounding : -1;

            return RoundPrice(val, (PriceRounding)intValue);
        }

        /// <summary>
        /// Midpoints always round away from zero, so 2.345 at two places becomes 2.35, where
        /// banker's rounding would give 2.34.
        /// </summary>
        public decimal RoundPrice(decimal price, PriceRounding priceRounding = PriceRounding.None)
        {
            switch (priceRounding)
            {
                case PriceRounding.FiveDecimalPlacec:
                    return Math.Round(price, 5, MidpointRounding.AwayFromZero);
                case PriceRounding.SixDecimalPlaces:
                    return Math.Round(price, 6, MidpointRounding.AwayFromZero);
                case PriceRounding.TwoDecimalPlaces:
                    return Math.Round(price, 2, MidpointRounding.AwayFromZero);
                case PriceRounding.OneDecimalPlace:
                    return Math.Round(price, 1, MidpointRounding.AwayFromZero);
                case PriceRounding.Digits:
                    return Math.Round(price, 0, MidpointRounding.AwayFromZero);
                case PriceRounding.Tens:
                    // Tens and Hundreds round the scaled value to an integer and then scale back:
                    // 1234.5 becomes 1230 for Tens, and 1250 becomes 1300 for Hundreds.
                    return Math.Round(price / 10, 0, MidpointRounding.AwayFromZero) * 10;
                case PriceRounding.Hundreds:
                    return Math.Round(price / 100, 0, MidpointRounding.AwayFromZero) * 100;
                case PriceRounding.ThreeDecimalPlaces:
                    return Math.Round(price, 3, MidpointRounding.AwayFromZero);
                case PriceRounding.FourDecimalPlaces:
                    return Math.Round(price, 4, MidpointRounding.AwayFromZero);
            }

            // None, and any value without a case, returns the price unrounded.
            return price;
        }
    }
}
