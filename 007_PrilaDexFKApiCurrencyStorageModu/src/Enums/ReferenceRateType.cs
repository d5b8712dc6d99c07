/*
 * Selects the reference rate kind: the original rate, a bank average rate or an own rate.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.Enums
{
    public enum ReferenceRateType
    {
        OriginalRate,
        BankAverageRate,
        OwnRate
    }
}
