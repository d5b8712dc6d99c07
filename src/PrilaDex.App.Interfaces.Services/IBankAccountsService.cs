namespace PrilaDex.App.Interfaces.Services
{
    /// <summary>
    /// Checks bank account numbers.
    /// </summary>
    public interface IBankAccountsService
    {
        /// <summary>True when the number is a Polish NRB account number.</summary>
        bool IsAccountNRB(string accountNumber);
    }
}
