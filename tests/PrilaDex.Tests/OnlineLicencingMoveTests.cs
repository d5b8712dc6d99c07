using System;
using System.Windows;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Exceptions;
using PrilaDex.OnlineLicencing.SQL.Module;
using PrilaDex.Shell;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 022's licence move as the shell (start/Shell) joins it: its module registers the service and
    /// the shell's registrations give it its collaborators. No licence key exists and the program's line
    /// is not the HR one, so every job stops at the licence check.
    /// </summary>
    public class OnlineLicencingMoveTests
    {
        /// <summary>The shell's registrations and Prism 7 modules without its window (Mono has no WPF: the shell navigator is none).</summary>
        class HeadlessShell : ShellBootstrapper
        {
            public HeadlessShell() : base(new string[0]) { }

            protected override DependencyObject CreateShell() => null;

            protected override void ConfigureModuleCatalog(Prism.Modularity.IModuleCatalog moduleCatalog) => ShellContainer.AddShellModules(moduleCatalog);

            protected override void RegisterTypes(IContainerRegistry containerRegistry)
            {
                base.RegisterTypes(containerRegistry);
                ((IContainerExtension<IUnityContainer>)containerRegistry).Instance.RegisterFactory<ShellNavigator>(c => null);
            }

            protected override void OnInitialized() { }
        }

        static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() =>
        {
            var shell = new HeadlessShell();
            shell.Run();
            return shell.Container.GetContainer();
        });

        static IMoveLicencesUIService Service() => Shell.Value.Resolve<IMoveLicencesUIService>();

        [Fact]
        public void TheModulesMoveServiceAllowsNoMoveOutsideTheHRLineWithoutALicence()
        {
            var service = Service();
            Assert.IsType<MoveLicencesUIService>(service);
            Assert.False(service.CanMoveLicences);
        }

        [Fact]
        public void MovingTheLicencesIsRefusedBeforeTheTargetIdIsResetOrARegistrationSent()
        {
            var x = Assert.Throws<LicencingException>(() => Service().MoveLicences());
            Assert.Equal("LicenceMoveImpossible", x.Code);
            Assert.Null(x.InnerException);
        }
    }
}
