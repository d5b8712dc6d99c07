/*
 * Hosts the log-on view over a view model it is given. It sets the window title and size, makes
 * the model the DataContext and ties closing to it. It then routes the Loaded event, the password
 * box's key and focus events and each password edit to the model.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.ViewLayer.Controls.DatabaseBackup;
using PrilaDex.App.Interfaces;
using Symfonia.Common.Resources;

namespace PrilaDex.Administration.ViewLayer.Controls.Login
{
    /// <summary>The log-on window of the launch flow; it closes with the model's DialogResult.</summary>
    public partial class LogIn : UserControl, IHasControlParams
    {
        private readonly LogInViewModel viewModel;

        public LogIn(LogInViewModel viewModel)
        {
            // The title is the module name combined with the company name, and the window has a
            // fixed size of 420 by 230.
            ControlParams = new ControlParams(FResources.GetModuleNameWithCompanyName(FResources.ModuleName), new Size(420, 230));
            InitializeComponent();
            // The model is also kept in a field because PasswordChanged uses it directly rather
            // than reading DataContext.
            this.viewModel = viewModel;
            DataContext = viewModel;
            DialogResultHelper.CloseOnDialogResult(this, viewModel as INotifyPropertyChanged);
            // Loaded lets the model act once the view is in the visual tree.
            Loaded += (s, e) => viewModel.ControlLoaded(e);
            PasswordBox.KeyDown += (s, e) => viewModel.PasswordBoxEditKeyDown(e);
            PasswordBox.GotFocus += (s, e) => viewModel.PasswordBoxEditGotFocus(e);
            PasswordBox.LostFocus += (s, e) => viewModel.PasswordBoxEditLostFocus(e);
        }

        public ControlParams ControlParams { get; protected set; }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The password cannot be bound in WPF, so every edit is pushed to the model.
            viewModel.Password = PasswordBox.Password;
        }
    }
}
