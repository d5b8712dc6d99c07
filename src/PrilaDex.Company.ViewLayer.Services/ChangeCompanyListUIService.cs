using System;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Company.ApplicationLayer;
using PrilaDex.Company.ViewLayer.Controls;
using PrilaDex.Database.Interfaces;
using Symfonia.Common.Defs;
using Symfonia.Common.Resources;
using Unity;

namespace PrilaDex.Company.ViewLayer.Services
{
    /// <summary>The window of the change-company list (the other half of the class is in part 015).</summary>
    public partial class ChangeCompanyListUIService
    {
        /// <summary>
        /// Shows the companies that may be switched to; the chosen one is opened through
        /// <paramref name="openAction"/> after <paramref name="closeAction"/> has closed the current one.
        /// </summary>
        private bool? ShowCompanyList(Action<string, string, string, string> openAction, Action closeAction)
        {
            var applicationInfo = unityContainer.Resolve<IApplicationInfo>();
            var viewModel = ViewModelSource.Create(() => new ChangeCompanyViewModel(
                unityContainer.Resolve<ICompanyService>(),
                applicationInfo,
                unityContainer.Resolve<IHelpOnline>(),
                unityContainer.Resolve<ILoginService2>(),
                unityContainer.Resolve<IJoinedCompaniesManager>(),
                unityContainer.Resolve<IAppStateManager>(),
                unityContainer.Resolve<IDatabaseManager>(),
                SCTUtility.GetReadableVersion(applicationInfo.ProductVersion),
                openAction,
                closeAction));

            var view = new ChangeCompanyList(viewModel);
            return shellNavigator.ShowDialog(view, FResources.GetModuleNameWithCompanyName(FResources.ModuleName));
        }
    }
}
