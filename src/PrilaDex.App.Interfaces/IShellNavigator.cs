namespace PrilaDex.App.Interfaces
{
    public interface IShellNavigator
    {
    }
}
