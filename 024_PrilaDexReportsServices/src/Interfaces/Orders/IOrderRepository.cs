using PrilaDex.Reports.Model.Order;

namespace PrilaDex.Reports.Services.Interfaces.Orders
{
    /// <summary>
    /// Holds the order and operation selected across screens.
    /// </summary>
    public interface IOrderRepository
    {
        Model.Order.Order SelectedOrder { get; set; }

        OrderOperation SelectedOperation { get; set; }
    }
}
