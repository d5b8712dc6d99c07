namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The stored tags of the items of a card index of items of type T.
    /// </summary>
    public interface ICardIndexTagRepository<T> : ICardIndexTagProvider<T>
    {
    }
}
