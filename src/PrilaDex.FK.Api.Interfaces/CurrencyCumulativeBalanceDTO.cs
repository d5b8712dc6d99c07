namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>Cumulative balance of one currency on one account.</summary>
    public class CurrencyCumulativeBalanceDTO
    {
        public string Currency { get; set; }
        public string FullAccount { get; set; }
        public decimal CurrencyBalance { get; set; }
        public decimal BalanceInPLN { get; set; }
        public AccountingRecordSide BalanceSide { get; set; }
    }
}
