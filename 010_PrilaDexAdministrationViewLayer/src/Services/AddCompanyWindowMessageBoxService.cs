/*
 * Shows message boxes parented to a given window and titled with the product name from the
 * container's IApplicationInfo. Show calls MessageBox.Show directly when it is already on the
 * owner's dispatcher thread. Otherwise it marshals the call to that thread with Dispatcher.Invoke,
 * and it returns the user's choice in both cases.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using System.Windows;
using Unity;

namespace PrilaDex.Administration.ViewLayer.Services
{
    /// <summary>
    /// Service for handling MessageBoxes that prevents blocking main window 
    /// </summary>
    public class AddCompanyWindowMessageBoxService : SageMessageBoxServiceBase
    {
        private IUnityContainer container;
        private Window owner;
        IApplicationInfo applicationInfo;

        public AddCompanyWindowMessageBoxService(IUnityContainer container, Window window)
        {
            this.container = container;
            this.owner = window;
            // IApplicationInfo is resolved once, here, so it must be registered in the container
            // before this service is constructed.
            this.applicationInfo = container.Resolve<IApplicationInfo>();
        }

        protected override MessageBoxResult Show(string messageBoxText, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            MessageBoxResult res = MessageBoxResult.OK;
            if (this.owner.Dispatcher.CheckAccess())
            {
                return MessageBox.Show(this.owner, messageBoxText, this.applicationInfo.ProductName, button, icon, defaultResult, MessageBoxOptions.None);
            }
            else
            {
                // Invoke blocks the calling thread until the box closes, so res already holds the
                // user's answer when it is returned.
                this.owner.Dispatcher.Invoke(() => { res = MessageBox.Show(this.owner, messageBoxText, this.applicationInfo.ProductName, button, icon, defaultResult, MessageBoxOptions.None); });
                return res;
            }
        }
    }
}
