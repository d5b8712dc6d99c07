/*
 * Price rounding choices from six decimal places down to hundreds, plus None at -1; the member
 * values do not follow the order of precision.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public enum PriceRounding
    {
        SixDecimalPlaces = 6,
        FiveDecimalPlacec = 5,
        FourDecimalPlaces = 52,
        ThreeDecimalPlaces = 51,
        TwoDecimalPlaces = 0,
        OneDecimalPlace = 1,
        Digits = 2,
        Tens = 3,
        Hundreds = 4,
        None = -1
    }
}
