/*
 * Code-behind of the online backup account view. It builds the settings model from the online
 * backup service and forwards the typed password into it, because PasswordBox.Password cannot be
 * bound.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces.Services;

namespace PrilaDex.Administration.ViewLayer.Controls.DatabaseBackup
{
    /// <summary>The window of the online backup account.</summary>
    public partial class BackupOnlineConfig : UserControl
    {
        public BackupOnlineConfig(IOnlineBackupService onlineBackupService)
        {
            InitializeComponent();
            DataContext = ViewModelSource.Create(() => new BackupOnlineSettingsViewModel(onlineBackupService));
            DialogResultHelper.CloseOnDialogResult(this, DataContext as INotifyPropertyChanged);
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The type test skips the copy whenever DataContext holds no such model.
            if (DataContext is BackupOnlineSettingsViewModel viewModel)
            {
                viewModel.Password = PasswordBox.Password;
            }
        }
    }
}
