/*
 * Hosts the database restore view. The constructor builds the restore view model from the given
 * services and company details, makes it the DataContext and ties the control's closing to it.
 * After that, both the close check and the password box go through that same model.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Administration.ViewLayer.Controls.DatabaseBackup
{
    /// <summary>The window that restores the company database from a backup file.</summary>
    public partial class RestoreDatabase : UserControl, IAskBeforeClose
    {
        public RestoreDatabase(IDBAdministrator dbAdmin, IDBAdmin serverAdmin, IOnlineBackupService onlineService, IHelpOnline helpService,
            string shortCompanyName, string companyNIP, string backupDirectory, string backupName, string productName)
        {
            InitializeComponent();
            DataContext = ViewModelSource.Create(() => new RestoreDatabaseViewModel(dbAdmin, serverAdmin, onlineService, helpService,
                shortCompanyName, companyNIP, backupDirectory, backupName, productName));
            // This runs after DataContext is set because it is handed the model that DataContext
            // now holds.
            DialogResultHelper.CloseOnDialogResult(this, DataContext as INotifyPropertyChanged);
        }

        /// <summary>
        /// ViewModelSource.Create returns a generated subclass of RestoreDatabaseViewModel, so this
        /// cast succeeds. It yields null only if DataContext has been replaced by another kind of
        /// object.
        /// </summary>
        private RestoreDatabaseViewModel ViewModel => DataContext as RestoreDatabaseViewModel;

        /// <summary>A running restore keeps the window open.</summary>
        public bool CanClose() => ViewModel == null || ViewModel.CanClose();

        /// <summary>
        /// PasswordBox.Password is not a dependency property in WPF and cannot be bound, so each
        /// edit is copied to the model by hand.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.UserPassword = PasswordBox.Password;
            }
        }
    }
}
