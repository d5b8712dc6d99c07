namespace PrilaDex.Navigation.Interfaces
{
    public interface IInternalNavigationService
    {
    }
}
