/*
 * Configures a Prism bootstrapper on Unity that creates no shell window, since CreateShell returns
 * null. The application's scripting and document services are registered in ConfigureContainer,
 * which runs after base initialization. RegisterTypes stays empty, so these registrations are not
 * made during Prism's own registration phase. Anything resolving these services must therefore run
 * after OnInitialized.
 */
using System.Diagnostics;
using System.Windows;
using Prism.Ioc;
using Prism.Unity;
using Symfonia.Common;
using Unity;
using Unity.Lifetime;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services;
using PrilaDex.Common.Platform.Scripting.Base.Services;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.References;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting;
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.DependencyContainer
{
    public class ServiceContainer : PrismBootstrapper
    {
        private TraceSource traceSource = new TraceSource("Forte.Manufacturing");

        protected override DependencyObject CreateShell()
        {
            return null;
        }

        protected override void InitializeModules()
        {
            base.InitializeModules();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            ConfigureContainer();
        }

        protected void ConfigureContainer()
        {
            // GetContainer exposes the underlying Unity container, so Unity's RegisterType and
            // lifetime managers can be used directly.
            var container = Container.GetContainer();

            // These are registered without a lifetime manager, which in Unity means a new
            // ScriptProvider instance on each resolve.
            container.RegisterType<ScriptProvider<IOrderScript>>();
            container.RegisterType<ScriptProvider<IReceiptScript>>();
            container.RegisterType<ScriptProvider<IPlanScript>>();
            container.RegisterType<ScriptProvider<IScheduleScript>>();
            container.RegisterType<ScriptProvider<ICommonScript>>();

            // ContainerControlledLifetimeManager makes each of these services a single instance
            // shared by every resolve from this container.
            container.RegisterType<IScriptingService, ScriptingService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IDocumentPreparationService, DocumentPreparationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IScriptingReferencesService, ScriptingReferencesService>(new ContainerControlledLifetimeManager());
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
