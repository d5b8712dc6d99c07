/*
 * Checks the administration part's company list, disconnecting, log-on and dialog view models
 * against the shell's registrations. Most tests build their own container through
 * ShellContainer.RegisterTypes, while the launch flow test starts a full headless shell.
 * CompanyListWindows stands where windows would open and records what the view models ask it to
 * show, so assertions read its lists. Joined writes a company's connection parameters as joining
 * does, and per-test server names keep each test's companies apart in that shared store. Several
 * view models are made through DevExpress ViewModelSource, whose generated command properties
 * Command fetches by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using PrilaDex.Database.Interfaces;
using PrilaDex.Shell;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Users.Interfaces.Exceptions;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Unity;
using Prism.Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Part 009's jobs (the administration's company list, log-on and disconnecting) as the Shell joins them.</summary>
    public class AdministrationShellJobsTests
    {
        /// <summary>The company list's window service, a WPF host here: keeps the messages it is asked to show.</summary>
        private class CompanyListWindows : ICompanyListUIService
        {
            /// <summary>
            /// Error dialog texts, in the order they were asked for.
            /// </summary>
            public readonly List<string> Errors = new List<string>();
            public readonly List<string> Infos = new List<string>();
            /// <summary>
            /// Each results dialog as its message and company list joined by a newline; the dialog
            /// answers true.
            /// </summary>
            public readonly List<string> Results = new List<string>();
            /// <summary>
            /// The path each launch window was opened with; the window answers null.
            /// </summary>
            public readonly List<string> Launches = new List<string>();
            /// <summary>
            /// The companies last handed to the licence switch window.
            /// </summary>
            public IList<ICompanyInfo> LicenceSwitch;
            /// <summary>
            /// Answers the disconnect dialog. Tests swap in their own delegate to act inside the
            /// dialog; the default answers null.
            /// </summary>
            public Func<List<ICompanyInfo>, bool?> Disconnect = c => null;
            public void ShowErrorDialog(string errorMsg) => Errors.Add(errorMsg);
            public void ShowInfoDialog(string info) => Infos.Add(info);
            public void CanChangeLicenceGroup(bool visible) { }
            public bool? OpenLaunchWindow(bool changeUser, bool bKeepLoggedOn, string userName = null, string userPass = null, string path = null, bool integratedLogin = false) { Launches.Add(path); return null; }
            public bool? OpenLaunchWindow(bool changeUser) => null;
            public bool? ShowDisconnectCompanyDialog(List<ICompanyInfo> selectedCompanies) => Disconnect(selectedCompanies);
            public bool? ShowEditDialog(ICompanyInfo selectedCompany) => null;
            public bool? ShowNewCompanyWizard() => null;
            public bool? ShowDialogForResults(string dialogTitle, string icon, string message, string details = null, string companies = null) { Results.Add(message + "\n" + companies); return true; }
            public bool? ShowDictionaryDialog() => null;
            public bool? ShowDictionaryAddDialog() => null;
            public bool? ShowLicencesDialog() => null;
            public ILoginParams ShowAuthenticationDialog() => null;
            public void ShowChangeLicenceWindow(IList<ICompanyInfo> companies) => LicenceSwitch = companies;
        }

        /// <summary>
        /// A fresh container per call, so registrations are not shared, though the parameter store
        /// Joined writes to is.
        /// </summary>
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
            // Parameters are saved under the server and database, with the password passed through
            // EncryptSymmetric.
            CResult.Verify(FDALPluginForteAppsDRUT.SaveMainPluginParameters(new CConfiguredDatabaseInfo(server, database, null), parameters, FDALPluginForteAppsDRUT.EncryptSymmetric));
            // CompanyName copies the database name; the object is built here, not read back from
            // the store.
            return new CompanyInfo { ServerName = server, DatabaseName = database, CompanyName = database };
        }

        /// <summary>
        /// Reflection on the runtime type finds the command properties that ViewModelSource
        /// generates on its derived class.
        /// </summary>
        private static ICommand Command(object viewModel, string name) => (ICommand)viewModel.GetType().GetProperty(name).GetValue(viewModel);

        [Fact]
        public void CompanyList_ShowsJoinedCompaniesAndDisconnectingTakesOneOff()
        {
            var container = ShellServices();
            // A unique server name, so Listed sees only this test's companies.
            var server = "h33-" + Guid.NewGuid().ToString("N");
            var first = Joined(server, "FIRMA_A");
            Joined(server, "FIRMA_B");
            var companies = container.Resolve<ICompanyService>();
            // Names of this server's joined companies, sorted for a stable comparison.
            string[] Listed() => companies.GetCompanyInfoCollection().Where(c => c.ServerName == server).Select(c => c.DatabaseName).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "FIRMA_A", "FIRMA_B" }, Listed());

            // The disconnect dialog's view model, with the Shell's services, unlinks the chosen company.
            var viewModel = new DisconnectCompanyViewModel(new List<ICompanyInfo> { first }, container);
            // For this company built by hand, the dialog does not offer to drop the database.
            Assert.False(viewModel.CanDeleteCompany);
            DisconnectCompaniesResult sent = null;
            bool? succeeded = null;
            // The result is also broadcast on the default messenger, and this test registers to
            // receive it.
            DevExpress.Mvvm.Messenger.Default.Register<DisconnectCompaniesResult>(this, m => sent = m);
            viewModel.OnDisconnectSucceed += r => succeeded = r;
            viewModel.DisconnectCompanyCommand.Execute(null);

            Assert.True(succeeded);
            // The message carries the very object the dialog was given.
            Assert.Same(first, Assert.Single(sent.Disconnected));
            Assert.Empty(sent.NotDisconnected);
            Assert.Equal(new[] { "FIRMA_B" }, Listed());

            // A new CompanyInfo with the same server and database is enough to unlink it, so
            // matching is by those two names.
            new DisconnectCompanyViewModel(new List<ICompanyInfo> { new CompanyInfo { ServerName = server, DatabaseName = "FIRMA_B" } }, container).DisconnectCompany();
            Assert.Empty(Listed());
        }

        [Fact]
        public void CompanyList_OffersToDropOneCompanysDatabaseAndReadsItselfAgainWithTheOutcome()
        {
            var container = ShellServices();
            // A unique server name keeps this test's three companies apart.
            var server = "h53-" + Guid.NewGuid().ToString("N");
            foreach (var database in new[] { "FIRMA_A", "FIRMA_B", "FIRMA_C" })
                Joined(server, database);
            var windows = new CompanyListWindows();
            // Created through ViewModelSource so its generated members exist; its window service
            // is the recorder.
            var list = ViewModelSource.Create(() => new CompanyListViewModel(container.Resolve<ICompanyService>(), windows, container.Resolve<IApplicationInfo>()));
            ICompanyInfo Listed(string database) => list.CompanyList.FirstOrDefault(c => c.ServerName == server && c.DatabaseName == database);
            try
            {
                // Fills CompanyList from the joined companies in the store.
                list.LoadCompanies();
                // One company chosen is being removed: its dialog offers to drop its database too; with several, not.
                var offered = new List<bool>();
                // Records CanDeleteCompany for the companies the list hands the dialog, and
                // answers null as if nothing was chosen.
                windows.Disconnect = companies => { offered.Add(new DisconnectCompanyViewModel(companies, container).CanDeleteCompany); return null; };
                list.SelectedCompany = Listed("FIRMA_A");
                list.Disconnect();
                // A null answer leaves the chosen company's status Correct.
                Assert.Equal(CompanyStatus.Correct, list.SelectedCompany.Status);
                list.SelectedCompanies.Add(Listed("FIRMA_B"));
                list.SelectedCompanies.Add(Listed("FIRMA_C"));
                list.Disconnect();
                // One company offered the drop; the two in SelectedCompanies did not.
                Assert.Equal(new[] { true, false }, offered);

                // The dialog's outcome: the list reads itself again and shows it.
                windows.Disconnect = companies => { new DisconnectCompanyViewModel(companies, container).DisconnectCompany(); return true; };
                // The dialog now disconnects what it is given and answers true; the list then
                // reads the store again.
                list.Disconnect();
                Assert.Null(Listed("FIRMA_B"));
                // One results dialog, naming FIRMA_B and FIRMA_C after its heading.
                Assert.Equal("Odłączono firmy:\nFIRMA_B\nFIRMA_C", windows.Results.Single());

                // A company added by the wizard: the list reads itself again and chooses it.
                Joined(server, "FIRMA_D");
                // The message the wizard sends names the new company's server and database, and
                // the list reloads on it.
                DevExpress.Mvvm.Messenger.Default.Send(new RefreshCompanyList(new AddCompanyData { DServerDataModel = { ServerName = server, DatabaseName = "FIRMA_D" } }));
                // Assert.Same shows the selection is the object from the reloaded list.
                Assert.Same(Listed("FIRMA_D"), list.SelectedCompany);

                // The licence switch, where the program offers it, takes the chosen company.
                Assert.False(list.CanChangeLicence());
                // The switch is refused until the program makes it visible.
                list.ChangeLicenceVisible = true;
                list.ChangeLicence();
                Assert.Same(list.SelectedCompany, windows.LicenceSwitch.Single());
            }
            finally
            {
                // The default messenger is process-wide, so the list is unregistered and later
                // messages do not reach it.
                DevExpress.Mvvm.Messenger.Default.Unregister(list);
            }
        }

        [Fact]
        public void LaunchFlow_LogsOnUpToSqlServerAndOpensOnlyTheCompanyLoggedOnTo()
        {
            // A shell of its own, apart from the one other tests share.
            var shell = new HeadlessShell();
            shell.Run();
            var container = shell.Container.GetContainer();
            var windows = new CompanyListWindows();
            // The flow as the Shell resolves it, with the test's company list windows and no help or navigator (WPF: Mono has none).
            var state = container.Resolve<IAdministrationStateManager>();
            var companies = container.Resolve<JoinedCompaniesManager>();
            // Help and navigator are passed as null; the company list windows are the recorder.
            var flow = new LaunchFlow(state, windows, container.Resolve<IApplicationInfo>(), null, container.Resolve<LoginService>(), companies, null);
            bool? frameShown = null;
            flow.Open(() => frameShown = true, () => frameShown = false, new[] { "SERVER=localhost", "DATABASE=FIRMA_LAUNCH" });
            // The start arguments reach the launch window joined by a semicolon.
            Assert.Equal(new[] { "SERVER=localhost;DATABASE=FIRMA_LAUNCH" }, windows.Launches);
            // Hiding the main frame calls the hide callback given to Open.
            state.FireHideMainFrame(this, EventArgs.Empty);
            Assert.False(frameShown);

            // A log-on with a user name (as the list hands it on) runs the Shell's check: SQL Server's error shows in the
            // list's error window, and the log-on window is shown again (WPF: Mono stops there).
            var company = Joined("localhost", "FIRMA_LAUNCH");
            // The log-on stops with an exception whose message contains LogIn, after the list's
            // error window got one message.
            var stop = Record.Exception(() => state.FireLoginToCmnRequested(this, new LoginToCmnRequiredEventArgs(company) { UserName = "jan", UserPassword = "haslo" }));
            Assert.Contains("LogIn", stop?.Message);
            Assert.Single(windows.Errors);
            // The company is kept in CompanyToOpenCache for opening after the log-on.
            Assert.Same(company, CompanyToOpenCache.Get());

            // The company is not opened unless it is the one logged on to; nor may its database be dropped.
            Assert.False(state.FireLoginToApplicationRequested(this, new LoginRequiredEventArgs { Server = "localhost", Database = "FIRMA_INNA", UserName = "jan" }));
            // A request for a database other than the one logged on to is refused with this
            // message.
            Assert.Equal("Nie zalogowano do bazy firmy FIRMA_INNA.", windows.Errors.Last());
            // Nor is a company that is not joined to the program, though logged on to (no kept log-on: the user's own, up to SQL Server).
            Record.Exception(() => state.FireLoginToCmnRequested(this, new LoginToCmnRequiredEventArgs(new CompanyInfo { ServerName = "localhost", DatabaseName = "FIRMA_OBCA" }) { UserName = "jan", UserPassword = "haslo" }));
            // The attempt on the company that is not joined added one more error, the third.
            Assert.Equal(3, windows.Errors.Count);
            Assert.False(state.FireLoginToApplicationRequested(this, new LoginRequiredEventArgs { Server = "localhost", Database = "FIRMA_OBCA", UserName = "jan" }));
            Assert.Equal("Firma FIRMA_OBCA nie jest dołączona do programu.", windows.Errors.Last());
            // None of these requests made a company current.
            Assert.Null(companies.CurrentCompany);
            // (The documents window that other tests leave open asks for a log-on when nobody is logged on: not here.)
            var loginRequired = typeof(Symfonia.Common.Users.FLoginService).GetField("LoginRequired", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // The private static field's value is kept and set to null for the check, then
            // restored in finally so other tests get it back.
            var hosts = loginRequired.GetValue(null);
            loginRequired.SetValue(null, null);
            // With nobody logged on, dropping the database is not permitted.
            try { Assert.False(state.FireCheckPermissionsToDropDB(this, EventArgs.Empty)); }
            finally { loginRequired.SetValue(null, hosts); }
        }

        [Fact]
        public void LogIn_ChecksTheNameAndTellsLicenceMessagesFromErrors()
        {
            var windows = new CompanyListWindows();
            var company = new CompanyInfo { ServerName = "srv", DatabaseName = "FIRMA_LIC" };
            // No services, this company and version "1.0".
            var viewModel = ViewModelSource.Create(() => new LogInViewModel(windows, null, null, company, "1.0"));
            var asked = new List<LoginRequiredEventArgs>();
            Exception toThrow = new LoginException("Brak licencji.", MessageType.Licence);
            // Records each request, then throws toThrow when it is set and succeeds otherwise.
            viewModel.LoginRequested += (s, e) => { asked.Add(e); if (toThrow != null) throw toThrow; return true; };

            viewModel.UserName = "";
            viewModel.LogIn();
            Assert.Equal(new[] { PrilaDex.Administration.ApplicationLayer.Properties.Resources.UserNameEmpty }, windows.Errors);
            // An empty name is refused before any request is raised.
            Assert.Empty(asked);

            viewModel.UserName = "jan";
            viewModel.LogIn();
            // A LoginException of the licence type is shown as information, not as an error.
            Assert.Equal(new[] { "Brak licencji." }, windows.Infos);
            toThrow = new LoginException("Złe hasło.");
            viewModel.LogIn();
            Assert.Equal("Złe hasło.", windows.Errors.Last());
            // Any other LoginException is shown as an error, and DialogResult stays null, keeping
            // the dialog open.
            Assert.Null(viewModel.DialogResult);

            toThrow = null;
            viewModel.LogIn();
            Assert.True(viewModel.DialogResult);
            // The request carries the company's server and database and the typed name.
            Assert.Equal(("srv", "FIRMA_LIC", "jan"), (asked.Last().Server, asked.Last().Database, asked.Last().UserName));
            // The name and the company are written to Settings.Default, the user settings that
            // other code and tests also read.
            Assert.Equal("jan", Settings.Default.RememberedLogin);
            Assert.Contains("FIRMA_LIC", Settings.Default.DefaultCompanyInfo);

            // Integrated log-on takes the Windows name and no password; switched off, the typed name comes back.
            viewModel.IntegratedLogin = true;
            // Integrated log-on replaces the typed name with the Windows user's and clears the
            // password.
            Assert.NotEqual("jan", viewModel.UserName);
            Assert.Equal("", viewModel.Password);
            viewModel.IntegratedLogin = false;
            // Switching back restores the name typed before.
            Assert.Equal("jan", viewModel.UserName);

            Command(viewModel, "CancelCommand").Execute(null);
            Assert.False(viewModel.DialogResult);
            // Cancelling also clears the company kept for opening.
            Assert.Null(CompanyToOpenCache.Get());
        }

        [Fact]
        public void LogInTest_TriesTheRememberedLogOnOnTheServerAndFailsWithoutIt()
        {
            var windows = new CompanyListWindows();
            var company = new CompanyInfo { ServerName = "127.0.0.1,1", DatabaseName = "FIRMA_TEST" };
            // Built with a remembered name and password for a server at port 1, where nothing
            // listens.
            var viewModel = ViewModelSource.Create(() => new LogInTestViewModel(windows, null, null, company, "1.0", "jan", "haslo"));
            // No log-on has been tried yet, so none counts as correct.
            Assert.False(viewModel.HasCorrectLogin);

            viewModel.LogIn();
            // The remembered log-on fails at the server, so the dialog closes with false.
            Assert.False(viewModel.DialogResult);

            viewModel.UserName = null;
            viewModel.LogIn();
            // Only the empty-name error is recorded: the failed attempt with a name showed no
            // error.
            Assert.Equal(new[] { PrilaDex.Administration.ApplicationLayer.Properties.Resources.UserNameEmpty }, windows.Errors);
        }

        [Fact]
        public void EditDialog_TestsAndJoinsThroughDBAdministratorToTheServer()
        {
            var company = new CompanyInfo { ServerName = "127.0.0.1,1", DatabaseName = "FIRMA_EDIT", CompanyName = "Firma", DbUserName = "" };
            var viewModel = ViewModelSource.Create(() => new ConfigurationEditViewModel(ShellServices(), company));
            // Testing needs a database user name, and this one is empty.
            Assert.False(Command(viewModel, "TestCommand").CanExecute(null));

            viewModel.DbUserName = "uzytkownik";
            Command(viewModel, "TestCommand").Execute(null);
            // The test at port 1 fails with the connection message.
            Assert.Equal("Nie udało się połączyć z bazą danych.", viewModel.Message);

            viewModel.DbAdminName = "admin";
            Command(viewModel, "SaveCommand").Execute(null);
            // Saving through the administrator changes the message, and DialogResult stays null,
            // so the dialog does not close.
            Assert.NotEqual("Nie udało się połączyć z bazą danych.", viewModel.Message);
            Assert.NotNull(viewModel.Message);
            Assert.Null(viewModel.DialogResult);
            // The company keeps its empty user name: the edit is not written back to it.
            Assert.Equal("", company.DbUserName);
        }

        [Fact]
        public void IndexesConfirmation_YesRunsTheWorkAndClosesTheDialog()
        {
            var ran = 0;
            // Counts runs and returns a message, which the dialog does not treat as a failure.
            Func<string> rebuild = () => { ran++; return "Brak uprawnień."; };
            var viewModel = ViewModelSource.Create(() => new DatabaseIndexesManagementViewModel(null, "Przebudować indeksy?", "Proszę czekać", rebuild));
            // The event stays set once DialogResult changes, so the wait works whether the work
            // finishes on this thread or another.
            var closed = new System.Threading.ManualResetEventSlim();
            ((System.ComponentModel.INotifyPropertyChanged)viewModel).PropertyChanged += (s, e) => { if (e.PropertyName == "DialogResult") closed.Set(); };

            Command(viewModel, "OnYesCommand").Execute(null);
            Assert.True(closed.Wait(5000));
            Assert.True(viewModel.DialogResult);
            Assert.False(viewModel.WaitShow);
            // The waiting indicator is off again and the work ran exactly once.
            Assert.Equal(1, ran);
        }
    }
}
