/*
 * Plugin hooks around foreign-order handling: before and at save with the order DTO, and before
 * and after issue with the order id.
 */
using PrilaDex.Handel.Interfaces.DTO.Orders;

namespace PrilaDex.Handel.Interfaces.Services.Orders
{
    public interface IForeignOrderServicePlugin
    {
        void BeforeSave(IForeignOrderDTO foreignOrderDTO);

        void Save(IForeignOrderDTO foreignOrderDTO);

        void BeforeIssue(int orderId);

        void AfterIssue(int orderId);
    }
}
