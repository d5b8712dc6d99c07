namespace PrilaDex.App.Interfaces.Lists
{
    public interface IRepositoryWithCatalogs<T>
    {
    }
}
