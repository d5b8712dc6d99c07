namespace PrilaDex.Common.Interfaces.CardIndex
{
    public interface ICardIndexTagProvider<T>
    {
    }
}
