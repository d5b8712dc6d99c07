/*
 * Declares a single operation that saves an Order DTO.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Orders;

namespace PrilaDex.Handel.Core.Interfaces.Services.Orders
{
    public interface IOrderService
    {
        void Save(Order order);
    }
}
