namespace PrilaDex.Common.Interfaces.Entities
{
    public interface ICardIndexCatalogRepository<T>
    {
    }
}
