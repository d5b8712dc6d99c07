namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>Sums of the non-tax accounts: turnovers of cost and profit accounts and their net amounts.</summary>
    public class NonTaxAccountsSummaryDTO
    {
        public decimal CostCredits { get; set; }
        public decimal CostDebits { get; set; }
        public decimal ProfitCredits { get; set; }
        public decimal ProfitDebits { get; set; }
        public decimal NonTaxCosts { get; set; }
        public decimal NonTaxProfits { get; set; }
        public int Count { get; set; }
    }
}
