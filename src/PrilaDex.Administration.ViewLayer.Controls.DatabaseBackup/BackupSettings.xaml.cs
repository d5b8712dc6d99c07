/*
 * Code-behind of the backup settings view. It creates its model from the settings service and
 * closes the window once the model sets DialogResult.
 */
using System.ComponentModel;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces.Services;

namespace PrilaDex.Administration.ViewLayer.Controls.DatabaseBackup
{
    /// <summary>The window of the backup settings.</summary>
    public partial class BackupSettings : UserControl
    {
        public BackupSettings(IBackupSettingsService backupSettingsService)
        {
            InitializeComponent();
            // The proxy created here raises PropertyChanged, which the helper listens to.
            DataContext = ViewModelSource.Create(() => new BackupSettingsViewModel(backupSettingsService));
            DialogResultHelper.CloseOnDialogResult(this, DataContext as INotifyPropertyChanged);
        }
    }
}
