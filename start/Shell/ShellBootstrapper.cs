using System.Windows;
using PrilaDex.Common.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Unity;

namespace PrilaDex.Shell
{
    /// <summary>
    /// The shell's Prism bootstrapper on the one Unity 5 container: the registrations and modules of
    /// <see cref="ShellContainer"/>, then the main window, then the launch flow.
    /// </summary>
    public class ShellBootstrapper : PrismBootstrapper
    {
        private readonly string[] args;

        public ShellBootstrapper(string[] args)
        {
            this.args = args;
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry) =>
            ShellContainer.RegisterTypes(((IContainerExtension<IUnityContainer>)containerRegistry).Instance);

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog) => ShellContainer.ConfigureModules(moduleCatalog);

        protected override DependencyObject CreateShell() => new MainWindow();

        /// <summary>
        /// The application takes its modules (FApplication.AcceptModules: what needs the company waits for the instance,
        /// which the launch flow enters once a company is open); those that registered with the modules container
        /// finish once all are initialised. 006's arrangement watch (BasUpdateService) then listens to the changes.
        /// </summary>
        protected override void InitializeModules()
        {
            Symfonia.Common.Application.FApplication.AcceptModules();
            base.InitializeModules();
            foreach (var module in Container.Resolve<IModulesContainer>().ResolveAll<IPostInitializableModule>())
                module.PostInitialize();
            Container.Resolve<PrilaDex.FK.Api.Interfaces.Services.IBasUpdateService>();
        }

        /// <summary>The modules that registered with the modules container take their leave as the program ends.</summary>
        public void DeinitializeModules()
        {
            foreach (var module in Container.Resolve<IModulesContainer>().ResolveAll<IDeinitializableModule>())
                module.Deinitialize();
        }

        /// <summary>The main window stays hidden until the launch flow shows it (ShowMainFrame).</summary>
        protected override void OnInitialized()
        {
            var container = Container.GetContainer();
            Symfonia.Common.Defs.FServiceLocator.Current = container;
            var mainWindow = (MainWindow)Shell;
            mainWindow.Attach(container);
            Application.Current.MainWindow = mainWindow;
            // The change log is polled from the opening of a company database (the launch flow's) on.
            container.Resolve<PrilaDex.Handel.ApplicationLayer.Services.BasUpdateService>();
            container.Resolve<LaunchFlow>().Start(mainWindow, args);
        }
    }
}
