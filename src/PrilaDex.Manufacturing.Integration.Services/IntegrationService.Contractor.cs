using System;
using System.Data.SqlClient;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService
    {
        /// <summary>
        /// Code of the contractor (HM.KH) whose sales order the production order answers: the order's
        /// plan line, its demands tied to sales-order lines, their sales order. Null when the order was
        /// not made for a sales order.
        /// </summary>
        public string GetContractorCodeFromSalesOrders(string connectionString, int orderId)
        {
            const string sql =
                @"select top 1 kh.kod
                  from MF.ProductionOrder o
                  join MF.ProductionPlanDemand d on d.DetailID = o.PlanDetailID
                  join HM.ZP zp on zp.id = d.SalesOrderLineID
                  join HM.ZO zo on zo.id = zp.super
                  join HM.KH kh on kh.id = zo.khid
                  where o.ID = @order
                  order by d.SalesOrderLineID";
            using (var connection = new SqlConnection(connectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("@order", orderId);
                connection.Open();
                var value = command.ExecuteScalar();
                return value == null || value == DBNull.Value ? null : Convert.ToString(value);
            }
        }
    }
}
