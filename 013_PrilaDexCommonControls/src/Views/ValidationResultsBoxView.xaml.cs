/*
 * Provides the content of a validation results dialog. When loaded, it sets its host window's
 * size, and its two action buttons close that window with a true or false dialog result.
 */
using PrilaDex.Common.ApplicationLayer.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.Views
{
    /// <summary>
    /// Interaction logic for ValidationResultsBoxView.xaml
    /// </summary>
    public partial class ValidationResultsBoxView : UserControl
    {
        public ValidationResultsBoxView(ValidationResultsBoxViewModel viewModel)
        {
            InitializeComponent();
            Loaded += view_Loaded;
        }

        void view_Loaded(object sender, RoutedEventArgs e)
        {
            Window _window = Window.GetWindow(this);
            // The window gets a fixed height of 300 while its width follows the content.
            _window.Height = 300;
            _window.SizeToContent = SizeToContent.Width;
        }

        private void ActionTrue_Click(object sender, RoutedEventArgs e)
        {
            // The result goes back to the code that showed the window as a dialog.
            Window.GetWindow(this).DialogResult = true;
            Window.GetWindow(this).Close();
        }

        private void ActionFalse_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).DialogResult = false;
            Window.GetWindow(this).Close();
        }
    }
}
