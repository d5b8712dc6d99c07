namespace PrilaDex.Navigation.Interfaces
{
    public class InternalNavigationItem
    {
    }
}
