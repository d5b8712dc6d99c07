using System.Windows;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Shell;
using Prism.Ioc;
using Unity;

namespace PrilaDex.Tests
{
    /// <summary>The shell's registrations without its window and modules (Mono has no WPF: the shell navigator is none).</summary>
    class HeadlessShell : ShellBootstrapper
    {
        public HeadlessShell() : base(new string[0]) { }

        protected override DependencyObject CreateShell() => null;

        protected override void ConfigureModuleCatalog(Prism.Modularity.IModuleCatalog moduleCatalog) { }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            base.RegisterTypes(containerRegistry);
            ((IContainerExtension<IUnityContainer>)containerRegistry).Instance.RegisterFactory<ShellNavigator>(c => null);
        }

        protected override void OnInitialized() { }
    }
}
