/*
 * Names the balance side a correction targets: debit, credit or both.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.Enums
{
    public enum CorrectBalanceSide
    {
        Debit,
        Credit,
        Both
    }
}
