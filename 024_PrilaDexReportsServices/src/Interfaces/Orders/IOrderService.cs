/*
 * Declares order operations: finding orders by document number, id, operation, or type and number.
 * It also covers filling and checking orders, changing due dates, finishing orders, and reading
 * their trash, status, income documents and finished started jobs.
 */
using System;
using System.Collections.Generic;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Bom;
using Symfonia.MF.Reports.Models.Order;
using TrashItem = Symfonia.MF.Reports.Models.Trash.Trash;

namespace PrilaDex.Reports.Services.Interfaces.Orders
{
    public interface IOrderService
    {
        /// <summary>
        /// All three filters are optional and default to null, so the implementation decides which
        /// of the given ones to use.
        /// </summary>
        Symfonia.MF.Reports.Models.Order.Order GetOrder(string docNumber = null, int? orderId = null, int? operationId = null);

        Symfonia.MF.Reports.Models.Order.Order GetOrder(Symfonia.MF.Reports.Models.Order.OrderType orderType, int number);

        /// <summary>
        /// Returns a collection, where the overload above with the same arguments returns one
        /// order.
        /// </summary>
        ICollection<Symfonia.MF.Reports.Models.Order.Order> GetOrdersByTypeAndNumber(Symfonia.MF.Reports.Models.Order.OrderType orderType, int number);

        void GetQtyProduced(Symfonia.MF.Reports.Models.Order.Order order);

        /// <summary>
        /// Returns a success flag paired with a message string.
        /// </summary>
        Tuple<bool, string> CheckStatus(Symfonia.MF.Reports.Models.Order.Order order);

        bool ChangeDueDate(DateTime? dateTime, Symfonia.MF.Reports.Models.Order.Order order);

        void FillOrder(Symfonia.MF.Reports.Models.Order.Order order);

        bool FinishOrder(Symfonia.MF.Reports.Models.Order.Order selectedOrder);

        List<TrashItem> GetOrderTrashes(int id);

        /// <summary>
        /// Nullable, so an order can yield no status.
        /// </summary>
        OrderStatus? GetOrderStatus(Symfonia.MF.Reports.Models.Order.Order order);

        string CheckIncomDocExists(int id);

        string CheckFinishedStartedJobExist(int id);

        Symfonia.MF.Reports.Models.Order.Order FindOrderByDocNumber(string docNumber);
    }
}
