using PrilaDex.App.Interfaces;

namespace PrilaDex.Navigation.Interfaces
{
    /// <summary>
    /// The shell navigator that also opens views in the main frame.
    /// </summary>
    public interface IShellNavigator2 : IShellNavigator, IAppNavigator
    {
    }
}
