using System;
using System.Linq;
using System.Windows;
using PrilaDex.Administration.ApplicationLayer;
using PrilaDex.Administration.ApplicationLayer.Services;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Services;
using PrilaDex.App.Interfaces;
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
using PrilaDex.PaymentNotificationSender.Interfaces;
using PrilaDex.Shell;
using PrilaDex.Users.Interfaces.Services;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The shell's start (start/Shell) without its window: container set-up and module initialisation.</summary>
    public class ShellStartTests
    {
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
        };

        /// <summary>
        /// Contracts whose registrations are checked: classes carrying WPF types, which Mono cannot load,
        /// and classes that need what nothing here implements (the accounting program's work-parameters
        /// repository that 006's plug-in asks for).
        /// </summary>
        static readonly (Type Contract, string Class)[] RegisteredOnly =
        {
            (typeof(IShellNavigator), "PrilaDex.Navigation.Interfaces.ShellNavigator"),
            (typeof(IShellNavigator2), "PrilaDex.Navigation.Interfaces.ShellNavigator"),
            (typeof(IAppNavigator), "PrilaDex.Navigation.Interfaces.ShellNavigator"),
            (typeof(IHelpOnline), "PrilaDex.Administration.Interfaces.Services.HelpOnline"),
            (typeof(ICompanyListUIService), "PrilaDex.Administration.ViewLayer.Services.CompanyListUIService"),
            (typeof(IDataNotificationsService), "PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering.DataNotificationsService"),
        };

        [Fact]
        public void ShellStart_RegistersTheProgramsClassesAndTheModulesFillTheNavigators()
        {
            var shell = new HeadlessShell(withModules: true);
            shell.Run();
            var container = shell.Container.GetContainer();

            foreach (var (contract, cls) in HostContracts)
            {
                var resolved = container.Resolve(contract);
                Assert.IsType(cls, resolved);
                Assert.Same(resolved, container.Resolve(contract));
            }
            foreach (var (contract, cls) in RegisteredOnly)
                Assert.Contains(container.Registrations, r => r.RegisteredType == contract && r.MappedToType.FullName == cls);
            Assert.Equal(5, container.Registrations.Count(r => r.RegisteredType == typeof(PrilaDex.Common.Metadata.API.Events.IDataNotificationsServicePlugin)));

            // Both modules were created and registered themselves; 007 put its four currency-storage
            // items in the navigation tree, behind their commands.
            var modules = container.Resolve<IModulesContainer>().ResolveAll<Prism.Modularity.IModule>().Select(m => m.GetType()).ToList();
            Assert.Equal(new[] { typeof(PrilaDex.FK.Api.CurrencyStorageModule.Module), typeof(PrilaDex.PaymentNotificationSender.Module) }, modules);
            var items = container.Resolve<InternalNavigationService>().Items;
            Assert.Equal(4, items.Count);
            Assert.All(items, i => Assert.Equal("Kartoteki\\Waluty\\", i.Path));
            Assert.Contains(items, i => i.Name == "Magazyn walut - stany walut" && i.Command.CanExecute(null));

            // 023 answers the card indexes' menu requests of the shell's register (its operations on
            // "Płatności" come only with a licence for "Powiadomienia").
            var register = container.Resolve<ICardIndexMenuOperationsRegister>();
            var handlers = (Delegate)typeof(CardIndexMenuOperationsRegister)
                .GetField(nameof(register.MenuOperationsNeeded), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(register);
            Assert.Contains(handlers.GetInvocationList(), h => h.Target is PrilaDex.PaymentNotificationSender.Module);
        }
    }
}
