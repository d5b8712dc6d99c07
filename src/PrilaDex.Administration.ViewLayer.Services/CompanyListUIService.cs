using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.Cache;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Controls.CompanyList;
using PrilaDex.Administration.ViewLayer.Controls.Login;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using Symfonia.Common.Defs;
using Symfonia.Common.Resources;
using Unity;

namespace PrilaDex.Administration.ViewLayer.Services
{
    /// <summary>
    /// The company list window (with the licence switch where CanChangeLicenceGroup offers it) and the
    /// test log-on of the launch flow (the other half of the class is in part 010).
    /// </summary>
    public partial class CompanyListUIService
    {
        /// <summary>
        /// Shows the company list; a company chosen there (kept in CompanyToOpenCache) goes on to the
        /// log-on, closing the list without one ends the application.
        /// </summary>
        private void ShowCompanyList(ICompanyInfo company)
        {
            var viewModel = ViewModelSource.Create(() => new CompanyListViewModel(companyService, this, container.Resolve<IApplicationInfo>()));
            viewModel.ChangeLicenceVisible = changeLicencevisible;
            companyList = new CompanyList(viewModel);
            if (company != null)
            {
                viewModel.SelectedCompany = company;
            }

            var result = shellNavigator.ShowDialog(companyList, FResources.GetModuleNameWithCompanyName(FResources.ModuleName), WindowLayoutType.Normal);
            DevExpress.Mvvm.Messenger.Default.Unregister(viewModel);
            var chosen = CompanyToOpenCache.Get();
            if (result == true && chosen != null)
                ShowLogin(chosen);
            else
                CloseApplication();
        }

        /// <summary>
        /// Checks a log-on to the company (for the licence switch): the log-on remembered from the
        /// previous company of the batch is tried first without a window; otherwise the log-on window
        /// asks for it, and a passed one is remembered for the next company.
        /// </summary>
        private bool? ShowLoginTestDialog(ICompanyInfo company)
        {
            var applicationInfo = container.Resolve<IApplicationInfo>();
            var viewModel = ViewModelSource.Create(() => new LogInTestViewModel(this, applicationInfo, container.Resolve<IHelpOnline>(), company,
                SCTUtility.GetReadableVersion(applicationInfo.ProductVersion),
                string.IsNullOrEmpty(userNameForChangeLicence) ? null : userNameForChangeLicence, userPasswordForChangeLicence, integratedLoginForChangeLicence));
            if (viewModel.HasCorrectLogin)
                return true;

            var view = new LogInTest(viewModel);
            view.ControlParams.Owner = System.Windows.Window.GetWindow(companyList);
            var result = shellNavigator.ShowDialog(view, FResources.GetModuleNameWithCompanyName(FResources.ModuleName), WindowLayoutType.DialogNonModal);
            if (result == true || viewModel.DialogResult == true)
            {
                userNameForChangeLicence = viewModel.UserName;
                userPasswordForChangeLicence = viewModel.Password;
                integratedLoginForChangeLicence = viewModel.IntegratedLogin;
                return true;
            }

            return result ?? viewModel.DialogResult;
        }
    }
}
