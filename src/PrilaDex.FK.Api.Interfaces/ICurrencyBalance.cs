namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>Balance of one currency on an account: side, amount in the currency and in PLN, rate.</summary>
    public interface ICurrencyBalance
    {
        int BalanceSideInt { get; }
        decimal BalancePLN { get; }
        decimal Balance { get; }
        string CurrencyISOCode { get; }
        decimal CurrencyRate { get; }
    }
}
