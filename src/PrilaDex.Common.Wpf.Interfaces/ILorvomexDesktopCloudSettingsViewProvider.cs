/*
 * Declares a provider with one operation, ShowWindow, taking and returning nothing.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Wpf.Interfaces;
using PrilaDex.Company.Interfaces;

namespace PrilaDex.Common.Wpf.Interfaces
{
    public interface ILorvomexDesktopCloudSettingsViewProvider
    {
        void ShowWindow();
    }
}
