namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>Whether a non-tax account holds costs or profits.</summary>
    public enum NonTaxAccountsTypes
    {
        NotSpecified = 0,
        Costs = 1,
        Profits = 2
    }
}
