namespace PrilaDex.Navigation.Interfaces
{
    public interface IShellNavigator2
    {
    }
}
