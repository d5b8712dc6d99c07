namespace PrilaDex.Common.Interfaces.ViewModels
{
    public interface ICardIndexDetailsViewModel
    {
    }
}
