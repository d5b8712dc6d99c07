/*
 * Opens modal dialogs where a user picks which inventory deliveries to draw from, and how much of
 * each, for a BOM line or an inventory transfer. Each method builds a view, binds a new view model
 * seeded with the passed deliveries, and blocks on ShowDialog. The view model's edited list is
 * read back only after an accepted dialog. Cancelling and errors both return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;

namespace PrilaDex.Manufacturing.WPF.Services
{
    public class DeliverySelectionService
    {
        public static List<ProductionInventoryDelivery> SelectDeliveriesForRw(ProductionOrderBOM bom, decimal qtyToGet, [CanBeNull] List<ProductionInventoryDelivery> inventoryDeliveries)
        {
			try
			{
				//show the UI			
				DeliverySelectionView view = new DeliverySelectionView();
				DeliverySelectionViewModel viewModel = new DeliverySelectionViewModel(bom, qtyToGet, inventoryDeliveries);
				view.DataContext = viewModel;
				// ShowDialog blocks until the window closes, so the view model is read only after
				// the user has finished editing it.
				bool? result = view.ShowDialog();

				// Only a true result counts as confirmation; a false or null result returns null,
				// the same as cancelling.
				if (result == false || result == null)
				{
                    return null;
				}

                //return the updated list of deliveries (ie. with the amounts to use set)

                return viewModel.ProductionInventoryDeliveries.Where(d=>d.QTYToGet > 0).ToList();
            }
			catch (Exception e)
			{
                // Any exception is shown in full text and then treated as no selection, so callers
                // must handle null for both cancel and failure.
                MessageBox.Show(e.ToString());
                return null;
			}
		}

        //for mm works in a similar way

        public static List<ProductionInventoryDelivery> SelectDeliveriesForMm(ProductionInventoryTransfer transferItem, decimal qtyToGet, [CanBeNull] List<ProductionInventoryDelivery> inventoryDeliveries, ProductionSites productionSites)
        {
            try
            {
                //show the UI			
                InventoryTransferDeliverySelectionView view = new InventoryTransferDeliverySelectionView();
                InventoryTransferDeliverySelectionViewModel viewModel = new InventoryTransferDeliverySelectionViewModel(transferItem, qtyToGet, inventoryDeliveries, productionSites);
                view.DataContext = viewModel;
                bool? result = view.ShowDialog();

                if (result == false || result == null)
                {
                    return null;
                }

                // Unlike the RW path, deliveries whose QTYToGet is zero stay in the returned list.
                return viewModel.ProductionInventoryDeliveries.ToList();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }
    }
}
