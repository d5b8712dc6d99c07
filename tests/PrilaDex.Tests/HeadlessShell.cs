using System;
using System.Windows;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Shell;
using Prism.Ioc;
using Unity;

namespace PrilaDex.Tests
{
    /// <summary>
    /// The shell's registrations without its window (Mono has no WPF: the shell navigator is none, a user answers the
    /// metadata forms' window, FormUser), and without modules or with the shell's real module list
    /// (ShellContainer.ConfigureModules). Under Mono that list stops where
    /// it names 003's first module that holds a WPF field (ContactsSQLModule's menu item): the shell's modules listed
    /// before it are initialised, and <see cref="ModuleListStop"/> tells the stop.
    /// </summary>
    class HeadlessShell : ShellBootstrapper
    {
        private readonly bool withModules;

        public HeadlessShell(bool withModules = false) : base(new string[0]) { this.withModules = withModules; }

        public TypeLoadException ModuleListStop { get; private set; }

        protected override DependencyObject CreateShell() => null;

        protected override void ConfigureModuleCatalog(Prism.Modularity.IModuleCatalog moduleCatalog)
        {
            if (!withModules)
                return;
            try
            {
                base.ConfigureModuleCatalog(moduleCatalog);
            }
            catch (TypeLoadException e)
            {
                ModuleListStop = e;
            }
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            base.RegisterTypes(containerRegistry);
            ((IContainerExtension<IUnityContainer>)containerRegistry).Instance.RegisterFactory<ShellNavigator>(c => null);
            ((IContainerExtension<IUnityContainer>)containerRegistry).Instance.RegisterType<PrilaDex.Common.Metadata.API.Services.IPopupUIService, FormUser>();
        }

        protected override void OnInitialized() { }
    }
}
