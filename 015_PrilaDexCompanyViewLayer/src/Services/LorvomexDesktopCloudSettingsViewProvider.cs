/*
 * Opens the cloud settings screen on demand. ShowWindow has the controls factory create a new
 * LorvomexDesktopCloudSettingsControl on each call and hands it to the shell navigator as a window
 * with a fixed Polish title.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Wpf.Interfaces;
using PrilaDex.Company.Interfaces;
using PrilaDex.Company.ViewLayer.Controls;

namespace PrilaDex.Company.ViewLayer.Services;

public class LorvomexDesktopCloudSettingsViewProvider : ILorvomexDesktopCloudSettingsViewProvider
{
    private readonly IShellNavigator _shellNavigator;
    private readonly IControlsFactory _controlsFactory;

    public LorvomexDesktopCloudSettingsViewProvider(IShellNavigator shellNavigator, IControlsFactory controlsFactory)
    {
        _shellNavigator = shellNavigator;
        _controlsFactory = controlsFactory;
    }

    public void ShowWindow()
    {
        var view = _controlsFactory.Create<LorvomexDesktopCloudSettingsControl>();

        _shellNavigator.ShowWindow(view, "Skonfiguruj Chmurę Symfonii");
    }
}
