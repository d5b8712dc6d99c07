using System.Windows;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Shell;
using Prism.Ioc;
using Unity;

namespace PrilaDex.Tests
{
    /// <summary>
    /// The shell's registrations without its window (Mono has no WPF: the shell navigator is none, a user answers the
    /// metadata forms' window, FormUser), and without
    /// modules or with the shell's Prism 7 ones (003's Prism 4 ones build WPF menu items, which Mono cannot).
    /// </summary>
    class HeadlessShell : ShellBootstrapper
    {
        private readonly bool withModules;

        public HeadlessShell(bool withModules = false) : base(new string[0]) { this.withModules = withModules; }

        protected override DependencyObject CreateShell() => null;

        protected override void ConfigureModuleCatalog(Prism.Modularity.IModuleCatalog moduleCatalog)
        {
            if (withModules)
                ShellContainer.AddShellModules(moduleCatalog);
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
