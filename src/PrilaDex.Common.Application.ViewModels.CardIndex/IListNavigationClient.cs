namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    public interface IListNavigationClient
    {
    }
}
