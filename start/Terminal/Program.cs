// start/Terminal: a short console example of part 024, the service layer of the shop-floor terminal (its
// screens and shell are not in the first commit). It sets the services up as the terminal's loader does
// (ModuleLoader, ServiceLoader into SimpleIoc, which Ioc.Default and the service locator also answer from),
// points the production context at the company database of App.config, and drives a worker's log-on and
// the scan of the worker's card through BarCodesService.CodeScanned, printing what came back.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.DependencyInjection;
using GalaSoft.MvvmLight.Ioc;
using Prism.Modularity;
using Prism.Ioc;
using PrilaDex.Reports.Services.Interfaces;
using PrilaDex.Reports.Services.Interfaces.Api.ModuleLoaders;
using PrilaDex.Reports.Services.Services.Api.ModuleLoader;
using Symfonia.MF.Reports.Data;
using Symfonia.MF.Reports.Interface.IDialogBox;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models.DialogBox;
using Symfonia.MF.Reports.Models.User;
using ILoginService = Symfonia.MF.Reports.Interface.IServices.ILoginService;

namespace PrilaDex.Terminal.Start
{
    public static class Program
    {
        /// <summary>The namespaces of the part's contracts: its own Interfaces/ and the Symfonia.MF.Reports ones.</summary>
        private static readonly string[] ContractNamespaces =
        {
            "PrilaDex.Reports.Services.Interfaces", "Symfonia.MF.Reports.Interface", "Symfonia.MF.Reports.Common.Language.MainManager"
        };

        private static bool _iocConfigured;

        public static int Main()
        {
            // The modules folder and the panel's remembered database lie beside the program.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var settings = ConfigurationManager.AppSettings;
            SetConnection(settings["Server"], settings["Database"], settings["User"], settings["Password"], settings["SAUser"], settings["SAPassword"]);
            Console.WriteLine("Company database: " + new SqlConnectionStringBuilder(DatabaseConnectionSupplier.SAConnectionString) { Password = "" });

            var loader = RegisterServices(Console.Out);
            LoadModules(loader, new ModuleLoader(), settings["ModulesFolder"], Console.Out);

            var databases = loader.ResolveType<IDatabaseRepository>();
            databases.Databases.Add(new Symfonia.MF.Reports.Models.Utils.Database { CompanyName = settings["CompanyName"], InitialCatalog = settings["Database"] });
            databases.GetLastDatabase();
            Console.WriteLine("Selected database: " + databases.SelectedDatabase?.InitialCatalog);

            var workerId = settings["WorkerId"];
            var password = settings["WorkerPassword"];
            Run("Log-on: the workers of the log-on screen (IUserRepository.GetUsers)",
                () => loader.ResolveType<IUserRepository>().GetUsers().Count + " workers");
            Run($"Log-on: worker {workerId} with the password (ILoginService.TryLogin)", () =>
            {
                var users = loader.ResolveType<IUserRepository>();
                users.SelectedUser = new User { ID = int.Parse(workerId), ERPUserID = int.Parse(workerId), ReportPassword = password };
                var feedback = loader.ResolveType<ILoginService>().TryLogin(users.SelectedUser, password);
                return $"IsSuccess={feedback.IsSuccess} {feedback.MessageToUser}";
            });
            // The worker's card: function 1, the worker id and the encoded password, each after its length.
            var card = $"01{workerId.Length:00}{workerId}{password.Length:00}{password}";
            Run($"Barcode {card}: the worker's card (IBarCodesService.CodeScanned)", () => Scan(loader, card));
            return 0;
        }

