/*
 * Lists the four views of the module: settings, balances, flow history and rates correction.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule
{
    enum CurrencyStorageViewType
    {
        Settings,
        Balance,
        Flow,
        RatesCorrection
    }
}
