namespace PrilaDex.App.Interfaces.Services
{
    public interface IBankAccountsService
    {
    }
}
