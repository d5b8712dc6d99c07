namespace PrilaDex.Navigation.Interfaces
{
    public interface IAppNavigator
    {
    }
}
