/*
 * Hosts the backup screen as a WPF control whose data context is a DevExpress-generated view model
 * built from the injected services and company and user values; closing is left to that view
 * model.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Administration.ViewLayer
{
    /// <summary>
    /// Interaction logic for BackupNavigation.xaml
    /// </summary>
    public partial class BackupNavigation : UserControl, IAskBeforeClose
    {


        /// <summary>
        /// Chains to the parameterless constructor so the XAML is loaded before the data context is
        /// set.
        /// </summary>
        public BackupNavigation(IDBAdministrator dbAdmin, IOnlineBackupService onlineService, IHelpOnline helpService, IBackupSettingsService settingsService, string shortCompanyName, string companyNIP, string currentUser, string backupDirectory, string productName, Action runOnBackupSucceded, Action runOnBackupOnlineSucceded)
            :this()
        {
            // ViewModelSource.Create returns a generated subclass of BackupNavigationViewModel, so
            // the cast in CanClose still matches it.
            this.DataContext = ViewModelSource.Create(() => new BackupNavigationViewModel(dbAdmin, onlineService, helpService, settingsService, shortCompanyName, companyNIP, currentUser, backupDirectory, productName, runOnBackupSucceded, runOnBackupOnlineSucceded));
        }

        public BackupNavigation()
        {
            InitializeComponent();
        }

        public bool CanClose()
        {
            var dataContext = this.DataContext as BackupNavigationViewModel;
            // With no view model attached, as after the parameterless constructor, closing is
            // allowed.
            return dataContext is null || dataContext.CanClose();
        }
    }
}
