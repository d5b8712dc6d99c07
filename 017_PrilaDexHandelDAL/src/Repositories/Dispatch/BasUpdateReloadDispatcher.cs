/*
 * Publishes table-change notifications on the WPF UI thread, so subscribers of the update
 * subscription run on that thread.
 */
using System.Windows;
using PrilaDex.App.Interfaces.BasUpdate;

namespace PrilaDex.Handel.Dal.Repositories.Dispatch
{
    public class BasUpdateReloadDispatcher : IBasUpdateDispatcher
    {
        private readonly IBasUpdateSubscription _basUpdate;

        public BasUpdateReloadDispatcher(IBasUpdateSubscription basUpdate)
        {
            _basUpdate = basUpdate;
        }
        
        public void Dispatch(string tableName)
        {
            // Invoke is synchronous, so the caller waits until Publish has finished on the UI
            // thread.
            Application.Current.Dispatcher.Invoke(() => _basUpdate.Publish(tableName));
        }
    }
}
