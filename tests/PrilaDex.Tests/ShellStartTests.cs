/*
 * Starts the shell without its window through HeadlessShell, then checks the Unity container that
 * the run leaves behind. It covers the program's classes behind their contracts, the registrations
 * of classes that need WPF to load, the two modules and their navigation items, where the real
 * module list stops, and how the contact manager's licence gates its operations. Each test builds
 * and runs its own shell. Calls that would reach the company database are wrapped in
 * ShellCommonContractsTests.OnAnAbsentCompanyServer, so reaching the database shows up as a
 * SqlException at the base of what the call throws.
 */
using System;
using System.Linq;
using System.Windows;
using Contacts.Module;
using Contacts.Module.Licencing;
using PrilaDex.Administration.ApplicationLayer;
using PrilaDex.Administration.ApplicationLayer.Services;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Business.Infrastructure.DAL.Repositories;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Services;
using PrilaDex.Database.Interfaces;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.ViewLayer.Interfaces.Services;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.PaymentNotificationSender.Interfaces;
using PrilaDex.Shell;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Symfonia.Common.Application;
using Symfonia.Common.Defs;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The shell's start (start/Shell) without its window: container set-up and module initialisation.</summary>
    public class ShellStartTests
    {
        /// <summary>
        /// Pairs each contract with the class the container must hand out for it. The test resolves
        /// every contract twice and expects the same object both times, so each pair must be
        /// registered with a shared lifetime. A class listed for several contracts, such as
        /// PermissionsManager for three, is checked per contract only, not for being one instance
        /// across them.
        /// </summary>
        static readonly (Type Contract, Type Class)[] HostContracts =
        {
            (typeof(ILoginService), typeof(LoginService)),
            (typeof(IModulesContainer), typeof(ModulesContainer)),
            (typeof(IApplicationInfo), typeof(ApplicationInfo)),
            (typeof(IPermissionsManager), typeof(PermissionsManager)),
            (typeof(ILicencingManager), typeof(LicencingManager)),
            (typeof(IFunctionalitiesService), typeof(FunctionalitiesService)),
            (typeof(IDateProvider), typeof(DateProvider)),
            (typeof(IServiceFactory), typeof(ServiceFactory)),
            (typeof(ICardIndexMenuOperationsRegister), typeof(CardIndexMenuOperationsRegister)),
            (typeof(ICardIndexFormsNavigator), typeof(CardIndexFormsNavigator)),
            (typeof(IDBAdmin), typeof(DBAdmin)),
            (typeof(IDatabaseManager), typeof(DatabaseManager)),
            (typeof(IJoinedCompaniesManager), typeof(JoinedCompaniesManager)),
            (typeof(IHmfViewRegistry), typeof(HmfViewRegistry)),
            (typeof(IHmfNavigator), typeof(HmfNavigator)),
            (typeof(IXFactoryResolver), typeof(XFactoryResolver)),
            (typeof(PrilaDex.Common.Metadata.API.Interfaces.IXFactoryResolver), typeof(PrilaDex.Handel.ApplicationLayer.Adapters.XFactoryResolverAdapter)),
            (typeof(IPaymentNotificationService), typeof(PrilaDex.PaymentNotificationSender.Services.PaymentNotificationService)),
            (typeof(ISessionWithGUI), typeof(SessionWithGUI)),
            (typeof(ITelemetryService), typeof(TelemetryService)),
            (typeof(ITelemetryLimitedService), typeof(TelemetryService)),
            (typeof(IMainWindowHandleProvider), typeof(MainWindowHandleProvider)),
            (typeof(IModuleLicenceCodeProvider), typeof(ModuleLicenceCodeProvider)),
            (typeof(IFkNavigator), typeof(FkNavigator)),
            (typeof(ICheckErrorsUIService), typeof(CheckErrorsUIService)),
            (typeof(ICompanyDataListService), typeof(CompanyDataListService)),
            (typeof(IInternalNavigationService), typeof(InternalNavigationService)),
            (typeof(IAdministrationStateManager), typeof(AdministrationStateManager)),
            (typeof(ICompanyService), typeof(CompanyListService)),
            (typeof(IShowMessage), typeof(MessageService)),
            (typeof(Symfonia.Common.Application.ILicencesAdminApp), typeof(ApplicationInfo)),
            (typeof(IFunctionalitiesUseManager), typeof(FunctionalitiesUseManager)),
            (typeof(IFunctionalityPermissionsProvider), typeof(PermissionsManager)),
            (typeof(IOperationIdFromStringDecoder), typeof(PermissionsManager)),
            (typeof(ICachedTagsRepository), typeof(CachedTagsRepository)),
            (typeof(IDataNotificationsService), typeof(DataNotificationsService)),
        };

        /// <summary>
        /// Contracts whose registrations are checked: classes carrying WPF types, which Mono cannot load.
        /// </summary>
        static readonly (Type Contract, string Class)[] RegisteredOnly =
        {
            (typeof(IShellNavigator), "PrilaDex.Navigation.Interfaces.ShellNavigator"),
            (typeof(IShellNavigator2), "PrilaDex.Navigation.Interfaces.ShellNavigator"),
            (typeof(IAppNavigator), "PrilaDex.Navigation.Interfaces.ShellNavigator"),
            (typeof(IHelpOnline), "PrilaDex.Administration.Interfaces.Services.HelpOnline"),
            (typeof(ICompanyListUIService), "PrilaDex.Administration.ViewLayer.Services.CompanyListUIService"),
        };

        /// <summary>
        /// Runs the shell with its modules and checks three things in turn: the contracts, the
        /// module list with its navigation items, and the card index menu handlers.
        /// </summary>
        [Fact]
        public void ShellStart_RegistersTheProgramsClassesAndTheModulesFillTheNavigators()
        {
            var shell = new HeadlessShell(withModules: true);
            shell.Run();
            var container = shell.Container.GetContainer();

            foreach (var (contract, cls) in HostContracts)
            {
                var resolved = container.Resolve(contract);
                // Assert.IsType requires the exact class, not a subclass, and Assert.Same on a
                // second resolve shows that the registration is not transient.
                Assert.IsType(cls, resolved);
                Assert.Same(resolved, container.Resolve(contract));
            }
            // These classes are matched by the mapped type's full name as a string, so the test
            // neither names nor constructs them and inspects only the registration entry.
            foreach (var (contract, cls) in RegisteredOnly)
                Assert.Contains(container.Registrations, r => r.RegisteredType == contract && r.MappedToType.FullName == cls);
            // Exactly five plug-ins must be registered for the data notification contract, so
            // adding or losing a registration changes this count.
            Assert.Equal(5, container.Registrations.Count(r => r.RegisteredType == typeof(PrilaDex.Common.Metadata.API.Events.IDataNotificationsServicePlugin)));

            // Both modules were created and registered themselves; 007 put its four currency-storage
            // items in the navigation tree, behind their commands.
            var modules = container.Resolve<IModulesContainer>().ResolveAll<Prism.Modularity.IModule>().Select(m => m.GetType()).ToList();
            // Assert.Equal compares the sequences in order, so ResolveAll must return the FK
            // currency storage module before the payment notification sender module.
            Assert.Equal(new[] { typeof(PrilaDex.FK.Api.CurrencyStorageModule.Module), typeof(PrilaDex.PaymentNotificationSender.Module) }, modules);
            var items = container.Resolve<InternalNavigationService>().Items;
            // Exactly four items, all under one path; the one found by its display name must have
            // a command that can execute with a null parameter.
            Assert.Equal(4, items.Count);
            Assert.All(items, i => Assert.Equal("Kartoteki\\Waluty\\", i.Path));
            Assert.Contains(items, i => i.Name == "Magazyn walut - stany walut" && i.Command.CanExecute(null));

            // 023 answers the card indexes' menu requests of the shell's register (its operations on
            // "Płatności" come only with a licence for "Powiadomienia").
            var register = container.Resolve<ICardIndexMenuOperationsRegister>();
            // MenuOperationsNeeded is an event, whose handler list cannot be read from outside the
            // class. A field-like event keeps that list in a private instance field of the same
            // name, and reflection reads it here as a multicast delegate.
            var handlers = (Delegate)typeof(CardIndexMenuOperationsRegister)
                .GetField(nameof(register.MenuOperationsNeeded), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(register);
            // At least one subscriber must be an instance method of the payment notification
            // sender module, which shows that the module subscribed to the register.
            Assert.Contains(handlers.GetInvocationList(), h => h.Target is PrilaDex.PaymentNotificationSender.Module);
        }

        /// <summary>
        /// The shell's real module list. Mono stops it where it names 003's first module with a WPF field (ContactsSQLModule's
        /// menu item); 003's modules that hold none go through the shell's module manager in the list's order: the licencing
        /// and version registration modules are initialised (the shell is no administration application), the base module
        /// stops at its WPF menu separator. The version registration waits for the instance, which the launch flow enters
        /// once a company is open: there it goes to the company database.
        /// </summary>
        [Fact]
        public void ShellStart_RunsTheRealModuleList_AndTheContactManagerRegistersItsVersionInTheOpenCompany()
        {
            var shell = new HeadlessShell(withModules: true);
            shell.Run();
            var container = shell.Container.GetContainer();
            // The shell records where its module list stopped instead of throwing. The message
            // must name both the module class and the WPF assembly that could not be loaded.
            Assert.IsType<TypeLoadException>(shell.ModuleListStop);
            Assert.Contains("Contacts.Module.ContactsSQLModule", shell.ModuleListStop.Message);
            Assert.Contains("PresentationFramework", shell.ModuleListStop.Message);

            // The three contact manager modules are added in this order, so the licencing and
            // registration modules come before the base module.
            container.Resolve<IModuleCatalog>().AddModule(typeof(ContactManagerLicencingModule))
                .AddModule(typeof(ContactManagerRegistrationModule)).AddModule(typeof(ContactManagerBaseModule));
            // The module manager throws when it reaches the base module, after the first two were
            // initialised. FileName starts with the assembly's display name, followed by a comma
            // and its version details.
            var stop = Assert.IsType<System.IO.FileNotFoundException>(Record.Exception(() => container.Resolve<IModuleManager>().Run()));
            Assert.StartsWith("PresentationFramework,", stop.FileName);
            // Other parts also register post-initializable modules, so only those from the
            // Contacts.Module namespace are kept. Exactly the two that loaded must be there, in
            // catalog order.
            var contactManager = container.Resolve<IModulesContainer>().ResolveAll<IPostInitializableModule>().Where(m => m.GetType().Namespace == "Contacts.Module").ToList();
            Assert.Equal(new[] { typeof(ContactManagerLicencingModule), typeof(ContactManagerRegistrationModule) }, contactManager.Select(m => m.GetType()));
            Assert.False(container.Resolve<ILicencesAdminApp>().IsAdministrationApp);

            // Post-initialising both modules leaves the application accepting modules; the version
            // registration starts only when an instance is entered.
            contactManager.ForEach(m => m.PostInitialize());
            Assert.Equal(ApplicationState.ACCEPT_MODULES, FApplication.State);
            // Entering the instance registers the version in the company database. With the server
            // unreachable this surfaces as a SqlException, which GetBaseException reaches by
            // walking the inner exceptions.
            var registration = ShellCommonContractsTests.OnAnAbsentCompanyServer(() => CResult.Verify(FApplication.EnterInstance()));
            Assert.IsType<System.Data.SqlClient.SqlException>(registration.GetBaseException());
        }

        /// <summary>
        /// The Contact Manager's licence ("CMF"): no key exists, so its main functionality is not in use, registered or
        /// not, and 003's module permission is refused; an operation it ties to that functionality is refused before the
        /// user's rights are read, another one goes on to them (the company database).
        /// </summary>
        [Fact]
        public void ContactManagerLicence_WithoutAKeyTheModuleIsNotInUse_AndTheOperationsItGivesAreRefused()
        {
            var shell = new HeadlessShell();
            shell.Run();
            var container = shell.Container.GetContainer();
            var use = container.Resolve<IFunctionalitiesUseManager>();

            // The licence use is registered first. Even then no key exists for CMF, so its main
            // functionality is reported as not in use and the module permission is refused.
            container.Resolve<OnlineLicencingSetuper>().RegisterLicenceUse();
            Assert.False(use.IsModuleFunctionalityInUse("CMF", FunctionalityUse.MainFunctionalityCode));
            Assert.False(container.Resolve<ModulePermissionManager>().HasModulePermission());

            // Ties operation CMF1010 to the CMF functionality Main, so access to that operation
            // depends on the functionality being in use.
            container.Resolve<IFunctionalityPermissionsProvider>().RegisterRelation(new FunctionalityPermission("CMF", "Main", "CMF1010"));
            var permissions = container.Resolve<IPermissionsManager>();
            var user = new User { Id = 3 };
            // The code is given in lower case and is still refused outside
            // OnAnAbsentCompanyServer, because the functionality check decides before the user's
            // rights are read.
            Assert.False(permissions.VerifyAccess(user, "cmf1010"));
            // CMF1020 has no relation, so the check goes on to the user's rights and reaches the
            // company database, seen here as a SqlException.
            Assert.IsType<System.Data.SqlClient.SqlException>(ShellCommonContractsTests.OnAnAbsentCompanyServer(() => permissions.VerifyAccess(user, "CMF1020")).GetBaseException());
        }
    }
}
