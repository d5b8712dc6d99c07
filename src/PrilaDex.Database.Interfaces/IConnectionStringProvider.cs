namespace PrilaDex.Database.Interfaces
{
    public interface IConnectionStringProvider
    {
    }
}
