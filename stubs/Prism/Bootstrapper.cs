// Stand-in for Prism 7+ start-up (namespace Prism): the bootstrapper that builds the container,
// registers what modules need, creates the shell and initialises the modules in dependency order.
using System;
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }
        event EventHandler IsActiveChanged;
    }

    public abstract class PrismBootstrapperBase
    {
        public IContainerExtension Container { get; private set; }
        protected DependencyObject Shell { get; private set; }

        public void Run()
        {
            Container = CreateContainerExtension();
            RegisterRequiredTypes(Container);
            RegisterTypes(Container);
            ConfigureModuleCatalog(Container.Resolve<IModuleCatalog>());
            var shell = CreateShell();
            if (shell != null)
            {
                Shell = shell;
                InitializeShell(shell);
            }
            InitializeModules();
            OnInitialized();
        }

        protected abstract IContainerExtension CreateContainerExtension();
        protected abstract DependencyObject CreateShell();
        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            // One aggregator and one logger serve the modules of both Prism generations.
            var aggregator = new Microsoft.Practices.Prism.Events.EventAggregator();
            containerRegistry.RegisterInstance<IEventAggregator>(aggregator);
            containerRegistry.RegisterInstance<Microsoft.Practices.Prism.Events.IEventAggregator>(aggregator);
            containerRegistry.RegisterInstance<Microsoft.Practices.Prism.Logging.ILoggerFacade>(new Microsoft.Practices.Prism.Logging.TextLogger());
            containerRegistry.RegisterInstance<IModuleCatalog>(new ModuleCatalog());
            containerRegistry.RegisterSingleton<IModuleManager, ModuleManager>();
        }

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        protected virtual void InitializeShell(DependencyObject shell)
        {
        }

        protected virtual void InitializeModules() => Container.Resolve<IModuleManager>().Run();

        protected virtual void OnInitialized()
        {
            if (Shell != null) ShowShell();
        }

        // Kept apart so that a start without a shell never loads the WPF window types.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowShell() => (Shell as Window)?.Show();
    }
}
