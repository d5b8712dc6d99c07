namespace PrilaDex.App.Interfaces.DTO
{
    public interface ICardIndexItemSource
    {
    }
}
