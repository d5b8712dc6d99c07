using System;
using System.Collections.Generic;
using PrilaDex.Reports.Model;
using PrilaDex.Reports.Model.Bom;

namespace PrilaDex.Reports.Services.Interfaces.Orders
{
    public interface IOrderService
    {
        /// <summary>
        /// All parameters are optional; which one is given picks the lookup.
        /// </summary>
        Model.Order.Order GetOrder(string docNumber = null, int? orderId = null, int? operationId = null);

        Model.Order.Order GetOrder(Model.Order.OrderType orderType, int number);

        /// <summary>
        /// Several orders may share a type and number, so a collection is returned.
        /// </summary>
        ICollection<Model.Order.Order> GetOrdersByTypeAndNumber(Model.Order.OrderType orderType, int number);

        /// <summary>
        /// Fills the produced quantity on the order in place.
        /// </summary>
        void GetQtyProduced(Model.Order.Order order);

        /// <summary>
        /// The first item tells whether the status allows the action; the string is the message.
        /// </summary>
        Tuple<bool, string> CheckStatus(Model.Order.Order order);

        bool ChangeDueDate(DateTime? dateTime, Model.Order.Order order);

        void FillOrder(Model.Order.Order order);

        /// <summary>
        /// Returns whether the order could be finished.
        /// </summary>
        bool FinishOrder(Model.Order.Order selectedOrder);

        List<TrashItem> GetOrderTrashes(int id);

        OrderStatus? GetOrderStatus(Model.Order.Order order);

        /// <summary>
        /// Returns a message string and not a flag.
        /// </summary>
        string CheckIncomDocExists(int id);

        string CheckFinishedStartedJobExist(int id);

        Model.Order.Order FindOrderByDocNumber(string docNumber);
    }
}
