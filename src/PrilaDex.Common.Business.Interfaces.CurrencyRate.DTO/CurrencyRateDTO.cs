namespace PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO
{
    public class CurrencyRateDTO
    {
    }
}
