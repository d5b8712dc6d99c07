using System.Windows;

namespace PrilaDex.Shell
{
    /// <summary>The shell's application: runs the bootstrapper with the command line (SERVER=...;DATABASE=...).</summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new ShellBootstrapper(e.Args).Run();
        }
    }
}
