/*
 * Code-behind for a delivery selection dialog. It shows the selected item's source site code once
 * the window loads, and it lets the user drag the borderless window with the left mouse button. On
 * load it focuses the first cell of the grid. It turns a blanked quantity cell into zero, and it
 * closes with a true dialog result only when the summed quantities to fetch do not exceed the
 * item's current stock.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using PrilaDex.Manufacturing.WPF.ViewModel;
using DevExpress.Xpf.Grid;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.WPF.Views
{
    public partial class DeliverySelectionView
    {
        public DeliverySelectionView()
        {
            InitializeComponent();
            Window.Loaded += Window_Loaded;
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DeliverySelectionViewModel viewModel = this.DataContext as DeliverySelectionViewModel;

            if (viewModel != null)
            {
                // Runs only when the DataContext is a DeliverySelectionViewModel, so the site code
                // comes from the item already selected in the view model.
                Site.Text = viewModel.SelectedItem.SourceSite.SiteCode;
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left) DragMove();
        }

        private void Cancel(object sender, ItemClickEventArgs e)
        {
            this.DialogResult = false;
        }
        private void Accept(object sender, ItemClickEventArgs e)
        {
            DeliverySelectionViewModel viewModel = this.DataContext as DeliverySelectionViewModel;

            // With no view model there is nothing to check, so the dialog is accepted.
            if (viewModel != null)
            {
                // Example: rows asking for 3 and 4 sum to 7; against a current stock of 5 the
                // message is shown and the dialog stays open, while a stock of 7 or more lets it
                // close.
                if (viewModel.ProductionInventoryDeliveries.Sum(c => c.QTYToGet) > viewModel.SelectedItem.CurrentStock)
                {
                    MessageBox.Show("Ilość do pobrania jest większa od stanu handlowego.");
                    return;
                }
            }

            this.DialogResult = true;
        }

        private void GridColumn_OnValidate(object sender, GridCellValidationEventArgs e)
        {
            ProductionInventoryDelivery productionInventoryDelivery = e.Row as ProductionInventoryDelivery;

            if (productionInventoryDelivery != null)
            {
                // A cleared cell (null or empty value) sets the row's quantity to zero rather than
                // leaving the previous number in place.
                if (string.IsNullOrEmpty(e.Value?.ToString()))
                {
                    productionInventoryDelivery.QTYToGet = 0;
                }
            }
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Puts the cursor on the first column of the first row so the user can type
                // quantities at once.
                grid.CurrentColumn = grid.Columns[0];
                TableView.FocusedRowHandle = 0;
            }
            catch 
            {
            }
        }
    }
}
