namespace PrilaDex.Database.Interfaces
{
    public interface IJoinedCompaniesManager
    {
    }
}
