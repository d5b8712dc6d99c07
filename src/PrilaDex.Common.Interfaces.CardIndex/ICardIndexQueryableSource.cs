namespace PrilaDex.Common.Interfaces.CardIndex
{
    public interface ICardIndexQueryableSource
    {
    }
}
