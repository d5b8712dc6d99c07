namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>Kind of accounting arrangement.</summary>
    public enum AccountingArrangementType
    {
        Balance = 0,
        RZiS = 1
    }
}