        /// <summary>
        /// The connections of the chosen company database, as the terminal's settings give them: the worker's and
        /// the administrator's (<see cref="DatabaseConnectionSupplier"/>, which the production context reads).
        /// </summary>
        public static void SetConnection(string server, string database, string user, string password, string saUser, string saPassword)
        {
            DatabaseConnectionSupplier.ConnectionString = new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = database, UserID = user, Password = password ?? "" }.ConnectionString;
            DatabaseConnectionSupplier.SAConnectionString = new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = database, UserID = saUser, Password = saPassword ?? "" }.ConnectionString;
        }

        /// <summary>
        /// The service classes of the part (both generations) and the classes that join them to their contracts.
        /// The screens' layout (ViewManager4x3 / ViewManger16x9) is the shell's choice: nothing here asks for it.
        /// </summary>
        private static readonly string[] ServiceClasses =
        {
            "PrilaDex.Reports.Services.ProductsRepository", "Api.ModuleLoader.ModuleLoader", "Api.ModuleLoader.ServiceLoader",
            "Api.Navigator.PmfViewRegistry", "BarCodesService", "CleanerService", "ComboBoxServices", "DocumentService", "JobService",
            "LoginService", "NavigationService", "ReportServices", "WorkerNotesService", "Bom.BomRepository", "Bom.BomService", "Database.DatabaseRepository",
            "Inventory.InventoryService", "LoadingOverlay.LoadingOverlayService", "Machines.MachineCenterRepository",
            "Navigation.NavigationService", "Orders.OrderRepository", "Orders.OrderService", "Printing.ProductLabelPrintingService",
            "Products.ProductsRepository", "Settings.SettingsService", "User.UserPermissionService", "User.UserRepository",
            "Symfonia.MF.Reports.Common.Language.MainManager.LanguageManager", "Symfonia.MF.Reports.Data.Repositories.UnitOfWork"
        };

        /// <summary>
        /// Registers, through the part's <see cref="ServiceLoader"/>, each service class under each of its contracts
        /// (a class under a second contract answers with its instance of the first), and the host's dialogs;
        /// SimpleIoc answers the service locator and Ioc.Default too. Says what it registered, and which contracts
        /// that the services ask for are left to the terminal's host (its screens).
        /// </summary>
        public static IServiceLoader RegisterServices(TextWriter log)
        {
            SimpleIoc.Default.Reset();
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            if (!_iocConfigured)
            {
                Ioc.Default.ConfigureServices(SimpleIoc.Default);
                _iocConfigured = true;
            }

            var loader = new ServiceLoader();
            loader.RegisterTypeWithInterface(typeof(ConsoleDialogService), typeof(IDialogService));
            var registered = new Dictionary<Type, Type> { [typeof(IDialogService)] = typeof(ConsoleDialogService) };
            var assembly = typeof(ServiceLoader).Assembly;
            foreach (var name in ServiceClasses)
            {
                try
                {
                    var type = assembly.GetType(name.Contains(".Reports.") ? name : "PrilaDex.Reports.Services.Services." + name, true);
                    Type first = null;
                    foreach (var contract in type.GetInterfaces().Where(i => ContractNamespaces.Any(n => (i.Namespace ?? "").StartsWith(n))))
                    {
                        if (first == null)
                            loader.RegisterTypeWithInterface(type, contract);
                        else
                            RegisterAs(contract, first);
                        first = first ?? contract;
                        registered[contract] = type;
                    }
                }
                catch (Exception e)
                {
                    log.WriteLine($"  {name}: not registered: {Innermost(e).Message}");
                }
            }
            log.WriteLine($"Registered {registered.Count} contracts:");
            foreach (var byClass in registered.GroupBy(r => r.Value))
                log.WriteLine($"  {byClass.Key.Name}: {string.Join(", ", byClass.Select(r => Short(r.Key)))}");

            log.WriteLine("Left to the terminal's host (asked for by):");
            foreach (var wanted in registered.Values.Distinct().SelectMany(t => Needs(t).Select(n => (need: n, by: t)))
                         .Where(n => n.need.IsInterface && !registered.ContainsKey(n.need)).GroupBy(n => n.need).OrderBy(g => g.Key.Name))
                log.WriteLine($"  {Short(wanted.Key)} ({string.Join(", ", wanted.Select(n => n.by.Name).Distinct())})");
            return loader;
        }

        /// <summary>Registers <paramref name="contract"/> as the instance registered under <paramref name="registeredContract"/>.</summary>
        private static void RegisterAs(Type contract, Type registeredContract) =>
            RegisterFactory(contract, Expression.Call(Expression.Constant(SimpleIoc.Default),
                typeof(SimpleIoc).GetMethod(nameof(SimpleIoc.GetInstance), new[] { typeof(Type) }), Expression.Constant(registeredContract)));

        /// <summary>Registers <paramref name="contract"/> as what <paramref name="value"/> gives.</summary>
        private static void RegisterFactory(Type contract, Expression value)
        {
            var register = typeof(SimpleIoc).GetMethods().First(m => m.Name == "Register" && m.GetGenericArguments().Length == 1
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.Name == "Func`1");
            var factory = Expression.Lambda(typeof(Func<>).MakeGenericType(contract), Expression.Convert(value, contract)).Compile();
            register.MakeGenericMethod(contract).Invoke(SimpleIoc.Default, new object[] { factory });
        }

        /// <summary>
        /// The modules that the part's <see cref="ModuleLoader"/> finds in the folder (relative to the program's folder),
        /// registered and started by Prism's module manager on the terminal's container: a Prism 4 module is initialized,
        /// a Prism 7 one registers its types into the container and is then initialized on it.
        /// </summary>
        public static void LoadModules(IServiceLoader loader, IModuleLoader modules, string folder, TextWriter log)
        {
            if (!Directory.Exists(folder))
            {
                log.WriteLine($"Modules: no folder '{folder}'");
                return;
            }
            var catalog = new ModuleCatalog();
            foreach (var type in modules.GetExternalModulesType(folder))
            {
                loader.RegisterType(type);
                catalog.AddModule(type);
            }
            new ModuleManager(new ModuleContainer(loader), catalog).Run();
            foreach (var type in catalog.Modules)
                log.WriteLine("Module initialized: " + type.FullName);
        }

        /// <summary>The terminal's container (SimpleIoc, through the part's service loader) as Prism 7 modules use it.</summary>
        private sealed class ModuleContainer : IContainerExtension
        {
            private readonly IServiceLoader _loader;

            public ModuleContainer(IServiceLoader loader) => _loader = loader;

            public IContainerRegistry RegisterSingleton(Type from, Type to) => Register(from, to);

            public IContainerRegistry Register(Type from, Type to)
            {
                _loader.RegisterTypeWithInterface(to, from);
                return this;
            }

            public IContainerRegistry RegisterInstance(Type type, object instance)
            {
                RegisterFactory(type, Expression.Constant(instance));
                return this;
            }

            public object Resolve(Type type) => SimpleIoc.Default.GetInstance(type);

            public object Resolve(Type type, string name) => SimpleIoc.Default.GetInstance(type, name);
        }

        private static string Scan(IServiceLoader loader, string code)
        {
            var barCodes = loader.ResolveType<IBarCodesService>();
            barCodes.CodeScanned(code).GetAwaiter().GetResult();
            return $"ScannedText='{barCodes.ScannedText}', worker: {loader.ResolveType<IUserRepository>().SelectedUser?.Name ?? "none"}";
        }

        private static string Short(Type contract) => contract.FullName.Replace("PrilaDex.Reports.Services.", "").Replace("Symfonia.MF.Reports.", "");

        private static IEnumerable<Type> Needs(Type type)
        {
            try { return type.GetConstructors().SelectMany(c => c.GetParameters()).Select(p => p.ParameterType).ToList(); }
            catch (Exception) { return Enumerable.Empty<Type>(); }
        }

        private static void Run(string step, Func<string> action)
        {
            Console.WriteLine(step);
            try { Console.WriteLine("  -> " + action()); }
            catch (Exception e)
            {
                var chain = new List<string>();
                for (var error = e; error != null; error = error.InnerException)
                    chain.Add(error.GetType().Name);
                Console.WriteLine($"  -> {string.Join(" > ", chain)}: {Innermost(e).Message}");
            }
        }

        /// <summary>The innermost error; for types that did not load, the first reason.</summary>
        private static Exception Innermost(Exception e) =>
            e is ReflectionTypeLoadException load && load.LoaderExceptions.Length > 0 ? load.LoaderExceptions[0] : e.InnerException == null ? e : Innermost(e.InnerException);
    }

    /// <summary>
    /// Stand-in for the terminal host's dialogs (its shell is not in the first commit): writes each message to
    /// the console and reads the worker's answer from it.
    /// </summary>
    public class ConsoleDialogService : IDialogService
    {
        public bool IsDialogOpen { get; private set; }

        public DialogResult ShowDialog(DialogParams dialogParams)
        {
            IsDialogOpen = true;
            Console.WriteLine($"  [dialog] {dialogParams.Text} ({dialogParams.DialogButtons})");
            var answer = Console.ReadLine();
            IsDialogOpen = false;
            return answer == null ? DialogResult.Cancel : answer.StartsWith("y", StringComparison.OrdinalIgnoreCase) ? DialogResult.Yes : DialogResult.No;
        }

        public void ShowMessage(string message) => Console.WriteLine("  [dialog] " + message);

        public void ShowMessage(DialogParams dialogParams) => ShowMessage(dialogParams.Text);

        public void ShowDialogForProperty(DialogParams dialogParams, ICommand yesCommand, ICommand showKeyboardCommand, ICommand setFocusedControlCommand)
        {
            Console.WriteLine($"  [dialog] {dialogParams.LabelText}:");
            yesCommand.Execute(Console.ReadLine());
        }
    }
}
