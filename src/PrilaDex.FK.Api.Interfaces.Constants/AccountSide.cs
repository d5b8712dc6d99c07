namespace PrilaDex.FK.Api.Interfaces.Constants
{
    /// <summary>Side of an account entry.</summary>
    public enum AccountSide
    {
        Debit = 0,
        Credit = 1
    }
}
