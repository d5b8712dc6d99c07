using System.Windows;

namespace PrilaDex.Shell
{
    /// <summary>The shell's application: runs the bootstrapper with the command line (SERVER=...;DATABASE=...).</summary>
    public partial class App : Application
    {
        private ShellBootstrapper bootstrapper;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            bootstrapper = new ShellBootstrapper(e.Args);
            bootstrapper.Run();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            bootstrapper?.DeinitializeModules();
            base.OnExit(e);
        }
    }
}
