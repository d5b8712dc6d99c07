/*
 * Code-behind that binds the dialog to the given view model and copies the typed password into it.
 * PasswordBox.Password is not a dependency property, so it cannot be bound.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.ViewLayer.Controls.DatabaseBackup;

namespace PrilaDex.Administration.ViewLayer.Controls.AuthenticationDialog
{
    /// <summary>The window that asks for the SQL Server administrator's log-on; it closes with the model's DialogResult.</summary>
    public partial class AuthenticationDialog : UserControl
    {
        private readonly AuthenticationDialogViewModel viewModel;

        public AuthenticationDialog(AuthenticationDialogViewModel viewModel)
        {
            InitializeComponent();
            // Kept for the password handler, which uses it without a null check and so needs a
            // non-null model.
            this.viewModel = viewModel;
            DataContext = viewModel;
            // The cast gives null when the model does not implement INotifyPropertyChanged, and
            // the helper then wires nothing.
            DialogResultHelper.CloseOnDialogResult(this, viewModel as INotifyPropertyChanged);
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            viewModel.Password = PasswordBox.Password;
        }
    }
}
