/*
 * Shows a form bound to a CompanyAddRangeViewModel inside a window and closes that window with
 * true from one button and false from the other. The view model stays reachable through the public
 * ViewModel field.
 */
using PrilaDex.Company.ApplicationLayer.ViewModel;
using PrilaDex.Company.ViewLayer.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Company.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for CompanyAddRangeView.xaml
    /// </summary>
    public partial class CompanyAddRangeView : UserControl
    {
        public CompanyAddRangeViewModel ViewModel;
        public CompanyAddRangeView(CompanyAddRangeViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;

            this.DataContext = ViewModel;

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            WindowHelper.CloseParentWindow(this, true);
           
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            WindowHelper.CloseParentWindow(this, false);
        }
    }
}
