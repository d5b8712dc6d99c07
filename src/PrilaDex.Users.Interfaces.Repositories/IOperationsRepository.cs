namespace PrilaDex.Users.Interfaces.Repositories
{
    public interface IOperationsRepository
    {
    }
}
