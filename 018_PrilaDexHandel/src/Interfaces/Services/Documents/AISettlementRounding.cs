/*
 * Settlement rounding settings whose members share underlying values. ValueMultiplicationMethod
 * and ValueVatMultiplicationMethod are both 8, so a cast back from 8 cannot tell them apart.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public enum AISettlementRounding
    {
        ValueMultiplicationMethod = 8,
        ValueSummingMethod = 2,
        ValueVatMultiplicationMethod = 8,
        ValueVatSummingMethod = 2,
        ValueGross = 2,
    }
}
