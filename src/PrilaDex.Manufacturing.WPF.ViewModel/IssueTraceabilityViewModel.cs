using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PrilaDex.Common.Wpf.Commands;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.WPF.Services;

namespace PrilaDex.Manufacturing.WPF.ViewModel
{
    /// <summary>
    /// Issue of an order's materials with detailed delivery control: the material lines that still
    /// have a quantity to take; for the chosen line the user picks the deliveries
    /// (DeliverySelectionService) and an issue document is made for them
    /// (ProductionOrder.MakeIssueStockDocForDelivery), after which the order window's stock list is refreshed.
    /// </summary>
    public class IssueTraceabilityViewModel : INotifyPropertyChanged
    {
        private readonly Core.Business.ProductionOrder order;
        private readonly Action refreshStockDocs;
        private ProductionOrderBOM selectedMaterial;

        public IssueTraceabilityViewModel(Core.Business.ProductionOrder order, Action refreshStockDocs)
        {
            this.order = order;
            this.refreshStockDocs = refreshStockDocs;
            IssueCommand = new RelayCommand(_ => Issue(), _ => SelectedMaterial != null);
            LoadMaterials();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title => "Szczegółowa kontrola dostaw - zlecenie " + order.DocNumber;

        /// <summary>The order's material lines with a quantity still to take from stock.</summary>
        public ObservableCollection<ProductionOrderBOM> Materials { get; } = new ObservableCollection<ProductionOrderBOM>();

        public ProductionOrderBOM SelectedMaterial
        {
            get => selectedMaterial;
            set { selectedMaterial = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedMaterial))); }
        }

        public ICommand IssueCommand { get; }

        private void LoadMaterials()
        {
            Materials.Clear();
            foreach (var bom in order.ProductionOrderBOMs.Where(b => b.QTYRequiredToGet > 0))
                Materials.Add(bom);
        }

        private void Issue()
        {
            var bom = SelectedMaterial;
            var deliveries = DeliverySelectionService.SelectDeliveriesForRw(bom, bom.QTYRequiredToGet, bom.ProductionInventoryDeliveries);
            if (deliveries == null || deliveries.Count == 0)
                return;
            try
            {
                if (!order.MakeIssueStockDocForDelivery(bom, deliveries) && !string.IsNullOrEmpty(order.ValidationMessage))
                    MessageBox.Show(order.ValidationMessage, "Uwaga", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Błąd", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            refreshStockDocs?.Invoke();
            LoadMaterials();
        }
    }
}
