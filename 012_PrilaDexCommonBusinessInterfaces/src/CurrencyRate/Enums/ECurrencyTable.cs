/*
 * Selects which currency rate table to read, or any table.
 */
namespace PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums
{
    public enum ECurrencyTable
    {
        Any,
        User,
        NBP_A,
        NBP_B
    }
}
