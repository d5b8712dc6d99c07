namespace PrilaDex.Company.Interfaces.Services
{
    public interface ICurrentUserLorvomexIdService
    {
    }
}
