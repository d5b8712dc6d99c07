namespace PrilaDex.Common.Interfaces
{
    public interface ICardIndexKindRepository<T>
    {
    }
}
