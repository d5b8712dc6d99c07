/*
 * A settings dialog body that builds a UserSettingsViewModel from a root category and a settings
 * service and uses it as its data context. Category selection is forwarded to the view model. Save
 * stores the settings and then closes the hosting window, while Close just closes the window. The
 * hosting window is looked up only on Loaded, so both buttons depend on the control having been
 * loaded inside a Window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.Common.Application.ViewModels.UserSettings;
using PrilaDex.Common.Interfaces.UserSettings;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Interaction logic for UserSettingsControl.xaml
    /// </summary>
    public partial class UserSettingsControl : UserControl
    {
        public UserSettingsControl(Category rootCategory, IUserSettingsService userSettingsService)
        {
            InitializeComponent();

            this.Loaded += OnLoaded;
            this.ViewModel = new UserSettingsViewModel(rootCategory, userSettingsService);

            this.DataContext = this.ViewModel;
        }

        public UserSettingsViewModel ViewModel { get; }

        private Window hostingWindow;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.hostingWindow = Window.GetWindow(this);

            // A control loaded outside any Window throws here, because the buttons need a window
            // to close.
            if (hostingWindow == null)
            {
                throw new Exception("Could not get window that hosts this control.");
            }
        }

        private void OnCategorySelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.ViewModel.OnCategorySelectionChanged(sender, e);
        }

        private void OnSaveButtonClick(object sender, RoutedEventArgs e)
        {
            // The settings are saved before the window closes, so an exception from SaveSettings
            // leaves the dialog open.
            this.ViewModel.SaveSettings();
            this.hostingWindow.Close();
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            this.hostingWindow.Close();
        }
    }
}
