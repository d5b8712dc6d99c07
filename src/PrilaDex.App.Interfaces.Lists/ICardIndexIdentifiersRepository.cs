namespace PrilaDex.App.Interfaces.Lists
{
    public interface ICardIndexIdentifiersRepository
    {
    }
}
