using System;
using System.IO;
using System.Linq;
using PrilaDex.Reports.Services.Interfaces;
using PrilaDex.Reports.Services.Services.Api.ModuleLoader;
using PrilaDex.Terminal.Start;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.User;
using Xunit;
using ILoginService = Symfonia.MF.Reports.Interface.IServices.ILoginService;

namespace PrilaDex.Tests
{
    /// <summary>Part 024, the terminal's services, joined as start/Terminal registers them.</summary>
    public class TerminalServicesTests
    {
        [Fact]
        public void ModuleLoaderFindsTheModulesOfTheDllsInAFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "priladex-terminal-modules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.Copy(typeof(TerminalServicesTests).Assembly.Location, Path.Combine(folder, "modules.dll"));
                File.Copy(typeof(CommonServiceLocator.ServiceLocator).Assembly.Location, Path.Combine(folder, "other.dll"));

                var found = new ModuleLoader().GetExternalModulesType(folder).Select(t => t.Name).OrderBy(n => n);

                // The modules of this assembly (ModulesAndViewModelsTests), of Prism 7 and of Prism 4; none in the other DLL.
                Assert.Equal(new[] { "NewModule", "OldModule" }, found);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void EachContractOfBothGenerationsResolvesToThePartsClass()
        {
            var loader = Program.RegisterServices(TextWriter.Null);

            Assert.IsType<PrilaDex.Reports.Services.Services.LoginService>(loader.ResolveType<ILoginService>());
            var settings = loader.ResolveType<Symfonia.MF.Reports.Interface.IServices.ISettingsService>();
            Assert.IsType<PrilaDex.Reports.Services.Services.Settings.SettingsService>(settings);
            Assert.Same(settings, loader.ResolveType<PrilaDex.Reports.Services.Interfaces.Settings.ISettingsService>());
            Assert.Same(loader.ResolveType<IOrderRepository>(), loader.ResolveType<PrilaDex.Reports.Services.Interfaces.Orders.IOrderRepository>());
            Assert.Same(loader.ResolveType<PrilaDex.Reports.Services.Interfaces.Inventory.IInventoryService>(),
                loader.ResolveType<Symfonia.MF.Reports.Interface.IServices.IInventoryService>());
            Assert.Same(loader.ResolveType<PrilaDex.Reports.Services.Interfaces.IDocumentService>(),
                loader.ResolveType<Symfonia.MF.Reports.Interface.IServices.IDocumentService>());
            Assert.IsType<PrilaDex.Reports.Services.Services.CleanerService>(loader.ResolveType<ICleanerService>());
        }

        [Fact]
        public void LogOnNeedsADatabaseAndAWorkerBeforeItAsksTheDatabase()
        {
            var loader = Program.RegisterServices(TextWriter.Null);
            var login = loader.ResolveType<ILoginService>();
            var worker = new User { ID = 7, ReportPassword = "1234" };

            var noDatabase = login.TryLogin(worker, "1234");
            Assert.False(noDatabase.IsSuccess);
            Assert.Equal("DatabaseNotSelected", noDatabase.MessageToUser);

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
                databases.SelectedDatabase = databases.Databases[1];
                loader.ResolveType<ILoginService>().SaveSelectedDatabase();

                var next = Program.RegisterServices(TextWriter.Null).ResolveType<IDatabaseRepository>();
                next.Databases.Add(new Symfonia.MF.Reports.Models.Utils.Database { InitialCatalog = "A" });
                next.Databases.Add(new Symfonia.MF.Reports.Models.Utils.Database { InitialCatalog = "B" });
                next.GetLastDatabase();
                Assert.Equal("B", next.SelectedDatabase.InitialCatalog);

                next.Databases[1].InitialCatalog = "C";
                next.GetLastDatabase();
                Assert.Equal("A", next.SelectedDatabase.InitialCatalog);
            }
            finally
            {
                Environment.CurrentDirectory = current;
                Directory.Delete(folder, true);
            }
        }
    }
}
