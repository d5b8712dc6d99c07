using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PrilaDex.Company.ApplicationLayer.ViewModel;

namespace PrilaDex.Company.ViewLayer.Controls
{
    /// <summary>
    /// The cloud settings window: the company key page and the KSeF authentication page on the
    /// settings view model, with the disconnect-from-cloud button. The view model loads its state
    /// when the window opens and stops its agent checks when it closes.
    /// </summary>
    public class LorvomexDesktopCloudSettingsControl : UserControl
    {
        public LorvomexDesktopCloudSettingsControl(LorvomexDesktopCloudSettingsViewModel viewModel)
        {
            DataContext = viewModel;
            Loaded += (s, e) => viewModel.OnLoadedCommand.Execute(null);
            Unloaded += (s, e) => viewModel.OnUnloadedCommand.Execute(null);

            var tabs = new TabControl();
            tabs.Items.Add(new TabItem { Header = "Klucz Firmy", Content = new CompanyKeyView() });
            tabs.Items.Add(new TabItem { Header = "KSeF", Content = new KsefAuthenticationView() });

            var disconnect = new Button { Content = "Rozłącz z chmurą", HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(5) };
            disconnect.SetBinding(Button.CommandProperty, new Binding(nameof(LorvomexDesktopCloudSettingsViewModel.DisconnectFromCloudCommand)));

            var panel = new DockPanel();
            DockPanel.SetDock(disconnect, Dock.Bottom);
            panel.Children.Add(disconnect);
            panel.Children.Add(tabs);
            Content = panel;
        }
    }
}
