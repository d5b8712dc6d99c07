using System;
using System.Threading.Tasks;

namespace PrilaDex.Navigation.Interfaces
{
    /// <summary>
    /// Opens views in the main frame of the program.
    /// </summary>
    public interface IAppNavigator
    {
        /// <summary>Creates the view with the factory (on the UI thread) and shows it as the parameters say.</summary>
        Task ShowViewAsync<T>(Func<T> viewFactory, OpenViewParams openViewParams);
    }
}
