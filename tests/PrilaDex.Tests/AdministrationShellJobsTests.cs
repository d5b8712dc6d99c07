using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.Cache;
using PrilaDex.Administration.ApplicationLayer.Properties;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Messages;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Shell;
using PrilaDex.Users.Interfaces.Exceptions;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Part 009's jobs (the administration's company list, log-on and disconnecting) as the Shell joins them.</summary>
    public class AdministrationShellJobsTests
    {
        /// <summary>The company list's window service, a WPF host here: keeps the messages it is asked to show.</summary>
        private class CompanyListWindows : ICompanyListUIService
        {
            public readonly List<string> Errors = new List<string>();
            public readonly List<string> Infos = new List<string>();
            public void ShowErrorDialog(string errorMsg) => Errors.Add(errorMsg);
            public void ShowInfoDialog(string info) => Infos.Add(info);
            public void CanChangeLicenceGroup(bool visible) { }
            public bool? OpenLaunchWindow(bool changeUser, bool bKeepLoggedOn, string userName = null, string userPass = null, string path = null, bool integratedLogin = false) => null;
            public bool? OpenLaunchWindow(bool changeUser) => null;
            public bool? ShowDisconnectCompanyDialog(List<ICompanyInfo> selectedCompanies) => null;
            public bool? ShowEditDialog(ICompanyInfo selectedCompany) => null;
            public bool? ShowNewCompanyWizard() => null;
            public bool? ShowDialogForResults(string dialogTitle, string icon, string message, string details = null, string companies = null) => null;
            public bool? ShowDictionaryDialog() => null;
            public bool? ShowDictionaryAddDialog() => null;
            public bool? ShowLicencesDialog() => null;
            public ILoginParams ShowAuthenticationDialog() => null;
            public void ShowChangeLicenceWindow(IList<ICompanyInfo> companies) { }
        }

        private static IUnityContainer ShellServices()
        {
            var container = new UnityContainer();
            ShellContainer.RegisterTypes(container);
            return container;
        }

        /// <summary>A company database joined to the program, as joining keeps its parameters.</summary>
        private static CompanyInfo Joined(string server, string database)
        {
            var parameters = new DALPluginParameterHolderList();
            parameters.HoldOnStringValue("SQLServer", server);
            parameters.HoldOnStringValue("Database", database);
            parameters.HoldOnStringValue("UserName", "admin");
            parameters.HoldOnStringValue("Password", "tajne");
            CResult.Verify(FDALPluginForteAppsDRUT.SaveMainPluginParameters(new CConfiguredDatabaseInfo(server, database, null), parameters, FDALPluginForteAppsDRUT.EncryptSymmetric));
            return new CompanyInfo { ServerName = server, DatabaseName = database, CompanyName = database };
        }

        /// <summary>The Shell's log-on check (LaunchFlow.CheckLogOn), which the launch flow hands to the log-on view model.</summary>
        private static LoginRequiredEventHandler ShellLogOnCheck() =>
            (LoginRequiredEventHandler)Delegate.CreateDelegate(typeof(LoginRequiredEventHandler),
                FormatterServices.GetUninitializedObject(typeof(LaunchFlow)), "CheckLogOn");

        private static ICommand Command(object viewModel, string name) => (ICommand)viewModel.GetType().GetProperty(name).GetValue(viewModel);

        [Fact]
        public void CompanyList_ShowsJoinedCompaniesAndDisconnectingTakesOneOff()
        {
            var container = ShellServices();
            var server = "h33-" + Guid.NewGuid().ToString("N");
            var first = Joined(server, "FIRMA_A");
            Joined(server, "FIRMA_B");
            var companies = container.Resolve<ICompanyService>();
            string[] Listed() => companies.GetCompanyInfoCollection().Where(c => c.ServerName == server).Select(c => c.DatabaseName).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "FIRMA_A", "FIRMA_B" }, Listed());

            // The disconnect dialog's view model, with the Shell's services, unlinks the chosen company.
            var viewModel = new DisconnectCompanyViewModel(new List<ICompanyInfo> { first }, container);
            Assert.False(viewModel.CanDeleteCompany);
            DisconnectCompaniesResult sent = null;
            bool? succeeded = null;
            DevExpress.Mvvm.Messenger.Default.Register<DisconnectCompaniesResult>(this, m => sent = m);
            viewModel.OnDisconnectSucceed += r => succeeded = r;
            viewModel.DisconnectCompanyCommand.Execute(null);

            Assert.True(succeeded);
            Assert.Same(first, Assert.Single(sent.Disconnected));
            Assert.Empty(sent.NotDisconnected);
            Assert.Equal(new[] { "FIRMA_B" }, Listed());

            new DisconnectCompanyViewModel(new List<ICompanyInfo> { new CompanyInfo { ServerName = server, DatabaseName = "FIRMA_B" } }, container).DisconnectCompany();
            Assert.Empty(Listed());
        }

        [Fact]
        public void LogIn_RunsTheShellsCheckAndShowsSqlServersErrorInTheWindow()
        {
            var windows = new CompanyListWindows();
            var company = new CompanyInfo { ServerName = "127.0.0.1,1", DatabaseName = "FIRMA_LOG", CompanyName = "Firma" };
            var viewModel = ViewModelSource.Create(() => new LogInViewModel(windows, ShellServices().Resolve<IApplicationInfo>(), null, company, "1.0"));
            viewModel.LoginRequested += ShellLogOnCheck();
            Assert.Same(company, CompanyToOpenCache.Get());

            viewModel.UserName = "jan";
            viewModel.Password = "haslo";
            Command(viewModel, "LogInCommand").Execute(null);

            Assert.Single(windows.Errors);
            Assert.Null(viewModel.DialogResult);
            Assert.True(Command(viewModel, "LogInCommand").CanExecute(null));
        }

        [Fact]
        public void LogIn_ChecksTheNameAndTellsLicenceMessagesFromErrors()
        {
            var windows = new CompanyListWindows();
            var company = new CompanyInfo { ServerName = "srv", DatabaseName = "FIRMA_LIC" };
            var viewModel = ViewModelSource.Create(() => new LogInViewModel(windows, null, null, company, "1.0"));
            var asked = new List<LoginRequiredEventArgs>();
            Exception toThrow = new LoginException("Brak licencji.", MessageType.Licence);
            viewModel.LoginRequested += (s, e) => { asked.Add(e); if (toThrow != null) throw toThrow; return true; };

            viewModel.UserName = "";
            viewModel.LogIn();
            Assert.Equal(new[] { PrilaDex.Administration.ApplicationLayer.Properties.Resources.UserNameEmpty }, windows.Errors);
            Assert.Empty(asked);

            viewModel.UserName = "jan";
            viewModel.LogIn();
            Assert.Equal(new[] { "Brak licencji." }, windows.Infos);
            toThrow = new LoginException("Złe hasło.");
            viewModel.LogIn();
            Assert.Equal("Złe hasło.", windows.Errors.Last());
            Assert.Null(viewModel.DialogResult);

            toThrow = null;
            viewModel.LogIn();
            Assert.True(viewModel.DialogResult);
            Assert.Equal(("srv", "FIRMA_LIC", "jan"), (asked.Last().Server, asked.Last().Database, asked.Last().UserName));
            Assert.Equal("jan", Settings.Default.RememberedLogin);
            Assert.Contains("FIRMA_LIC", Settings.Default.DefaultCompanyInfo);

            // Integrated log-on takes the Windows name and no password; switched off, the typed name comes back.
            viewModel.IntegratedLogin = true;
            Assert.NotEqual("jan", viewModel.UserName);
            Assert.Equal("", viewModel.Password);
            viewModel.IntegratedLogin = false;
            Assert.Equal("jan", viewModel.UserName);

            Command(viewModel, "CancelCommand").Execute(null);
            Assert.False(viewModel.DialogResult);
            Assert.Null(CompanyToOpenCache.Get());
        }

        [Fact]
        public void LogInTest_TriesTheRememberedLogOnOnTheServerAndFailsWithoutIt()
        {
            var windows = new CompanyListWindows();
            var company = new CompanyInfo { ServerName = "127.0.0.1,1", DatabaseName = "FIRMA_TEST" };
            var viewModel = ViewModelSource.Create(() => new LogInTestViewModel(windows, null, null, company, "1.0", "jan", "haslo"));
            Assert.False(viewModel.HasCorrectLogin);

            viewModel.LogIn();
            Assert.False(viewModel.DialogResult);

            viewModel.UserName = null;
            viewModel.LogIn();
            Assert.Equal(new[] { PrilaDex.Administration.ApplicationLayer.Properties.Resources.UserNameEmpty }, windows.Errors);
        }

        [Fact]
        public void EditDialog_TestsAndJoinsThroughDBAdministratorToTheServer()
        {
            var company = new CompanyInfo { ServerName = "127.0.0.1,1", DatabaseName = "FIRMA_EDIT", CompanyName = "Firma", DbUserName = "" };
            var viewModel = ViewModelSource.Create(() => new ConfigurationEditViewModel(ShellServices(), company));
            Assert.False(Command(viewModel, "TestCommand").CanExecute(null));

            viewModel.DbUserName = "uzytkownik";
            Command(viewModel, "TestCommand").Execute(null);
            Assert.Equal("Nie udało się połączyć z bazą danych.", viewModel.Message);

            viewModel.DbAdminName = "admin";
            Command(viewModel, "SaveCommand").Execute(null);
            Assert.NotEqual("Nie udało się połączyć z bazą danych.", viewModel.Message);
            Assert.NotNull(viewModel.Message);
            Assert.Null(viewModel.DialogResult);
            Assert.Equal("", company.DbUserName);
        }

        [Fact]
        public void IndexesConfirmation_YesRunsTheWorkAndClosesTheDialog()
        {
            var ran = 0;
            Func<string> rebuild = () => { ran++; return "Brak uprawnień."; };
            var viewModel = ViewModelSource.Create(() => new DatabaseIndexesManagementViewModel(null, "Przebudować indeksy?", "Proszę czekać", rebuild));
            var closed = new System.Threading.ManualResetEventSlim();
            ((System.ComponentModel.INotifyPropertyChanged)viewModel).PropertyChanged += (s, e) => { if (e.PropertyName == "DialogResult") closed.Set(); };

            Command(viewModel, "OnYesCommand").Execute(null);
            Assert.True(closed.Wait(5000));
            Assert.True(viewModel.DialogResult);
            Assert.False(viewModel.WaitShow);
            Assert.Equal(1, ran);
        }
    }
}
