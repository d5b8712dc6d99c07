namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IGenericRepository<T>
    {
    }
}
