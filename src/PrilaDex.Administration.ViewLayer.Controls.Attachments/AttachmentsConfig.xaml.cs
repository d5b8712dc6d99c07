/*
 * Code-behind of the attachments settings view. It builds its view model through DevExpress
 * ViewModelSource, closes the host window when the model sets DialogResult, and asks the model
 * whether the window may close.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Controls.DatabaseBackup;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Administration.ViewLayer.Controls.Attachments
{
    /// <summary>The window of the attachments settings of the company.</summary>
    public partial class AttachmentsConfig : UserControl, IAskBeforeClose
    {
        public AttachmentsConfig(IDBAdministrator dbAdmin, IAttachmentsConfigSettingsService configSettingsService, IHelpOnline helpService, string shortCompanyName, string productName)
        {
            InitializeComponent();
            // ViewModelSource.Create makes a generated proxy of the model that raises
            // PropertyChanged, which the helper on the next line listens to.
            DataContext = ViewModelSource.Create(() => new AttachmentsConfigViewModel(dbAdmin, configSettingsService, helpService, shortCompanyName, productName));
            DialogResultHelper.CloseOnDialogResult(this, DataContext as INotifyPropertyChanged);
        }

        /// <summary>
        /// Null when DataContext holds another type; both members below check for that.
        /// </summary>
        private AttachmentsConfigViewModel ViewModel => DataContext as AttachmentsConfigViewModel;

        /// <summary>A running save keeps the window open.</summary>
        public bool CanClose() => ViewModel == null || ViewModel.CanClose();

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Passes the view itself to the model once it is loaded; nothing happens when no model
            // is set.
            ViewModel?.UserControlLoaded(this);
        }
    }
}
