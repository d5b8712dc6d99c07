/*
 * Lets the user choose which stock deliveries of an item supply an inventory transfer, at a
 * production site passed in by the caller rather than one taken from the transfer. The constructor
 * stores the site, loads its deliveries and either restores an earlier selection or allocates the
 * requested quantity by FIFO or LIFO. A toggle command then switches between one row per delivery
 * and a single summed row. The delivery lookups, the reservation lookup and the reload on toggle
 * all use the stored site's ID.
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
using PrilaDex.Manufacturing.Core;

namespace PrilaDex.Manufacturing.WPF.ViewModel
{
    public class InventoryTransferDeliverySelectionViewModel : NotifyPropertyChanged, IViewModel
    {
        private ProductionInventoryTransfer _selectedItem;
        private ObservableCollection<ProductionInventoryDelivery> _productionInventoryDeliveries;
        private ObservableCollection<ProductionInventoryDelivery> _cachedDeliveries;
        private ProductionInventoryDelivery _quantityReservation;
        private ProductionSites _productionSites;

        public ProductionInventoryTransfer SelectedItem
        {
            get => _selectedItem;
            set { _selectedItem = value; OnPropertyChanged(); }
        }

        public ProductionSites ProductionSites
        {
            get => _productionSites;
            set { _productionSites = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Defaults to per-delivery mode. Setting it also refreshes the derived description.
        /// </summary>
        private bool _withDeliverySelection = true;
        public bool WithDeliverySelection
        {
            get => _withDeliverySelection;
            set
            {
                _withDeliverySelection = value;
                OnPropertyChanged();
                OnPropertyChanged("DeliverySelectionTypeDescription");
            }
        }

        public InventoryTransferDeliverySelectionViewModel(ProductionInventoryTransfer selectedItem, decimal qtyToGet, List<ProductionInventoryDelivery> inventoryDeliveries, ProductionSites productionSites)
        {
            SelectedItem = selectedItem;
            // Must be set before the lookups below, which read ProductionSites.ID.
            ProductionSites = productionSites;

            // A null list means no earlier choice was passed, so quantities are allocated from
            // qtyToGet instead.
            var selectedDeliveries = inventoryDeliveries != null ? new ObservableCollection<ProductionInventoryDelivery>(inventoryDeliveries) : null;
            ProductionInventoryDeliveries = Inventory.GetItemDeliveriesDetails(selectedItem.Session, selectedItem.Item.HMID, ProductionSites.ID).ToObservableCollection();

            if (selectedDeliveries != null)
            {
                foreach (var InventoryDelivery in selectedDeliveries)
                {
                    // Restores quantities by delivery ID. Earlier entries missing from the fresh
                    // stock list are skipped.
                    var item = ProductionInventoryDeliveries.FirstOrDefault(c => c.ID == InventoryDelivery.ID);
                    if (item != null)
                        item.QTYToGet = InventoryDelivery.QTYToGet;
                }
            }
            else
            {
                CalculateQuantities(qtyToGet, SelectedItem.Item.IsLifoMethod);
            }

            // Loaded as a single delivery-shaped object for the same item and site.
            QuantityReservation = Inventory.GetItemQuantityReservation(selectedItem.Session, selectedItem.Item.HMID, ProductionSites.ID);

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
            get => !WithDeliverySelection ? "Ilościowa" : "Z wskazaniem dostaw";
        }

        public string IsFifoMethodDescription
        {
            get => !SelectedItem.Item.IsLifoMethod ? "FIFO" : "LIFO";
        }

        public ObservableCollection<ProductionInventoryDelivery> ProductionInventoryDeliveries
        {
            // A newly sorted collection, newest delivery date first, is built on each read.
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

        public string ItemUom
        {
            get => SelectedItem.Item.UoM ?? "";
        }

        public AwaitableCommand DeliverySelectionTypeChangedCommand { get; }

        /// <summary>
        /// Walks deliveries from oldest (FIFO) or newest (LIFO) and takes each one whole while the
        /// remainder covers it. For example, 7 over deliveries with 3, 3 and 3 available gives 3, 3
        /// and 1.
        /// </summary>
        private void CalculateQuantities(decimal qtyToGet, bool lifoMethod)
        {
            var productionInventoryDeliveries = lifoMethod ? ProductionInventoryDeliveries.OrderByDescending(c => c.DeliveryDate) : ProductionInventoryDeliveries.OrderBy(c => c.DeliveryDate);
            foreach (var delivery in productionInventoryDeliveries)
            {
                // An exact match takes the whole delivery and leaves zero, so the next delivery
                // with stock is set to 0 before the loop stops.
                if (qtyToGet >= delivery.QTYAvailable)
                {
                    delivery.QTYToGet = delivery.QTYAvailable;
                    qtyToGet -= delivery.QTYAvailable;
                }
                else
                {
                    delivery.QTYToGet = qtyToGet;
                    // Later deliveries are left with their previous QTYToGet. If the request
                    // exceeds all stock, every delivery is filled and the excess is lost.
                    break;
                }
            }
        }

        private Task DeliverySelectionTypeChanged(object arg)
        {
            // Back in per-delivery mode: the stock is reloaded, and the total chosen before the
            // switch is re-spread by FIFO or LIFO.
            if (WithDeliverySelection)
            {
                _cachedDeliveries = ProductionInventoryDeliveries.ToObservableCollection();
                ProductionInventoryDeliveries = Inventory.GetItemDeliveriesDetails(SelectedItem.Session, SelectedItem.Item.HMID, ProductionSites.ID).ToObservableCollection();
                QuantityReservation = Inventory.GetItemQuantityReservation(SelectedItem.Session, SelectedItem.Item.HMID, ProductionSites.ID);
                // The sum comes from the snapshot, so quantities typed into the summed row carry
                // over into the allocation.
                CalculateQuantities(_cachedDeliveries.Sum(c => c.QTYToGet), SelectedItem.Item.IsLifoMethod);

                // Raised again because the quantities were written after the setter's own
                // notification.
                OnPropertyChanged("ProductionInventoryDeliveries");
            }
            else
            {
                _cachedDeliveries = ProductionInventoryDeliveries.ToObservableCollection();
                // Nothing to sum, so the empty list is kept.
                if (ProductionInventoryDeliveries.Count == 0)
                    return Task.CompletedTask;

                // Quantity mode shows one unsaved row with no delivery code. Its available and
                // to-get values are the sums over the snapshot.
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
