namespace PrilaDex.FK.Api.Interfaces.Repositories.Contractors
{
    public interface ICountryRepository
    {
    }
}
