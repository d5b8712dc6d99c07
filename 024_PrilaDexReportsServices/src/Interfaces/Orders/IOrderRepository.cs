/*
 * Exposes the currently selected order and order operation as settable state.
 */
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Operation;

namespace PrilaDex.Reports.Services.Interfaces.Orders
{
    public interface IOrderRepository
    {
        Symfonia.MF.Reports.Models.Order.Order SelectedOrder { get; set; }

        OrderOperation SelectedOperation { get; set; }
    }
}
