/*
 * Lets the user choose which stock deliveries of a production order BOM item supply a requested
 * quantity, at the item's source site. The constructor loads that site's deliveries and then
 * either restores quantities from an earlier selection or spreads the requested quantity over
 * deliveries by FIFO or LIFO. DeliverySelectionTypeChanged switches the list between one row per
 * delivery and a single summed row. The backing list is shared by the constructor, the allocation
 * and the toggle.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Data;
using Symfonia.MF.Reports.Models;
using PrilaDex.Reports.Common.AsyncCommand;
using System.Threading.Tasks;

namespace PrilaDex.Manufacturing.WPF.ViewModel
{
    public class DeliverySelectionViewModel : NotifyPropertyChanged, IViewModel
    {
        private ProductionOrderBOM _selectedItem;
        private ObservableCollection<ProductionInventoryDelivery> _productionInventoryDeliveries;
        private ObservableCollection<ProductionInventoryDelivery> _cachedDeliveries;
        private ProductionInventoryDelivery _quantityReservation;

        public ProductionOrderBOM SelectedItem
        {
            get => _selectedItem;
            set { _selectedItem = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Starts true, so the view opens with one row per delivery.
        /// </summary>
        private bool _withDeliverySelection = true;
        public bool WithDeliverySelection
        {
            get => _withDeliverySelection;
            set
            {
                _withDeliverySelection = value;
                OnPropertyChanged();
                // The description is derived from this flag, so bindings to it must be told to
                // refresh too.
                OnPropertyChanged("DeliverySelectionTypeDescription");
            }
        }

        public DeliverySelectionViewModel(ProductionOrderBOM selectedItem, decimal qtyToGet, List<ProductionInventoryDelivery> inventoryDeliveries)
        {
            SelectedItem = selectedItem;

            // Null means there is no earlier selection, which makes the constructor allocate from
            // qtyToGet instead of restoring quantities.
            var selectedDeliveries = inventoryDeliveries != null ? new ObservableCollection<ProductionInventoryDelivery>(inventoryDeliveries) : null;
            ProductionInventoryDeliveries = Inventory.GetItemDeliveriesDetails(selectedItem.Session, selectedItem.Item.HMID, selectedItem.SourceSite.ID).ToObservableCollection();

            if (selectedDeliveries != null)
            {
                foreach (var InventoryDelivery in selectedDeliveries)
                {
                    // Matching is by ID: entries of the earlier selection that are no longer in
                    // stock are skipped, and freshly loaded deliveries it does not mention keep
                    // their loaded QTYToGet.
                    var item = ProductionInventoryDeliveries.FirstOrDefault(c => c.ID == InventoryDelivery.ID);
                    if (item != null)
                        item.QTYToGet = InventoryDelivery.QTYToGet;
                }
            }
            else
            {
                CalculateQuantities(qtyToGet, SelectedItem.Item.IsLifoMethod);
            }

            QuantityReservation = Inventory.GetItemQuantityReservation(selectedItem.Session, selectedItem.Item.HMID, selectedItem.SourceSite.ID);

            DeliverySelectionTypeChangedCommand = new AwaitableCommand(DeliverySelectionTypeChanged, false);
        }

        public ProductionInventoryDelivery QuantityReservation
        {
            get => _quantityReservation;
            set
            {
                _quantityReservation = value;
                OnPropertyChanged();
            }
        }

        public string DeliverySelectionTypeDescription
        {
            // Shows the quantity-only label when the flag is off and the per-delivery label when
            // it is on.
            get => !WithDeliverySelection ? "Ilościowa" : "Z wskazaniem dostaw";
        }

        public string IsFifoMethodDescription
        {
            get => !SelectedItem.Item.IsLifoMethod ? "FIFO" : "LIFO";
        }

        public ObservableCollection<ProductionInventoryDelivery> ProductionInventoryDeliveries
        {
            // Sorts on every read, newest delivery date first, and returns a new collection rather
            // than the field itself.
            get => _productionInventoryDeliveries.OrderByDescending(c => c.DeliveryDate).ToObservableCollection();
            set
            {
                _productionInventoryDeliveries = value;
                OnPropertyChanged();
            }
        }

        public string ItemName
        {
            get => SelectedItem.Item.ItemName ?? "";
        }

        public string ItemCode
        {
            get => SelectedItem.Item.ItemCode ?? "";
        }

        public AwaitableCommand DeliverySelectionTypeChangedCommand { get; }

        /// <summary>
        /// Greedy allocation: oldest delivery first for FIFO, newest first for LIFO. Each delivery
        /// is filled up to QTYAvailable until the remainder no longer covers one. For example, 10
        /// over deliveries with 4, 5 and 3 available gives 4, 5 and 1.
        /// </summary>
        private void CalculateQuantities(decimal qtyToGet, bool lifoMethod)
        {
            var productionInventoryDeliveries = lifoMethod ? ProductionInventoryDeliveries.OrderByDescending(c => c.DeliveryDate) : ProductionInventoryDeliveries.OrderBy(c => c.DeliveryDate);
            foreach (var delivery in productionInventoryDeliveries)
            {
                // When the remainder equals QTYAvailable, the whole delivery is taken and the loop
                // goes on with zero left. The next delivery with stock then gets 0.
                if (qtyToGet >= delivery.QTYAvailable)
                {
                    delivery.QTYToGet = delivery.QTYAvailable;
                    qtyToGet -= delivery.QTYAvailable;
                }
                else
                {
                    delivery.QTYToGet = qtyToGet;
                    // Deliveries after this point keep whatever QTYToGet they already had. A
                    // remainder larger than the total stock is dropped without notice.
                    break;
                }
            }
        }

        /// <summary>
        /// Runs after the mode flag has changed, so the flag already holds the new mode.
        /// </summary>
        private Task DeliverySelectionTypeChanged(object arg)
        {
            if (WithDeliverySelection)
            {
                // Snapshots the current rows, which may be the single summed row, so the total to
                // take carries over into the reloaded list.
                _cachedDeliveries = ProductionInventoryDeliveries.ToObservableCollection();
                ProductionInventoryDeliveries = Inventory.GetItemDeliveriesDetails(SelectedItem.Session, SelectedItem.Item.HMID, SelectedItem.SourceSite.ID).ToObservableCollection();
                QuantityReservation = Inventory.GetItemQuantityReservation(SelectedItem.Session, SelectedItem.Item.HMID, SelectedItem.SourceSite.ID);
                CalculateQuantities(_cachedDeliveries.Sum(c => c.QTYToGet), SelectedItem.Item.IsLifoMethod);

                // The setter above raised its notification before CalculateQuantities wrote the
                // quantities, so bindings are told again.
                OnPropertyChanged("ProductionInventoryDeliveries");
            }
            else
            {
                _cachedDeliveries = ProductionInventoryDeliveries.ToObservableCollection();
                // With no deliveries there is nothing to sum, and the list stays empty.
                if (ProductionInventoryDeliveries.Count == 0)
                    return Task.CompletedTask;

                // Replaces all rows with one unsaved summary row. For example, rows with 4
                // available / 2 to get and 5 / 5 become one row with 9 / 7.
                ProductionInventoryDeliveries = new ObservableCollection<ProductionInventoryDelivery>
            {
                new ProductionInventoryDelivery(SelectedItem.Session)
                {
                    DeliveryCode = "",
                    Item = SelectedItem.Item,
                    QTYAvailable = _cachedDeliveries.Sum(c => c.QTYAvailable),
                    QTYToGet = _cachedDeliveries.Sum(c => c.QTYToGet)
                }
            };
            }
            return Task.CompletedTask;
        }

    }

}
