/*
 * Checks the accountancy module's services as a headless shell registers them, resolving each from
 * one container that the first test to need it starts and that later tests reuse. Tests that reach
 * SQL Server point ConnectionStringSupplier at a local server that does not answer, and expect the
 * failure FromTheProgramsDatabase recognizes. They put the log-on's string back in finally. The
 * other tests drive view models, the XML service, the permission service over an in-memory fake, a
 * shell link that WriteLink builds byte by byte for LnkReader, and the reminders binding list.
 * MemoryCache.Default, the app configuration and the joined-company parameters are process-wide,
 * so several tests restore or isolate what they change.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Caching;
using System.Text;
using System.Windows;
using Accountancies.ApplicationServices;
using Accountancies.ApplicationServices.ApplicationModulesInfo;
using Accountancies.ApplicationServices.Services;
using Accountancies.ApplicationServices.ViewModels;
using Accountancies.BusinessServices.DTO;
using Accountancies.BusinessServices.Entities;
using Accountancies.BusinessServices.Enums;
using Accountancies.Companies.Interfaces.Services;
using Accountancies.DAL;
using Accountancies.Interfaces.ApplicationModules;
using Accountancies.Interfaces.Services;
using Accountancies.Interfaces.Sources;
using AccountanciesWebServiceERP;
using Companies.ApplicationServices.Services;
using Microsoft.Practices.Prism.Logging;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Database.Interfaces;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Shell;
using Prism.Ioc;
using Prism.Unity;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Unity;
using UsersAcc.Interfaces.Repositories;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Part 002's jobs as the shell (start/Shell) joins them: resolved from the shell's registrations.</summary>
    public class AccountanciesShellJobsTests
    {
        /// <summary>
        /// The shell runs once, on the first read of Value. Lazy's default mode keeps that start to
        /// a single run even when tests read Value from parallel threads. Whatever one test leaves
        /// in the container's registrations is seen by the tests after it.
        /// </summary>
        static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() =>
        {
            var shell = new HeadlessShell();
            shell.Run();
            // GetContainer gives the Unity container behind Prism's abstraction, so tests can use
            // Unity's Resolve, which also builds concrete view model types that were never
            // registered.
            return shell.Container.GetContainer();
        });

        /// <summary>
        /// SQL Server's own error; under Mono EF stops before it, as it lists the types of the
        /// program's assembly (its WPF types do not load) for the context's configuration.
        /// </summary>
        static bool FromTheProgramsDatabase(Exception x) => x.GetBaseException() is SqlException
            || x is TypeInitializationException t && t.TypeName == typeof(AccountanciesDbContext).FullName;

        [Fact]
        public void TheAdministrationHelpersAreLookedUpInTheProgramsDatabaseAndAFailingLineGivesNoCompanies()
        {
            var c = Shell.Value;
            // The repository is built by hand from the shell's own implementations, so these
            // checks show it gets the same services the shell would give it.
            Assert.IsType<AccServiceERP>(c.Resolve<ITaskServiceERP>());
            Assert.IsType<ApplicationModuleService>(c.Resolve<IApplicationModuleService>());
            // Its ISymmetricCryptographyService (never called) has no implementation in the program.
            var repository = new AdministrationModuleServicesRepository(c.Resolve<ITaskServiceERP>(),
                c.Resolve<IApplicationModuleService>(), c.Resolve<ILoggerFacade>(), null);
            // The company database of the log-on (LaunchFlow sets it), on this machine, where no SQL Server runs.
            var loggedOn = ConnectionStringSupplier.ConnectionString;
            // A three-second Connect Timeout bounds how long each attempt waits for the server
            // that is not there; the previous string is held in loggedOn for the finally block.
            ConnectionStringSupplier.ConnectionString = "Data Source=localhost;Initial Catalog=PrilaDexAcc;User ID=sa;Password=;Connect Timeout=3";
            try
            {
                // No line's helper starts: each contributes nothing. (Initialized first: the lazy start of the
                // lines' parallel look-ups fills one list from several threads.)
                // Each line's helper is looked for among the modules stored in the program's database first.
                Assert.All(Assert.Throws<AggregateException>(() => repository.Initialize(false, true)).InnerExceptions,
                    e => Assert.True(FromTheProgramsDatabase(e), e.ToString()));
                // Even after the failed Initialize, GetJoinedCompanies returns normally, with an
                // empty list, because no line's helper was started.
                repository.GetJoinedCompanies(true, false, out var companies, false);
                Assert.Empty(companies);

                // A task looks for the line's helper among the modules stored in the program's database first.
                var kip = repository.GetService(ModuleProductLineEnum.Kip);
                // GetService returned the Kip service without a database error, so that service is
                // handed out before anything is read.
                Assert.Equal(ModuleProductLineEnum.Kip, Assert.IsType<AdministrationModuleService>(kip).ProductLine);
                // The database error appears only when the task runs, so the helper's lookup
                // happens inside ConvertCompany, not in GetService.
                var e = Record.Exception(() => kip.ConvertCompany(new AdministrationParameters(null)));
                Assert.True(FromTheProgramsDatabase(e), e.ToString());

                // A line with no administration service.
                e = Assert.Throws<Exception>(() => repository.GetService(ModuleProductLineEnum.Podatki));
                // Only the start of the message is compared, so whatever follows it does not
                // affect the test.
                Assert.StartsWith("Serwis administracyjny nie obsługuje ", e.Message);
            }
            finally
            {
                // The connection string is restored before Dispose, so later tests get the
                // log-on's string back even if Dispose throws.
                ConnectionStringSupplier.ConnectionString = loggedOn;
                repository.Dispose();
            }
        }

        [Fact]
        public void TheCompanyAndLicenceStepKeepsOnlyValidCompanyDataForTheNextStep()
        {
            var vm = Shell.Value.Resolve<CompanyAndLicenceDataViewModel>();
            var saves = 0;
            // Counts successful saves. The final count of 2 shows that the refused third save
            // raises nothing.
            vm.OnSaveSucceed += () => saves++;

            vm.CompanyName = "Biuro Rachunkowe";
            vm.ShortCompanyName = "BR";
            vm.NIP = "526-000-12-46";
            Assert.True(vm.TemporarySave());
            // TemporarySave keeps a CompanyData in MemoryCache.Default, the process-wide cache,
            // under the key the next step reads.
            var kept = Assert.IsType<CompanyData>(MemoryCache.Default["TemporaryCompanyData"]);
            Assert.Equal(("Biuro Rachunkowe", "BR", "526-000-12-46"), (kept.Name, kept.ShortName, kept.Nip));

            vm.CompanyName = "Firma Testowa";
            vm.ShortCompanyName = "FT";
            vm.NIP = "";
            // An empty NIP is accepted: the save succeeds and replaces the cached entry with the
            // new name.
            Assert.True(vm.TemporarySave());
            Assert.Equal("Firma Testowa", ((CompanyData)MemoryCache.Default["TemporaryCompanyData"]).Name);

            // A name of fewer than three letters or digits, a wrong NIP check digit, a missing short name.
            vm.CompanyName = "A-";
            // Differs from the accepted NIP only in the last digit. Under the NIP weights
            // 6,5,7,2,3,4,5,6,7, the first nine digits give 30+10+42+0+0+0+5+12+28 = 127, and 127
            // mod 11 = 6, so 6 is the right check digit and 7 is wrong.
            vm.NIP = "5260001247";
            vm.ShortCompanyName = " ";
            Assert.False(vm.TemporarySave());
            // Error holds one message per failed field, joined by Environment.NewLine. Both sides
            // are sorted, so the order in which the view model checks the fields does not matter.
            Assert.Equal(new[] { "Nazwa firmy musi zawierać co najmniej 3 znaki alfanumeryczne.", "Nieprawidłowy NIP.", "Skrót firmy nie może być pusty." }.OrderBy(m => m),
                vm.Error.Split(new[] { Environment.NewLine }, StringSplitOptions.None).OrderBy(m => m));
            // A refused save leaves the entry from the last good save in the cache.
            Assert.Equal("Firma Testowa", ((CompanyData)MemoryCache.Default["TemporaryCompanyData"]).Name);
            Assert.Equal(2, saves);
        }

        [Fact]
        public void TheXmlServiceReadsBackWhatItWroteInTheSameEncodingOnly()
        {
            var xml = Shell.Value.Resolve<IXmlService>();
            // Both names hold non-ASCII Polish letters, which must survive the round trip. The
            // second module's Path is empty, unlike the first's full path.
            var modules = new[]
            {
                new ApplicationModuleDto { ShortName = "FKF", FullName = "Finanse i Księgowość", ExeFileName = "amfk.exe", ProductLine = "SymfoniaErp", Path = @"C:\Symfonia\amfk.exe" },
                new ApplicationModuleDto { ShortName = "KIP", FullName = "Kadry i Płace", ExeFileName = "kip.exe", ProductLine = "KIP", Path = "" },
            };

            var bytes = xml.ToXml(modules, Encoding.UTF8);
            var read = xml.FromXml<ApplicationModuleDto>(bytes, Encoding.UTF8);

            // Tuples are compared in sequence, so reading back also keeps the written order of the
            // modules.
            Assert.Equal(modules.Select(m => (m.ShortName, m.FullName, m.Path)), read.Select(m => (m.ShortName, m.FullName, m.Path)));
            // The same UTF-8 bytes read as UTF-16 fail with InvalidOperationException, so writer
            // and reader must agree on the encoding.
            Assert.Throws<InvalidOperationException>(() => xml.FromXml<ApplicationModuleDto>(bytes, Encoding.Unicode));
        }

        [Fact]
        public void TheModulesVersionCheckRefusesAMissingFileAndAReleaseOlderThanItsLine()
        {
            var process = Shell.Value.Resolve<IProcessService>();
            // Path points at the test assembly's own file: an existing file whose version the
            // message reports as 1.0.
            var module = new ApplicationModuleDto { ShortName = "FKF", ProductLine = "Symfonia Erp", Path = typeof(AccountanciesShellJobsTests).Assembly.Location };
            var vm = new ModulesValidationViewModel(module, process);

            // The line "Symfonia Erp" requires at least release 18.1, so version 1.0 is refused
            // with the message below.
            Assert.False(vm.IsModulesValid(out var message));
            Assert.Equal("Wersja 1.0 programu FKF nie jest obsługiwana; wymagana jest wersja co najmniej 18.1.", message);
            // The Symfonia line takes any release.
            module.ProductLine = "Symfonia";
            Assert.True(vm.IsModulesValid(out message));
            // The GUID in the name gives a path no file has, so the check fails with the
            // missing-file message.
            vm.Path = Path.Combine(Path.GetTempPath(), "brak-" + Guid.NewGuid().ToString("N") + ".exe");
            Assert.False(vm.IsModulesValid(out message));
            Assert.Equal("Nie wskazano istniejącego pliku programu FKF.", message);
        }

        [Fact]
        public void TheEAudytorLogOnIsKeptOnThisComputerWithItsPasswordEncrypted()
        {
            var c = Shell.Value;
            var configuration = c.Resolve<ICompaniesConfiguration>();
            // The stored credential is kept and put back in finally, because the configuration is
            // the program's stored settings, shared beyond this test.
            var kept = configuration.AudytorOrganizationSuperUserCredential;
            try
            {
                configuration.AudytorOrganizationSuperUserCredential = null;
                Assert.False(c.Resolve<AudytorConfigurationViewModel>().IsAudytorConfigurationExist());

                configuration.AudytorOrganizationSuperUserCredential = new NetworkCredential("biuro@example.pl", "Tajne-123");
                // The configuration is reloaded from its store before the view model is resolved,
                // so the view model reads what was just written.
                CResult.Verify(FConfig.Reload(ConfigEntryScope.App));
                var vm = c.Resolve<AudytorConfigurationViewModel>();
                // The view model shows the stored e-mail and the password in readable form.
                Assert.Equal(("biuro@example.pl", "Tajne-123"), (vm.Email, vm.Password));
                Assert.True(vm.IsAudytorConfigurationExist());
                var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PrilaDex", "Config", "App.xml");
                // The App.xml under the user's application data holds no plain copy of the
                // password.
                Assert.DoesNotContain("Tajne-123", File.ReadAllText(file));

                // A log-on without its password is no configuration.
                configuration.AudytorOrganizationSuperUserCredential = new NetworkCredential("biuro@example.pl", "");
                // The same view model now answers false, once the stored password is empty.
                Assert.False(vm.IsAudytorConfigurationExist());
            }
            finally
            {
                configuration.AudytorOrganizationSuperUserCredential = kept;
            }
        }

        [Fact]
        public void TheCompanyModuleListsAndThePermissionCheckReadTheProgramsDatabase()
        {
            var c = Shell.Value;
            var loggedOn = ConnectionStringSupplier.ConnectionString;
            // The same unreachable server as above, restored in finally.
            ConnectionStringSupplier.ConnectionString = "Data Source=localhost;Initial Catalog=PrilaDexAcc;User ID=sa;Password=;Connect Timeout=3";
            try
            {
                var modules = c.Resolve<CompanyModuleCardIndexViewModel>();
                var settings = c.Resolve<SettingsCardIndexViewModel>();
                Assert.IsType<CompanyModuleListQueryableSource>(settings.Source);
                Assert.Empty(modules.Commands);
                foreach (var list in new[] { modules.Source, settings.Source })
                {
                    // Query is a property, and reading it is what reaches the database, so the
                    // read itself is recorded.
                    var e = Record.Exception(() => list.Query);
                    Assert.True(FromTheProgramsDatabase(e), e?.ToString());
                }

                var permissions = c.Resolve<IPermissionService>();
                // The shell's IPermissionService also reads the program's database for this check,
                // so it fails the same way.
                var error = Record.Exception(() => permissions.HasPermission(1, "ZMIANA_DANYCH", ModuleProductLineEnum.Evnedor));
                Assert.True(FromTheProgramsDatabase(error), error?.ToString());
            }
            finally
            {
                ConnectionStringSupplier.ConnectionString = loggedOn;
            }
        }

        [Fact]
        public void TheDetachListAsksEachCompanysDatabaseForItsModulesAndDetachingUnlinksTheCompany()
        {
            var c = Shell.Value;
            var manager = c.Resolve<IJoinedCompaniesManager>();
            // A fresh database name, so the joined-company list holds exactly one entry for this
            // test whatever earlier runs left.
            var database = "ACC_" + Guid.NewGuid().ToString("N");
            // Joined as joining keeps it, on this machine, where no SQL Server answers.
            var parameters = new DALPluginParameterHolderList();
            // SQL Server's host,port form: port 1 on the local machine, where no server listens.
            parameters.HoldOnStringValue("SQLServer", "127.0.0.1,1");
            parameters.HoldOnStringValue("Database", database);
            parameters.HoldOnStringValue("UserName", "acc");
            parameters.HoldOnStringValue("Password", "tajne");
            // Stores the connection parameters as joining does, with the password passed through
            // EncryptSymmetric.
            CResult.Verify(FDALPluginForteAppsDRUT.SaveMainPluginParameters(new CConfiguredDatabaseInfo("127.0.0.1,1", database, null), parameters, FDALPluginForteAppsDRUT.EncryptSymmetric));

            // Single also fails the test if the database were listed twice.
            var company = manager.GetJoinedCompanies().Single(x => x.DatabaseName == database);
            // SelectedModules is read from the company's own database when asked, so the property
            // throws SqlException.
            Assert.IsType<SqlException>(Record.Exception(() => company.SelectedModules));
            // ToList forces the detach list to enumerate. It asks each joined company's database,
            // and fails on this one.
            Assert.IsType<SqlException>(Record.Exception(() => c.Resolve<DetachDatabaseViewModel>().Companies.ToList()));

            // Opened first, so the test can see detaching clear both the current company and the
            // current database.
            manager.OpenCompany(company);
            manager.DetachCompany("127.0.0.1,1", database);
            Assert.Null(manager.CurrentCompany);
            Assert.Null(c.Resolve<IDatabaseManager>().CurrentDatabase);
            Assert.DoesNotContain(manager.GetJoinedCompanies(), x => x.DatabaseName == database);
        }

        /// <summary>
        /// One in-memory object serves as all three repositories PermissionService takes.
        /// </summary>
        class Roles : IUserRolesViewRepository, IOperationsRoleViewRepository, IOperationAccRepository
        {
            public List<UserRoleView> UserRoles = new List<UserRoleView>();
            public List<OperationRoleView> RoleOperations = new List<OperationRoleView>();

            public IEnumerable<UserRoleView> GetRolesPerUser(int userId) => UserRoles.Where(r => r.UserId == userId);

            /// <summary>
            /// Operations are listed only for the Evnedor line; any other line gets none for every
            /// role.
            /// </summary>
            public IEnumerable<OperationRoleView> GetAllOperationsAccPerRole(int roleId, ModuleProductLineEnum productLine) =>
                RoleOperations.Where(o => o.RoleId == roleId && productLine == ModuleProductLineEnum.Evnedor);

            /// <summary>
            /// Only ZMIANA_DANYCH is known, as operation 7; any other symbol gives null.
            /// </summary>
            public OperationAcc GetOperationBySymbol(string symbol, ModuleProductLineEnum productLine) =>
                symbol == "ZMIANA_DANYCH" ? new OperationAcc { Id = 7, Symbol = symbol, ProductLine = productLine } : null;
        }

        [Fact]
        public void APermissionComesFromAnAccessibleRoleThatGrantsTheOperationInTheLine()
        {
            var roles = new Roles();
            // User 1 holds role 10 without access and role 20 with it. User 2 holds roles 20 and
            // 30, both accessible.
            roles.UserRoles.AddRange(new[]
            {
                new UserRoleView { UserId = 1, RoleId = 10, Access = false },
                new UserRoleView { UserId = 1, RoleId = 20, Access = true },
                new UserRoleView { UserId = 2, RoleId = 20, Access = true },
                new UserRoleView { UserId = 2, RoleId = 30, Access = true },
            });
            // Roles 10 and 30 grant operation 7; role 20 grants operation 8 only.
            roles.RoleOperations.AddRange(new[]
            {
                new OperationRoleView { RoleId = 10, OperationId = 7, Access = true },
                new OperationRoleView { RoleId = 20, OperationId = 8, Access = true },
                new OperationRoleView { RoleId = 30, OperationId = 7, Access = true },
            });
            var service = new PermissionService(roles, roles, roles);

            // User 2 passes through role 30, which is accessible and grants operation 7, the one
            // ZMIANA_DANYCH names.
            Assert.True(service.HasPermission(2, "ZMIANA_DANYCH", ModuleProductLineEnum.Evnedor));
            // The role granting it is not accessible to user 1; another line, an unknown operation.
            Assert.False(service.HasPermission(1, "ZMIANA_DANYCH", ModuleProductLineEnum.Evnedor));
            // The fake lists no operations for Kip, so no role grants anything there.
            Assert.False(service.HasPermission(2, "ZMIANA_DANYCH", ModuleProductLineEnum.Kip));
            // The unknown symbol gives no operation, so the answer is false.
            Assert.False(service.HasPermission(2, "USUN_FIRME", ModuleProductLineEnum.Evnedor));
        }

        /// <summary>A shell link: its header, an empty target ID list and a LinkInfo holding a volume and the local path.</summary>
        internal static string WriteLink(string directory, string name, int flags, string localPath)
        {
            var file = Path.Combine(directory, name);
            using (var w = new BinaryWriter(File.Create(file)))
            {
                // The header size, 0x4C = 76 bytes, which the shell link format fixes.
                w.Write(0x4C);
                // The class identifier the format requires in every shell link header.
                w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                // The caller's link flags. 0x3 sets HasLinkTargetIDList and HasLinkInfo; 0x103
                // adds ForceNoLinkInfo.
                w.Write(flags);
                // Zeros pad the header to 76 bytes: 4 + 16 + 4 = 24 bytes are written, leaving 52.
                w.Write(new byte[0x4C - 24]);
                // An ID list of size 2 that holds only its two-byte terminator.
                w.Write((short)2);
                w.Write((short)0);
                var volume = new byte[] { 0x11, 0, 0, 0, 3, 0, 0, 0, 0, 0, 0, 0, 0x10, 0, 0, 0, 0 };
                // The local path in ASCII with its null terminator. For
                // "C:\Symfonia\FK\amfkSQL.exe", 26 characters, this is 27 bytes.
                var local = Encoding.ASCII.GetBytes(localPath + "\0");
                // The LinkInfo header here is nine 4-byte fields, 0x24 = 36 bytes, followed by the
                // 17-byte volume block, so the local path starts at 53.
                var localOffset = 0x24 + volume.Length;
                // In order: LinkInfo size, header size, flags (volume and local path present),
                // volume offset, local path offset, network link offset (none), common path suffix
                // offset and two Unicode offsets left zero. For the 27-byte path, the size is 53 +
                // 27 + 1 = 81 and the suffix sits at 80.
                foreach (var field in new[] { localOffset + local.Length + 1, 0x24, 1, 0x24, localOffset, 0, localOffset + local.Length, 0, 0 })
                    w.Write(field);
                w.Write(volume);
                w.Write(local);
                // The common path suffix: one null byte, which the reader gives back as an empty
                // CommonPath.
                w.Write((byte)0);
            }
            return file;
        }

        [Fact]
        public void ALinkGivesItsTargetsLocalPathOnlyWhenItCarriesLinkInfo()
        {
            // A unique temporary folder, deleted with its contents in finally.
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "prila-lnk-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                using (var reader = new LnkReader(WriteLink(directory, "fk.lnk", 0x3, @"C:\Symfonia\FK\amfkSQL.exe")))
                {
                    // ReadData must run before IsValid or the paths are read.
                    reader.ReadData();
                    Assert.True(reader.IsValid);
                    Assert.Equal((@"C:\Symfonia\FK\amfkSQL.exe", ""), (reader.LocalPath, reader.CommonPath));
                }
                // With ForceNoLinkInfo set, the reader reports the link invalid and gives no local
                // path, though the bytes carry LinkInfo.
                using (var reader = new LnkReader(WriteLink(directory, "forced.lnk", 0x103, @"C:\Symfonia\KP\kip.exe")))
                {
                    reader.ReadData();
                    Assert.False(reader.IsValid);
                    Assert.Null(reader.LocalPath);
                }

                // Not a shell link: another header, or too short for one.
                File.WriteAllText(Path.Combine(directory, "text.lnk"), new string('x', 100));
                File.WriteAllText(Path.Combine(directory, "short.lnk"), "x");
                // Each file and the message ReadData is expected to throw as a plain Exception.
                foreach (var (name, message) in new[] { ("text.lnk", "Invalid lnk header size."), ("short.lnk", "The reader cannot be empty.") })
                    using (var reader = new LnkReader(Path.Combine(directory, name)))
                        Assert.Equal(message, Assert.Throws<Exception>(() => reader.ReadData()).Message);
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void TheRemindersListTellsOfARemovalBeforeItAndFillsSilently()
        {
            var list = new CustomAppointmentBindingList<CustomAppointment>();
            list.AddRange(new[] { new CustomAppointment { Subject = "VAT-7" }, new CustomAppointment { Subject = "ZUS" } });
            var removing = new List<string>();
            // The handler looks the item up in the list at e.NewIndex, so RemovingItem must be
            // raised while the item is still in place.
            list.RemovingItem += (s, e) => removing.Add(list[e.NewIndex].Subject);
            var changes = 0;
            list.ListChanged += (s, e) => changes++;

            list.RemoveAt(0);
            // Fill with true replaces the contents. The change count stays at the single removal,
            // so Fill raised no ListChanged, and RaiseListChangedEvents is back on afterwards.
            list.Fill(new[] { new CustomAppointment { Subject = "PIT-4" } }, true);

            Assert.Equal(new[] { "VAT-7" }, removing);
            Assert.Equal(1, changes);
            Assert.Equal(new[] { "PIT-4" }, list.Select(a => a.Subject));
            Assert.True(list.RaiseListChangedEvents);
            // The one-argument Fill refuses a null sequence with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => list.Fill(null));
        }
    }
}
