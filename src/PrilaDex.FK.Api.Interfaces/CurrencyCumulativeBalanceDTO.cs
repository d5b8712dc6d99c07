namespace PrilaDex.FK.Api.Interfaces
{
    public class CurrencyCumulativeBalanceDTO
    {
    }
}
