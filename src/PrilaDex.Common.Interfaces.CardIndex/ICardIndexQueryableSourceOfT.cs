namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The data of a card index whose rows are of type T.
    /// </summary>
    public interface ICardIndexQueryableSource<T> : ICardIndexQueryableSource
    {
    }
}
