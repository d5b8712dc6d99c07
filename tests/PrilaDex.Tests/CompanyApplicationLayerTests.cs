/*
 * Tests the company application layer in two ways. Services are resolved from one shared headless
 * shell container and pointed at a database address where no SQL Server answers, so each data path
 * must fail with a SqlException. Services and view models are also built by hand over small fakes
 * in this file, to test their own rules. OnThisMachine swaps the static connection string and puts
 * it back in a finally block, and FromTheCompanyDatabase looks for a SqlException anywhere in an
 * exception's inner chain. Tests that change the shell's opened company, log-on handler or cloud
 * user undo it before they end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm.POCO;
using PrilaDex.Company.ApplicationLayer.Services;
using PrilaDex.Company.ApplicationLayer.ViewModel;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Repositories;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Shell;
using PrilaDex.Administration.ApplicationLayer;
using Admin = PrilaDex.Administration.Interfaces;
using PrilaDex.Database.Interfaces;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Prism.Ioc;
using Prism.Unity;
using Symfonia.Authorization.Application.Interfaces;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects.Interfaces;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Part 014's jobs (company application layer) as the shell (start/Shell) joins them.</summary>
    public class CompanyApplicationLayerTests
    {
        /// <summary>
        /// Lazy runs the shell once, on first use, and every test in the class then shares the one
        /// container, so what a test leaves in its resolved instances can be seen by later tests.
        /// </summary>
        static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() =>
        {
            var shell = new HeadlessShell();
            shell.Run();
            return shell.Container.GetContainer();
        });

        /// <summary>SQL Server's own error, somewhere under the exception.</summary>
        static bool FromTheCompanyDatabase(Exception x)
        {
            // Walks down the InnerException chain and stops at the first SqlException. A null
            // exception returns false, so an action that did not throw fails the assertions that
            // use this.
            for (; x != null; x = x.InnerException)
                if (x is SqlException) return true;
            return false;
        }

        /// <summary>Runs the action on the company database of a log-on on this machine, where no SQL Server runs.</summary>
        static void OnThisMachine(Action action)
        {
            // The connection string is static, so the log-on's value is kept here and restored in
            // finally, even when an assertion inside the action fails.
            var loggedOn = DALFInitialization.ConnectionString;
            // The short connect timeout makes each refused connection fail within about three
            // seconds instead of waiting for the default.
            DALFInitialization.ConnectionString = "Data Source=localhost;Initial Catalog=PrilaDexFirma;User ID=sa;Password=;Connect Timeout=3";
            try { action(); }
            finally { DALFInitialization.ConnectionString = loggedOn; }
        }

        /// <summary>
        /// Each of the service's reads and its modify must reach SQL Server. The print header is
        /// included because resolving IPrintContextDataSource already reads the company data during
        /// construction.
        /// </summary>
        [Fact]
        public void TheCompanyDataAndThePrintHeaderAreReadFromTheCompanyDatabaseAndAChangeTellsNobodyWhenItFails()
        {
            var c = Shell.Value;
            var service = c.Resolve<ICompanyDataService>();
            Assert.IsType<CompanyDataService>(service);
            bool told = false;
            service.CompanyDataChanged += (s, e) => told = true;
            OnThisMachine(() =>
            {
                Assert.True(FromTheCompanyDatabase(Record.Exception(() => service.GetCompanyData())));
                Assert.True(FromTheCompanyDatabase(Record.Exception(() => service.GetCompanyData(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)))));
                Assert.True(FromTheCompanyDatabase(Record.Exception(() => service.ModifyCompanyData(new CompanyData { Id = 1, Name = "Firma" }))));
                // The print header reads the company's data as it is made.
                Assert.True(FromTheCompanyDatabase(Record.Exception(() => c.Resolve<IPrintContextDataSource>())));
            });
            // ModifyCompanyData failed before raising CompanyDataChanged, so the subscribed
            // handler never ran.
            Assert.False(told);
        }

        [Fact]
        public void NobodyLoggedOnMayNotModifyTheCompanyDataAndValidatingReadsTheCompanyDatabase()
        {
            var permissions = Shell.Value.Resolve<ICompanyPermissionService>();
            Assert.IsType<CompanyPermissionService>(permissions);
            // With no user logged on in the shell, the check returns false, and its message is the
            // default text of CompanyDataNoRightsException.
            Assert.False(permissions.CanModifyCompanyData(out string message));
            Assert.Equal(new Symfonia.Common.Subjects.Company.CompanyDataNoRightsException().Message, message);
            // Unlike the rights check, validating a company goes to the company database.
            OnThisMachine(() => Assert.True(FromTheCompanyDatabase(Record.Exception(() => permissions.IsCompanyValidated(new CompanyData { Id = 1 }, out _)))));
        }

        /// <summary>
        /// An account number the checker accepts. Replacing its first two characters makes it
        /// rejected in the next tests.
        /// </summary>
        const string Nrb = "61109010140000071219812874";

        /// <summary>The bank account form's view model, built as 015's BankAccountView builds it from the Shell.</summary>
        static BankAccountViewModel Edit(BankAccount account)
        {
            var c = Shell.Value;
            // DevExpress ViewModelSource.Create builds a generated descendant of the view model
            // from the constructor expression. The services come from the shell, so any data
            // access reaches its repositories.
            var vm = ViewModelSource.Create(() => new BankAccountViewModel(c.Resolve<ICompanyBankInfoService>(), c.Resolve<ICurrencyRepository>(), c.Resolve<PrilaDex.Company.Interfaces.IViewProvider>()));
            // The account is assigned after construction, so the view model's properties read and
            // write this same BankAccount object.
            vm.BankAccount = account;
            return vm;
        }

        /// <summary>
        /// Save, the currency list's Delete/AddOrUpdate and AddCurrency show WPF message boxes or views in the same
        /// methods, so under Mono they do not run; their stores are the Shell's.
        /// </summary>
        [Fact]
        public void TheBankAccountFormAndTheCurrencyListKeepTheirAccountsAndCurrenciesInTheCompanyDatabase()
        {
            var c = Shell.Value;
            var accounts = c.Resolve<ICompanyBankInfoService>();
            var currencies = c.Resolve<ICurrencyRepository>();
            Assert.IsType<CompanyBankInfoService>(accounts);
            Assert.IsType<CurrencyRepository>(currencies);
            var vm = Edit(new BankAccount { AccountName = "Główny", Currency = "PLN", IsActive = true });
            OnThisMachine(() =>
            {
                // Reading Currencies loads them through the currency repository, and the
                // duplicate-name check reads the stored accounts, so both fail here on the
                // database.
                Assert.True(FromTheCompanyDatabase(Record.Exception(() => vm.Currencies)));
                Assert.True(FromTheCompanyDatabase(Record.Exception(() => vm.IsntAccountNameDuplicated("Główny"))));
                Assert.True(FromTheCompanyDatabase(Record.Exception(() => accounts.AddCompanyBankAccount(vm.BankAccount))));
                // The currency list view model reads the currencies in its constructor, so merely
                // creating it reaches SQL Server.
                Assert.True(FromTheCompanyDatabase(Record.Exception(() => new CurrencyManagementViewModel(currencies))));
                Assert.True(FromTheCompanyDatabase(Record.Exception(() => currencies.AddCurrency(new Currency { Code = "USD", IsActive = true }))));
            });
        }

        [Fact]
        public void ATypedBankAccountNumberIsShownDecoratedAndKeptAsTyped()
        {
            var vm = Edit(new BankAccount { AccountName = "Główny", Currency = "PLN", IsActive = true });
            // The setter keeps the typed text in BankAccount.AccountNo, while the getter returns a
            // decorated form. Undecorating that form gives back exactly the typed number.
            vm.AccountNo = Nrb;
            Assert.Equal(Nrb, vm.BankAccount.AccountNo);
            Assert.Equal(Nrb, Symfonia.Common.Subjects.BankingInfos.FBankingInfos.UndecorateAccountNo(vm.AccountNo));
            Assert.NotEqual(Nrb, vm.AccountNo);
        }

        /// <summary>A name or number given twice is found among the company's stored accounts (above, to SQL Server).</summary>
        [Fact]
        public void ABankAccountIsRefusedForAWrongNumberWithTheCheckersTextAndForAVatAccountOutOfPlnOrDefault()
        {
            var wrong = "11" + Nrb.Substring(2);
            var vm = Edit(new BankAccount { Id = 4, AccountName = "Inny", AccountNo = wrong, Currency = "PLN" });
            IDataErrorInfo errors = (IDataErrorInfo)vm;

            // The checker's message is the NRB text followed by the number as it stands in the
            // form.
            Assert.Equal("Niepoprawny numer rachunku NRB: " + wrong, vm.GetAccountNoFormatError(vm.AccountNo));
            // A spaced IBAN is reported with its spaces removed.
            Assert.Equal("Niepoprawny numer rachunku IBAN: DE89370400440532013001", vm.GetAccountNoFormatError("DE89 3704 0044 0532 0130 01"));
            Assert.Null(vm.GetAccountNoFormatError(Nrb));

            // A VAT account outside PLN gives errors on both Currency and IsVatAccount. Going back
            // to PLN clears the IsVatAccount error.
            vm.IsVatAccount = true;
            vm.Currency = "EUR";
            Assert.False(string.IsNullOrEmpty(errors[nameof(vm.Currency)]));
            Assert.False(string.IsNullOrEmpty(errors[nameof(vm.IsVatAccount)]));
            vm.Currency = "PLN";
            Assert.True(string.IsNullOrEmpty(errors[nameof(vm.IsVatAccount)]));
            // A default account cannot also be made the VAT account.
            vm.BankAccount.IsDefault = true;
            Assert.False(vm.CanSetVATAccount(true));
        }

        [Fact]
        public void ASwiftCodeOfAnotherCountryThanTheIbanIsRefused()
        {
            // The IBAN starts with DE. In a BIC, the fifth and sixth letters are the country (ISO
            // 9362), so BPKOPLPW has PL and fails the country check, while COBADEFF has DE and
            // passes it. BPK is too short to be a BIC.
            var vm = Edit(new BankAccount { AccountNo = "DE89370400440532013000" });
            vm.Swift_Bic = "BPKOPLPW";
            Assert.True(vm.IsSwift_BicValid("BPKOPLPW"));
            Assert.False(vm.IsSwift_BicCountryCodeValid("BPKOPLPW"));
            Assert.True(vm.IsSwift_BicCountryCodeValid("COBADEFF"));
            Assert.False(vm.IsSwift_BicValid("BPK"));
        }

        /// <summary>The company's data periods, as the program's repository hands them.</summary>
        class Periods : ICompanyDataRepository
        {
            /// <summary>
            /// Stored is ordered by begin date; the latest period is the last item.
            /// </summary>
            public List<CompanyData> Stored = new List<CompanyData>();
            public event EventHandler<CompanyDataChangedEventArgs> CompanyDataChanged;
            public CompanyData GetCompanyData() => Stored.Last();
            /// <summary>
            /// Picks the last period begun on or before the date. Enumerable.Last throws
            /// InvalidOperationException when none has begun.
            /// </summary>
            public CompanyData GetCompanyData(DateTime date) => Stored.Last(d => d.BeginDate <= date);
            /// <summary>
            /// Returns every stored period whatever the range.
            /// </summary>
            public IList<CompanyData> GetCompanyData(DateTime dateFrom, DateTime dateTo) => Stored;
            public IList<CompanyData> GetFullCompanyData() => Stored;
            /// <summary>
            /// Stores nothing and only raises the event, so a change seen in Stored afterwards was
            /// made on the stored object itself.
            /// </summary>
            public void ModifyCompanyData(CompanyData companyData) => CompanyDataChanged?.Invoke(this, new CompanyDataChangedEventArgs());
        }

        [Fact]
        public void ANewRangeBeginsAfterTheLatestPeriodButNotInThePastAndTheServiceTellsOfChanges()
        {
            var periods = new Periods();
            periods.Stored.Add(new CompanyData { Name = "A", BeginDate = new DateTime(2020, 1, 1), Address = new CompanyAddress { PostCode = "00-001", City = "Warszawa", Street = "Prosta", HouseNo = "5" } });
            var service = new CompanyDataService(periods);
            object sender = null;
            service.CompanyDataChanged += (s, e) => sender = s;
            // The service raises its own CompanyDataChanged with itself as sender, not the
            // repository.
            service.ModifyCompanyData(periods.Stored[0]);
            Assert.Same(service, sender);

            var header = new PrilaDex.Company.ApplicationLayer.PrintContextDataSourceAdapter(service);
            // The address is built as post code, city, "ul." with street, then house number,
            // ending in a space.
            Assert.Equal("00-001 Warszawa ul. Prosta 5 ", header.CompanyAdress);
            // A null date gives an array of three nulls, while a 2021 date picks period A, begun
            // in 2020.
            Assert.Equal(new string[3], header.GetCompanyData(null));
            Assert.Equal("A", header.GetCompanyData(new DateTime(2021, 1, 1))[0]);

            var one = new CompanyAddRangeViewModel(service, null, null);
            // When the latest period began in the past, a new range begins today. The earliest
            // allowed date is one day after SCTDateTime.MinValue.
            Assert.Equal(DateTime.Today, one.BeginDate);
            Assert.Equal(Symfonia.Common.Defs.SCTDateTime.MinValue.AddDays(1), one.MinDate);

            var future = DateTime.Today.AddDays(30);
            periods.Stored.Add(new CompanyData { Name = "B", BeginDate = future });
            var two = new CompanyAddRangeViewModel(service, null, null);
            // With the latest period 30 days ahead, the new range begins the day after it, at 31
            // days from today.
            Assert.Equal(future.AddDays(1), two.BeginDate);
            // Ok writes the new begin date onto the latest stored period. Cancel afterwards clears
            // the view model's CompanyData.
            two.Ok();
            Assert.Equal(future.AddDays(1), periods.Stored[1].BeginDate);
            two.Cancel();
            Assert.Null(two.CompanyData);

            // Once the latest period is back in the past, the proposed begin is today again.
            periods.Stored[1].BeginDate = new DateTime(2021, 1, 1);
            Assert.Equal(DateTime.Today, new CompanyAddRangeViewModel(service, null, null).BeginDate);
        }

        class Wizard : IConnectToCloudWizard
        {
            public List<ICompanyInfo> Shown;
            /// <summary>
            /// Keeps the company list it receives, so the test can inspect what the adapter built.
            /// </summary>
            public bool ShowConnectionWizzard(List<ICompanyInfo> companies) { Shown = companies; return true; }
            public bool ShowAgentConnectionWizzard() => false;
        }

        class Database : IConfiguredDatabaseCompanyInfo
        {
            public string ServerName => "localhost";
            public string DatabaseName { get; set; }
            public string FirmName => "Baza";
            public Version SystemVersion => new Version(2024, 1, 3);
            public bool IsDefault => false;
            public string CompanyName => "Firma";
            public string CompanyFullName => "Firma Sp. z o.o.";
            public string CompanyNIP => "5260250995";
            public string ArchCompanyId => "K1";
            public DatabaseStatus DataBaseStatus { get; set; }
        }

        [Fact]
        public void TheCloudWizardGetsEachDatabaseAsACompanyWithItsStatus()
        {
            var wizard = new Wizard();
            // Each configured database becomes one company, in the same order. A 2024.1.3 version
            // is shown as "2024.1", and the archival status becomes CompanyStatus.Readonly.
            var cmn = new ConnectToCloudWizardCMN(wizard);
            Assert.True(cmn.ShowConnectionWizzard(new IConfiguredDatabaseInfo[]
            {
                new Database { DatabaseName = "A", DataBaseStatus = DatabaseStatus.Archival },
                new CConfiguredDatabaseInfo("localhost", "B", "Druga") { SystemVersion = new Version(2023, 2) },
            }));
            var archival = wizard.Shown[0];
            Assert.Equal(new object[] { "Firma", "Firma Sp. z o.o.", "A", "2024.1", CompanyStatus.Readonly },
                new object[] { archival.CompanyName, archival.CompanyFullName, archival.DatabaseName, archival.DatabaseVersion, archival.Status });
            // For CConfiguredDatabaseInfo, the third constructor argument becomes the company
            // name.
            Assert.Equal("Druga", wizard.Shown[1].CompanyName);
        }

        class Session : IAuthSessionManager
        {
            public string Name;
            /// <summary>
            /// The session counts as logged on only while Name is not null.
            /// </summary>
            public Task<bool> IsLoggedAsync() => Task.FromResult(Name != null);
            public Task<string> GetTokenAsync(bool forceReloadFromStore) => Task.FromResult("t");
            public Task<string> GetCurrentUserNameAsync() => Task.FromResult(Name);
            public Task LogoutAsync(bool clearStoredSession) => Task.CompletedTask;
        }

        class Verifier : IArchCompanyIdVerifierService
        {
            /// <summary>
            /// Only the key "K1" passes. In VerifyAsync the throw expression runs at call time, so
            /// a rejected key throws from the call itself rather than returning a faulted task.
            /// </summary>
            public bool Verify(string nip, string archCompanyId) => archCompanyId == "K1";
            public Task<bool> VerifyAsync(string nip, string archCompanyId) =>
                Verify(nip, archCompanyId) ? Task.FromResult(true) : throw new UnauthorizedAccessException(nip);
        }

        class StatusStrip : ICurrentUserSymfoniaIdUIController
        {
            public List<string> Shown = new List<string>();
            /// <summary>
            /// Keeps every name shown, including empty ones, so the test sees the whole order of
            /// updates.
            /// </summary>
            public void UpdateStatusStrip(string userName) => Shown.Add(userName);
            public Task ShowChangeUserWindowAsync() => Task.CompletedTask;
        }

        [Fact]
        public async Task TheCloudUserIsVerifiedByTheCompanyKeyAndShownAndAFailureClearsIt()
        {
            var periods = new Periods();
            periods.Stored.Add(new CompanyData { Nip = "5260250995", ArchCompanyId = "K2" });
            var session = new Session { Name = "jan@firma.pl" };
            var service = new CurrentUserSymfoniaIdService(new Verifier(), new CompanyDataService(periods), new Lazy<IAuthSessionManager>(() => session));
            var strip = new StatusStrip();
            var adapter = new CurrentUserSymfoniaIdControllerAdapter(new CurrentUserSymfoniaIdController(service, strip));
            var told = 0;
            adapter.UserChanged += (s, e) => told++;

            // Key K2 fails verification. The failure leaves the user name empty, and the strip
            // first shows an empty name.
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => service.ChangeUserAsync(true));
            Assert.Equal(string.Empty, adapter.UserName);
            periods.Stored[0].ArchCompanyId = "K1";
            await service.ChangeUserAsync(true);
            Assert.Equal("jan@firma.pl", adapter.UserName);
            // Once a user is set, the key is not verified again.
            periods.Stored[0].ArchCompanyId = "K2";
            session.Name = "ewa@firma.pl";
            await adapter.ChangeUser();
            Assert.Equal(new[] { "", "jan@firma.pl", "ewa@firma.pl" }, strip.Shown);
            // UserChanged fired for each of the three changes, including the failed first one.
            Assert.Equal(3, told);
        }

        /// <summary>Save and the verification show WPF message boxes in the same methods, so under Mono they do not run.</summary>
        [Fact]
        public void TheEArchiveKeyIsRequiredWhileConnectedAndCancelRestoresTheStoredOne()
        {
            var periods = new Periods();
            periods.Stored.Add(new CompanyData { Nip = "5260250995", ArchCompanyId = "K1" });
            var service = new CompanyDataService(periods);
            var user = new CurrentUserSymfoniaIdControllerAdapter(new CurrentUserSymfoniaIdController(
                new CurrentUserSymfoniaIdService(new Verifier(), service, new Lazy<IAuthSessionManager>(() => new Session())), new StatusStrip()));
            var vm = new CompanyConfigurationsControlViewModel(service, new Verifier(), user, null, null);
            IDataErrorInfo errors = vm;
            // Loading reads the key K1 from the repository. With a connection and no edits, saving
            // is disabled.
            vm.OnLoadedCommand.Execute(null);
            Assert.Equal("K1", vm.ArchCompanyId);
            Assert.True(vm.HasConnectionToEArchive);
            Assert.False(vm.SaveChangesCommand.CanExecute(null));

            // While connected, an empty key gives the required-key error, and the edit enables
            // saving.
            vm.ArchCompanyId = "";
            Assert.Equal("Klucz firmy w Administracji chmurowej nie może być pusty. Należy zweryfikować połączenie.", errors[nameof(vm.ArchCompanyId)]);
            Assert.True(vm.SaveChangesCommand.CanExecute(null));
            // Removing the connection drops the requirement, so the key's error becomes null.
            vm.RemoveConnectionToEArchiveCommand.Execute(null);
            Assert.Null(errors[nameof(vm.ArchCompanyId)]);

            // Cancel reloads the stored key and connection, and saving is disabled again.
            vm.Cancel();
            Assert.Equal("K1", vm.ArchCompanyId);
            Assert.True(vm.HasConnectionToEArchive);
            Assert.False(vm.SaveChangesCommand.CanExecute(null));
        }

        /// <summary>
        /// The company change (014's ChangeCompanyViewModel holds a WPF control, so under Mono it does not run) logs the
        /// user off, then on to the company it opened through the Shell's ILoginService2, and sets the program's state.
        /// The log-on to the opened company is the host's (the launch flow's log-on window, WPF): with none answering it
        /// is refused, and an accepted one counts only with the user logged on to the company's database.
        /// </summary>
        [Fact]
        public void TheCompanyChangeLogsTheUserOnToTheOpenedCompanyThroughTheHostsLogOn()
        {
            var c = Shell.Value;
            var login = c.Resolve<Admin.ILoginService2>();
            // Both interfaces resolve to one instance, so a log-on through either is seen by the
            // other.
            Assert.Same(c.Resolve<ILoginService>(), login);
            c.Resolve<Admin.IAppStateManager>().AppState = Admin.AppStates.UserLoggedOff;
            Assert.Equal(Admin.AppStates.UserLoggedOff, c.Resolve<Admin.IAppStateManager>().AppState);
            ((LoginService)login).LogOn(new User { Id = 2, Login = "jan" });
            login.ResetAuthenticatedUser();
            Assert.Null(login.CurrentUser);

            var companies = c.Resolve<IJoinedCompaniesManager>();
            companies.OpenCompany(new JoinedCompanyRecord { Location = "localhost", DatabaseName = "FIRMA_B" });
            var host = c.Resolve<Admin.IAdministrationStateManager>();
            Admin.LoginToCmnRequiredEventArgs asked = null;
            Admin.LoginToCmnRequiredEventHandler accept = (s, e) => { asked = e; return new LoginToCmnResult { Result = true, UserName = e.UserName, IntegratedLogin = e.IntegratedLogin }; };
            try
            {
                // With no handler on LoginToCmnRequested, authentication is refused with a message
                // naming the user and the opened database.
                Assert.Equal("Nie zalogowano użytkownika jan do firmy FIRMA_B.", Assert.Throws<UnauthorizedAccessException>(() => login.AuthenticateUser("jan", false, "t")).Message);
                host.LoginToCmnRequested += accept;
                // The accepting handler receives the opened company's server and database, the
                // user name and the integrated flag. Acceptance alone is still refused, because
                // the user is not logged on to the company's database.
                Assert.Throws<UnauthorizedAccessException>(() => login.AuthenticateUser("DOM\\jan", true, "t"));
                Assert.Equal(new object[] { "localhost", "FIRMA_B", "DOM\\jan", true },
                    new object[] { asked.CompanyInfo.ServerName, asked.CompanyInfo.DatabaseName, asked.UserName, asked.IntegratedLogin });
                Assert.Null(login.CurrentUser);
            }
            finally
            {
                // Unsubscribing and closing the company returns the shared container to its
                // earlier state for other tests.
                host.LoginToCmnRequested -= accept;
                companies.CloseCompany();
            }
        }

        /// <summary>The e-archive key screen from the Shell: it shows the Shell's one cloud user and reads the key from the company database.</summary>
        [Fact]
        public void TheEArchiveKeyScreenShowsTheShellsCloudUserAndReadsTheKeyFromTheCompanyDatabase()
        {
            var c = Shell.Value;
            var vm = c.Resolve<CompanyConfigurationsControlViewModel>();
            var user = c.Resolve<ICurrentUserSymfoniaIdControllerCMN>();
            Assert.IsType<CurrentUserSymfoniaIdControllerAdapter>(user);
            // The screen resolved from the container shows the user set through the controller
            // interface, so both share one cloud user. Setting null clears it for the other tests.
            user.SetUser("jan@firma.pl");
            Assert.Equal("jan@firma.pl", vm.CurrentUserSymfoniaId);
            user.SetUser(null);
            // Loading reads the key through the company repository, so it fails on the database
            // here.
            OnThisMachine(() => Assert.True(FromTheCompanyDatabase(Record.Exception(() => vm.OnLoadedCommand.Execute(null)))));
        }
    }
}
