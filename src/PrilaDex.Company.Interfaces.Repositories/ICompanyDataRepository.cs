namespace PrilaDex.Company.Interfaces.Repositories
{
    public interface ICompanyDataRepository
    {
    }
}
