namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>Side of an accounting record.</summary>
    public enum AccountingRecordSide
    {
        Debit = 0,
        Credit = 1
    }
}
