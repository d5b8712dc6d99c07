using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Common.Interfaces;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Trash;

namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>The production orders: found by key, number or operation, their status, due date, quantities and fields.</summary>
    public interface IOrderService
    {
        Order GetOrderWithAllDependencies(int orderId);

        Order GetOrderWithAllDependenciesByOrderOperationId(int orderOperadionId);

        /// <summary>The order of the number (or of the number without its prefix); null when there is none.</summary>
        Order GetOrderWithAllDependenciesByDocNumber(string docNumberPattern);

        /// <summary>The open orders of the type and number, newest first.</summary>
        IEnumerable<Order> GetOrdersByTypeAndNumber(int orderTypeid, int number);

        IEnumerable<Trash> GetOrderTrashes(int orderId);

        bool ChangeDueDate(int orderId, DateTime? dateTime);

        bool ChangeOrderStatus(int orderId, OrderStatus status);

        /// <summary>Whether the order may be worked on, with the status as text.</summary>
        Tuple<bool, string> CheckOrderStatus(int orderId);

        Tuple<bool, string> CheckFinishedStartedJobExist(int orderId);

        Tuple<bool, string> CheckIncomDocExists(int orderId);

        void SetQtyProduced(Order order);

        /// <summary>Adds to the order its quantities, warehouse, additional fields and product classifications.</summary>
        void FillOrder(Order order);

        List<IAdditionalField> GetAdditionalFields(Order order);

        List<IAdditionalField> GetClassifications(SqlConnection sqlCconnection, int HMID);

        int? GetOrderStatus(int orderId);
    }
}
