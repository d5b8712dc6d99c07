namespace PrilaDex.FK.Api.Interfaces.Services
{
    /// <summary>Checks an account number against the chart of accounts.</summary>
    public interface IBookingAccountValidatorService
    {
        bool ValidateBookingAccount(string account);
        bool CheckIfProfitLossAccount(string account);
    }
}
