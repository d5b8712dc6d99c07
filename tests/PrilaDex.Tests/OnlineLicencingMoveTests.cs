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
        static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() =>
        {
            var shell = new HeadlessShell(withModules: true);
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
