/*
 * Builds the terminal's services through Program.RegisterServices, the same registration the
 * terminal's start uses, and checks the rules those services carry. The rules cover which class
 * answers each contract of the Symfonia.MF and PrilaDex interface generations, and module loading
 * from a folder relative to the current directory. They also cover work hours, the operations
 * list, quantity and income correction checks, starting work in a company, log-on, log-off and
 * remembering the chosen database. Each test that uses services builds its own loader, so a
 * selected order or worker lasts only within that test. Static connection strings and the current
 * directory are saved and restored by the tests that change them.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using PrilaDex.Reports.Services.Interfaces;
using PrilaDex.Reports.Services.Services.Api.ModuleLoader;
using PrilaDex.Reports.Services.Services.Bom;
using PrilaDex.Terminal.Start;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Core;
using Symfonia.MF.Reports.Data;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Document;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.User;
using Xunit;
using ILoginService = Symfonia.MF.Reports.Interface.IServices.ILoginService;
using IDocumentService = Symfonia.MF.Reports.Interface.IServices.IDocumentService;
using IJobService = Symfonia.MF.Reports.Interface.IServices.IJobService;
using IReportServices = Symfonia.MF.Reports.Interface.IServices.IReportServices;

namespace PrilaDex.Tests
{
    /// <summary>Part 024, the terminal's services, joined as start/Terminal registers them.</summary>
    public class TerminalServicesTests
    {
        [Fact]
        public void EachContractOfBothGenerationsResolvesToThePartsClass()
        {
            // TextWriter.Null discards whatever the registration writes.
            var loader = Program.RegisterServices(TextWriter.Null);

            Assert.IsType<PrilaDex.Reports.Services.Services.LoginService>(loader.ResolveType<ILoginService>());
            var settings = loader.ResolveType<Symfonia.MF.Reports.Interface.IServices.ISettingsService>();
            Assert.IsType<PrilaDex.Reports.Services.Services.Settings.SettingsService>(settings);
            // One settings instance answers both the Symfonia.MF and the PrilaDex contract, so a
            // change made through either is seen through the other; the next lines check the same
            // for orders, inventory and documents.
            Assert.Same(settings, loader.ResolveType<PrilaDex.Reports.Services.Interfaces.Settings.ISettingsService>());
            Assert.Same(loader.ResolveType<IOrderRepository>(), loader.ResolveType<PrilaDex.Reports.Services.Interfaces.Orders.IOrderRepository>());
            Assert.Same(loader.ResolveType<PrilaDex.Reports.Services.Interfaces.Inventory.IInventoryService>(),
                loader.ResolveType<Symfonia.MF.Reports.Interface.IServices.IInventoryService>());
            Assert.Same(loader.ResolveType<PrilaDex.Reports.Services.Interfaces.IDocumentService>(),
                loader.ResolveType<Symfonia.MF.Reports.Interface.IServices.IDocumentService>());
            Assert.IsType<PrilaDex.Reports.Services.Services.CleanerService>(loader.ResolveType<ICleanerService>());
            // The BOM service is built last on the unit of work, whose production context EF sets up; under Mono EF stops
            // there, as it lists the types of the program's assembly (the WPF ones do not load).
            try
            {
                // IsType is asserted only when the resolve succeeds. The filter lets only the
                // expected stop at ProductionDbContext pass, and any other exception propagates.
                Assert.IsType<BomService>(loader.ResolveType<IBomService>());
            }
            catch (Exception e) when (StopsAtTheProductionContext(e))
            {
            }
        }

        /// <summary>
        /// Walks the inner exception chain recursively and returns true if any level is a
        /// TypeInitializationException for ProductionDbContext; a null inner exception ends the
        /// walk with false.
        /// </summary>
        private static bool StopsAtTheProductionContext(Exception e) =>
            e != null && (e is TypeInitializationException t && t.TypeName == typeof(Symfonia.MF.Reports.Data.DbContext.ProductionDbContext).FullName
                          || StopsAtTheProductionContext(e.InnerException));

        /// <summary>
        /// Compiles two modules into a modules folder under a fresh temporary directory, makes that
        /// directory current and lets Program.LoadModules find them by the relative folder name.
        /// </summary>
        [Fact]
        public void TheStartInitialisesTheModulesOfBothPrismGenerationsInItsRelativeFolder()
        {
            // A new GUID for each run keeps runs from sharing a folder.
            var folder = Path.Combine(Path.GetTempPath(), "priladex-terminal-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "modules"));
            var current = Environment.CurrentDirectory;
            try
            {
                // A Prism 4 module built from the terminal's services, and a Prism 7 one that registers a value into the
                // terminal's container and reads it back when it is initialised; beside them a DLL without modules.
                var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(new[]
                {
                    typeof(IOrderRepository).Assembly.Location, typeof(Microsoft.Practices.Prism.Modularity.IModule).Assembly.Location,
                    typeof(Prism.Modularity.IModule).Assembly.Location, typeof(Prism.Ioc.IContainerRegistry).Assembly.Location
                }.Distinct().ToArray(), Path.Combine(folder, "modules", "terminal-modules.dll")), @"
                    using Symfonia.MF.Reports.Interface.IObsoleteRepository;
                    public class OrderModule : Microsoft.Practices.Prism.Modularity.IModule
                    {
                        private readonly IOrderRepository orders;
                        public OrderModule(IOrderRepository orders) { this.orders = orders; }
                        public void Initialize() { orders.SelectedOrder = new Symfonia.MF.Reports.Models.Order.Order { ID = 42 }; }
                    }
                    public class WorkerModule : Prism.Modularity.IModule
                    {
                        public void RegisterTypes(Prism.Ioc.IContainerRegistry registry) { registry.RegisterInstance(typeof(string), ""module worker""); }
                        public void OnInitialized(Prism.Ioc.IContainerProvider provider)
                        {
                            ((IUserRepository)provider.Resolve(typeof(IUserRepository))).SelectedUser =
                                new Symfonia.MF.Reports.Models.User.User { Name = (string)provider.Resolve(typeof(string)) };
                        }
                    }");
                // A compile error would leave no assembly to load, so the test stops here first.
                Assert.Empty(compiled.Errors);
                // An assembly without module types sits in the same folder; the exact log check
                // below shows that it adds no initialised module.
                File.Copy(typeof(CommonServiceLocator.ServiceLocator).Assembly.Location, Path.Combine(folder, "modules", "other.dll"));
                Environment.CurrentDirectory = folder;
                var loader = Program.RegisterServices(TextWriter.Null);
                var log = new StringWriter();

                Program.LoadModules(loader, new ModuleLoader(), "modules", log);

                // OrderModule set 42 through the repository injected into its constructor, so it
                // received the same repository instance the loader returns.
                Assert.Equal(42, loader.ResolveType<IOrderRepository>().SelectedOrder.ID);
                // WorkerModule registered the string in RegisterTypes and read it back in
                // OnInitialized, so registration must happen before initialisation on the
                // terminal's container.
                Assert.Equal("module worker", loader.ResolveType<IUserRepository>().SelectedUser.Name);
                // The lines are sorted before comparing because the order of initialisation is not
                // asserted; the empty entry after the last newline is dropped.
                Assert.Equal(new[] { "Module initialized: OrderModule", "Module initialized: WorkerModule" },
                    log.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).OrderBy(l => l));
            }
            finally
            {
                Environment.CurrentDirectory = current;
                // Removes the folder and everything compiled or copied into it, after the current
                // directory has been restored.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WorkHoursAreHoursWhateverTheUnitOfTheOperation()
        {
            var jobs = Program.RegisterServices(TextWriter.Null).ResolveType<IJobService>();
            var ninetyMinutes = TimeSpan.FromMinutes(90);

            // Ninety minutes gives 90 / 60 = 1.5 for every unit tried, so the unit of the
            // operation does not change the result.
            foreach (var uom in new[] { "rbg", "S", "min", "szt" })
                Assert.Equal(1.5m, jobs.GetWorkHours(uom, ninetyMinutes));
        }

        [Fact]
        public void TheOperationsListDropsOldFinishedJobsOfAPlannedJobNotWorkedOnSinceAndChainsPausedJobs()
        {
            var jobs = Program.RegisterServices(TextWriter.Null).ResolveType<IJobService>();
            // Builds an entry for order 1 and machine 1. endedDaysAgo puts DateEnd that many days
            // before now, and null leaves the job with no end.
            OperationListView Job(int plannedJob, int operation, JobStatus status, double? endedDaysAgo) => new OperationListView
            {
                PlannedJobId = plannedJob, OrderId = 1, MachineId = 1, OperationId = operation, JobStatus = status,
                DateEnd = endedDaysAgo.HasValue ? DateTime.Now.AddDays(-endedDaysAgo.Value) : (DateTime?)null
            };
            // Planned job 1 has only a job finished three days ago. Planned job 2 has a pause
            // three days ago and a job finished 0.1 days, about 2.4 hours, ago. Planned job 3 is
            // still in process.
            var oldDone = Job(1, 1, JobStatus.Finished, 3);
            var oldPaused = Job(2, 2, JobStatus.Paused, 3);
            var resumed = Job(2, 2, JobStatus.Finished, 0.1);
            var open = Job(3, 3, JobStatus.InProcess, null);

            var list = jobs.FiltrOperations(new[] { oldDone, oldPaused, resumed, open });

            // The planned job 1 was last worked on three days ago; planned job 2 was resumed today, so its old pause stays.
            Assert.Equal(new[] { open, oldPaused, resumed }, list);
            // Both entries of planned job 2 share a group index, and the open job is in another
            // group.
            Assert.Equal(oldPaused.GroupIndex, resumed.GroupIndex);
            Assert.NotEqual(open.GroupIndex, resumed.GroupIndex);
            // Only the later entry of a group is marked last. Group 2 counts as finished because
            // its last job is, while the in-process job is last in its own unfinished group.
            Assert.False(oldPaused.IsLastInGroup);
            Assert.True(resumed.IsLastInGroup && resumed.IsGroupFinished && open.IsLastInGroup && !open.IsGroupFinished);
        }

        [Fact]
        public void TheGoodQuantityReportedMayReachButNotExceedThePlannedQuantity()
        {
            var loader = Program.RegisterServices(TextWriter.Null);
            var reports = loader.ResolveType<IReportServices>();
            var orders = loader.ResolveType<IOrderRepository>();
            // The report service reads the planned quantity of 10 from the order selected in the
            // shared order repository.
            orders.SelectedOrder = new Order { ID = 1, QTYPlanned = 10 };

            // With 10 planned, 4 + 6 = 10 and 10 + nothing = 10 reach the plan and are accepted. 5
            // + 6 = 11 exceeds it and is refused, with a message ending in the 10 - 6 = 4 still
            // allowed.
            Assert.True(reports.CompareGoodQuantityWithPlannedQuantity(4, 6).Item1);
            Assert.True(reports.CompareGoodQuantityWithPlannedQuantity(10, null).Item1);
            var tooMany = reports.CompareGoodQuantityWithPlannedQuantity(5, 6);
            Assert.False(tooMany.Item1);
            Assert.EndsWith(" 4.", tooMany.Item2);

            // An order with no planned quantity refuses even a quantity of 1 and returns a message
            // key rather than text.
            orders.SelectedOrder = new Order { ID = 1 };
            var noPlan = reports.CompareGoodQuantityWithPlannedQuantity(1, 0);
            Assert.False(noPlan.Item1);
            Assert.Equal("ProblemWithPickingTheOrderedQuantity", noPlan.Item2);
        }

        [Fact]
        public void AnIncomeCorrectionMustLowerTheQuantityLeftOnTheDocument()
        {
            // The service on the start's registrations, less the two on the unit of work (the company database, which EF
            // under Mono does not reach): these rules use neither.
            var loader = Program.RegisterServices(TextWriter.Null);
            // Built by hand with null for the two unit-of-work arguments, because the checks below
            // use only the parameters they are given.
            var bom = new BomService(loader.ResolveType<IBomRepository>(), loader.ResolveType<IInventoryService>(), loader.ResolveType<IOrderRepository>(),
                loader.ResolveType<IUserRepository>(), loader.ResolveType<ISettingsService>(), loader.ResolveType<ILanguageManager>(),
                loader.ResolveType<PrilaDex.Reports.Services.Interfaces.User.IUserPermissionService>(), null, loader.ResolveType<IDocumentService>(), null);
            // Each case corrects a document of quantity 10. afterEarlierCorrections is what
            // earlier corrections left, or null when there were none.
            MakeInventoryDocumentParam To(decimal quantity, decimal? afterEarlierCorrections) => new MakeInventoryDocumentParam
            {
                IncomeQuantity = quantity,
                InventoryDocumentToCorrection = new InventoryDocumentDTO { QTY = 10, QtyAfterCorrection = afterEarlierCorrections }
            };

            // A negative quantity and one equal to the document's 10 are each refused with their
            // own message key.
            Assert.Equal("QtyAfterCorrectionMustBeGreaterThanZero", bom.CanCreateIncomeCorrection(To(-1, null)).MessageToUser);
            Assert.Equal("QtyAfterCorrectionMustBeLowerThanDocumentQty", bom.CanCreateIncomeCorrection(To(10, null)).MessageToUser);
            // With 7 left after earlier corrections, 8 would raise the quantity and is refused.
            // Against the full 10, both 0 and 8 lower it and are accepted.
            Assert.False(bom.CanCreateIncomeCorrection(To(8, 7)).IsSuccess);
            Assert.True(bom.CanCreateIncomeCorrection(To(0, null)).IsSuccess);
            Assert.True(bom.CanCreateIncomeCorrection(To(8, null)).IsSuccess);
            // The correction is the new quantity minus the quantity left: 8 - 10 = -2 with no
            // earlier corrections, and 5 - 7 = -2 when 7 was left.
            Assert.Equal((decimal?)-2, bom.GetQuantityCorrection(To(8, null)));
            Assert.Equal((decimal?)-2, bom.GetQuantityCorrection(To(5, 7)));
        }

        [Fact]
        public void NoWorkInACompanyStartsWithoutALicenceOfTheProductionModule()
        {
            // Saves both static connection strings that SetConnection overwrites, so the finally
            // block can restore them for the other tests.
            var (connection, saConnection) = (DatabaseConnectionSupplier.ConnectionString, DatabaseConnectionSupplier.SAConnectionString);
            Program.SetConnection("localhost", "Produkcja", "pmf", "", "sa", "");
            // The SA connection string as SetConnection left it; a refused start must not change
            // it.
            var before = DatabaseConnectionSupplier.SAConnectionString;
            try
            {
                // Starting work in this company is refused for lack of a licence of the production
                // module, and no current database is set.
                var refused = ConnectorERP.StartNewWorkInCompany(new Symfonia.MF.Reports.Models.Utils.Database { InitialCatalog = "Firma2", CompanyName = "Firma 2" });

                Assert.False(refused.IsSuccess);
                Assert.Contains("licencji", refused.MessageToUser);
                Assert.Null(ConnectorERP.CurrentDatabase);
                Assert.Equal(before, DatabaseConnectionSupplier.SAConnectionString);
                // An empty database description is refused as well.
                Assert.False(ConnectorERP.StartNewWorkInCompany(new Symfonia.MF.Reports.Models.Utils.Database()).IsSuccess);
            }
            finally
            {
                (DatabaseConnectionSupplier.ConnectionString, DatabaseConnectionSupplier.SAConnectionString) = (connection, saConnection);
            }
        }

        [Fact]
        public void LogOnNeedsADatabaseAndAWorkerBeforeItAsksTheDatabase()
        {
            var loader = Program.RegisterServices(TextWriter.Null);
            var login = loader.ResolveType<ILoginService>();
            var worker = new User { ID = 7, ReportPassword = "1234" };

            // No database is selected yet, so log-on fails with DatabaseNotSelected even with the
            // matching password.
            var noDatabase = login.TryLogin(worker, "1234");
            Assert.False(noDatabase.IsSuccess);
            Assert.Equal("DatabaseNotSelected", noDatabase.MessageToUser);

            // Once a database is selected, log-on gets past that check and still fails for this
            // worker.
            loader.ResolveType<IDatabaseRepository>().SelectedDatabase = new Symfonia.MF.Reports.Models.Utils.Database { InitialCatalog = "Produkcja" };
            var noWorker = login.TryLogin(worker, "1234");
            Assert.False(noWorker.IsSuccess);
        }

        [Fact]
        public void LogOffForgetsTheWorkerAndTheOrder()
        {
            var loader = Program.RegisterServices(TextWriter.Null);
            var users = loader.ResolveType<IUserRepository>();
            var orders = loader.ResolveType<IOrderRepository>();
            users.SelectedUser = new User { ID = 7 };
            orders.SelectedOrder = new Order { ID = 100 };

            // Logout clears the worker and the order in the same repository instances the loader
            // handed out above.
            loader.ResolveType<ILoginService>().Logout();

            Assert.Null(users.SelectedUser);
            Assert.Null(orders.SelectedOrder);
        }

        [Fact]
        public void TheChosenDatabaseIsKeptAndChosenAgainNextTime()
        {
            var folder = Path.Combine(Path.GetTempPath(), "priladex-terminal-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var current = Environment.CurrentDirectory;
            // The panel keeps the database beside the common documents, which Mono names by an empty path.
            Environment.CurrentDirectory = folder;
            try
            {
                var loader = Program.RegisterServices(TextWriter.Null);
                var databases = loader.ResolveType<IDatabaseRepository>();
                databases.Databases.Add(new Symfonia.MF.Reports.Models.Utils.Database { InitialCatalog = "A" });
                databases.Databases.Add(new Symfonia.MF.Reports.Models.Utils.Database { InitialCatalog = "B" });
                // Selects B, the second entry, before the choice is saved.
                databases.SelectedDatabase = databases.Databases[1];
                loader.ResolveType<ILoginService>().SaveSelectedDatabase();

                // A fresh registration with a new repository, so the selection below can come only
                // from what was saved.
                var next = Program.RegisterServices(TextWriter.Null).ResolveType<IDatabaseRepository>();
                next.Databases.Add(new Symfonia.MF.Reports.Models.Utils.Database { InitialCatalog = "A" });
                next.Databases.Add(new Symfonia.MF.Reports.Models.Utils.Database { InitialCatalog = "B" });
                // Selects the listed database whose catalog matches the saved one, here B.
                next.GetLastDatabase();
                Assert.Equal("B", next.SelectedDatabase.InitialCatalog);

                // Once B is renamed to C, no entry matches and the first entry, A, is selected.
                next.Databases[1].InitialCatalog = "C";
                next.GetLastDatabase();
                Assert.Equal("A", next.SelectedDatabase.InitialCatalog);
            }
            finally
            {
                // Restores the current directory first, then removes the folder together with the
                // saved choice.
                Environment.CurrentDirectory = current;
                Directory.Delete(folder, true);
            }
        }
    }
}
