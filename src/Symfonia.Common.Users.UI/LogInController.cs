using System.Windows;
using PrilaDex.Common.Controls;

namespace Symfonia.Common.Users.UI
{
    /// <summary>
    /// Asks for a user name and password in a dialog and logs that user on. Login returns the
    /// dialog's result (true: confirmed, then the log-on was tried; false or null: cancelled);
    /// whether a user is logged on afterwards FLoginService tells.
    /// </summary>
    public class LogInController
    {
        public bool? Login(bool allowIntegratedAuthentication)
        {
            var credentials = new GetUserCredentials(allowIntegratedAuthentication);
            var window = new Window
            {
                Title = "Logowanie",
                Content = credentials,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            var mainWindow = System.Windows.Application.Current?.MainWindow;
            if (mainWindow != null && mainWindow.IsVisible)
                window.Owner = mainWindow;

            bool? result = window.ShowDialog();
            if (result == true)
            {
                FLoginService.LogOn(credentials.Username, new CUserPassword(credentials.Password), credentials.IntegratedSecurity);
            }
            return result;
        }
    }
}
