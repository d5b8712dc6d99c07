using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Integration.Services;

namespace PrilaDex.Manufacturing.Common
{
    /// <summary>
    /// The program's one link to the trade (Handel) system: the OLE-automation integration service
    /// that creates stock documents and reservations, and the SQL look-ups and updates around them
    /// (who issued a document, sales-order lines and their reservations, the deliveries a receipt
    /// created, and the history of what production reserved, mf.ProductionHistorySalesOrderReservation).
    /// </summary>
    public static class GlobalIntegration
    {
        /// <summary>The integration service of this process; Globals.RunHMF starts Handel through it.</summary>
        public static IntegrationService IntegrationService { get; set; } = new IntegrationService();

        /// <summary>Base of a reservation's position in HM.RZ when it reserves for a sales-order line (HM.ZP).</summary>
        private const int ReservationPositionBaseSalesOrderLine = 30;

        /// <summary>Kind (HM.PW.typ) of the rows that tie a delivery to a reservation (HM.PW.idmg = HM.RZ.id).</summary>
        private const int ReservationDeliveryLink = 26;

        /// <summary>Tables of the documents whose author can be changed, by the kind the callers pass.</summary>
        private static readonly Dictionary<string, string> DocumentTables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "MG", "HM.MG" },
        };

        public static string SqlConnectionToConnectionString(SqlConnection conn) => Core.Globals.SqlConnectionToConnectionString(conn);

        /// <summary>
        /// Marks the logged-on user as the author (createdBy) of a document that the integration
        /// issued under its service login. False when the document is not found.
        /// </summary>
        public static bool ChangeUserOnDocument(SqlConnection connection, int documentId, int userId, string documentKind)
        {
            if (!DocumentTables.TryGetValue(documentKind ?? "", out var table))
                throw new ArgumentException("Nieznany rodzaj dokumentu: " + documentKind, nameof(documentKind));
            return Execute(connection, "update " + table + " set createdBy=@user where id=@id",
                c => c.ExecuteNonQuery() > 0, ("@user", userId), ("@id", documentId));
        }

        /// <summary>Quantity that production order orderId has already reserved for sales-order line salesOrderLineId.</summary>
        public static decimal GetQtyReservationFromProduction(SqlConnection connection, int salesOrderLineId, int orderId)
        {
            return Execute(connection,
                "select isnull(sum(QtyReservation),0) from mf.ProductionHistorySalesOrderReservation where ProductionOrderID=@order and SalesOrderLineID=@line",
                c => Convert.ToDecimal(c.ExecuteScalar()), ("@order", orderId), ("@line", salesOrderLineId));
        }

        /// <summary>Deliveries (HM.DW) that stock document documentId brought in, with their quantities.</summary>
        public static List<ReservationDelivery> GetDelivery(SqlConnection connection, int documentId)
        {
            return Execute(connection,
                "select pw.iddw, sum(pw.ilosc) from HM.PW pw where pw.iddkmg=@doc and pw.iddw is not null group by pw.iddw having sum(pw.ilosc) > 0 order by pw.iddw",
                c =>
                {
                    var list = new List<ReservationDelivery>();
                    using (var r = c.ExecuteReader())
                        while (r.Read())
                            list.Add(new ReservationDelivery { IdDW = Convert.ToInt32(r[0]), Qty = Convert.ToDouble(r[1]) });
                    return list;
                }, ("@doc", documentId));
        }

        /// <summary>The sales order (HM.ZO) of sales-order line salesOrderLineId; -1 when there is none.</summary>
        public static int GetIdZO(SqlConnection connection, int salesOrderLineId)
        {
            return Execute(connection, "select super from HM.ZP where id=@id", c => ToId(c.ExecuteScalar()), ("@id", salesOrderLineId));
        }

        /// <summary>The contractor of sales order salesOrderId; -1 when it has none.</summary>
        public static int GetIdKHFromZO(SqlConnection connection, int salesOrderId)
        {
            return Execute(connection, "select khid from HM.ZO where id=@id", c => ToId(c.ExecuteScalar()), ("@id", salesOrderId));
        }

        /// <summary>The newest reservation (HM.RZ) made for sales-order line salesOrderLineId; -1 when there is none, so that a new one is made.</summary>
        public static int GetIdRZ(SqlConnection connection, int salesOrderLineId)
        {
            return Execute(connection, "select top 1 id from HM.RZ where idpozrz=@line and bazapozrz=@base order by id desc",
                c => ToId(c.ExecuteScalar()), ("@line", salesOrderLineId), ("@base", ReservationPositionBaseSalesOrderLine));
        }

        /// <summary>Records that production order orderId reserved quantity of stock line stockDocLineId for sales-order line salesOrderLineId.</summary>
        public static void InsertInfoAboutResrvation(SqlConnection connection, int orderId, int salesOrderLineId, decimal quantity, int stockDocLineId)
        {
            Execute(connection,
                "insert into mf.ProductionHistorySalesOrderReservation (ProductionOrderID, SalesOrderLineID, QtyReservation, StockDocLineID) values (@order, @line, @qty, @stockLine)",
                c => c.ExecuteNonQuery(), ("@order", orderId), ("@line", salesOrderLineId), ("@qty", quantity), ("@stockLine", stockDocLineId));
        }

        /// <summary>
        /// What production reserved from stock line stockDocLineId: per sales-order line its reservation
        /// (HM.RZ) and the deliveries of that line, with the quantity reserved.
        /// </summary>
        public static List<ResrvationInfoFromProduction> GetInfoAboutResrvationFromProduction(SqlConnection connection, int stockDocLineId)
        {
            const string sql =
                @"select rz.id, pw.iddw, h.SalesOrderLineID, h.QtyReservation, h.StockDocLineID
                  from mf.ProductionHistorySalesOrderReservation h
                  cross apply (select top 1 id from HM.RZ where idpozrz = h.SalesOrderLineID and bazapozrz = @base order by id desc) rz
                  cross apply (select top 1 pr.iddw from HM.PW pr
                               join HM.PW pl on pl.iddw = pr.iddw and pl.idmg = h.StockDocLineID and pl.typ <> @reservationLink
                               where pr.idmg = rz.id and pr.typ = @reservationLink order by pr.iddw) pw
                  where h.StockDocLineID = @stockLine and h.QtyReservation > 0";
            return Execute(connection, sql, c =>
            {
                var list = new List<ResrvationInfoFromProduction>();
                using (var r = c.ExecuteReader())
                    while (r.Read())
                        list.Add(new ResrvationInfoFromProduction
                        {
                            IdRz = Convert.ToInt32(r[0]),
                            IdDw = Convert.ToInt32(r[1]),
                            IdZp = Convert.ToInt32(r[2]),
                            Qty = Convert.ToDouble(r[3]),
                            IdMz = Convert.ToInt32(r[4])
                        });
                return list;
            }, ("@stockLine", stockDocLineId), ("@base", ReservationPositionBaseSalesOrderLine), ("@reservationLink", ReservationDeliveryLink));
        }

        /// <summary>Sets the quantity reserved from stock line stockDocLineId (0 after the reservations were released).</summary>
        public static void UpdateHistoryAboutReservation(SqlConnection connection, int stockDocLineId, decimal quantity)
        {
            Execute(connection, "update mf.ProductionHistorySalesOrderReservation set QtyReservation=@qty where StockDocLineID=@stockLine",
                c => c.ExecuteNonQuery(), ("@qty", quantity), ("@stockLine", stockDocLineId));
        }

        /// <summary>
        /// Reservations made from stock line stockDocLineId, one per sales-order line: the reservation
        /// (HM.RZ id), the sales-order line and the quantity production recorded for it.
        /// </summary>
        public static List<ReservationSalesOrder> GetIdsRzResrvationFromProduction(SqlConnection connection, int stockDocLineId)
        {
            const string sql =
                @"select rz.id, h.SalesOrderLineID, h.QtyReservation
                  from mf.ProductionHistorySalesOrderReservation h
                  cross apply (select top 1 id from HM.RZ where idpozrz = h.SalesOrderLineID and bazapozrz = @base order by id desc) rz
                  where h.StockDocLineID = @stockLine";
            return Execute(connection, sql, c =>
            {
                var list = new List<ReservationSalesOrder>();
                using (var r = c.ExecuteReader())
                    while (r.Read())
                        list.Add(new ReservationSalesOrder { Id = Convert.ToInt32(r[0]), IdZP = Convert.ToInt32(r[1]), Qty = Convert.ToDecimal(r[2]) });
                return list;
            }, ("@stockLine", stockDocLineId), ("@base", ReservationPositionBaseSalesOrderLine));
        }

        /// <summary>Deliveries that reservation reservationId (HM.RZ) holds, with the reserved quantities.</summary>
        public static List<ReservationDelivery> GetDeliveryReservation(SqlConnection connection, int reservationId)
        {
            return Execute(connection,
                "select pw.iddw, sum(pw.ilosc) from HM.PW pw where pw.idmg=@rz and pw.typ=@reservationLink group by pw.iddw having sum(pw.ilosc) > 0 order by pw.iddw",
                c =>
                {
                    var list = new List<ReservationDelivery>();
                    using (var r = c.ExecuteReader())
                        while (r.Read())
                            list.Add(new ReservationDelivery { IdDW = Convert.ToInt32(r[0]), Qty = Convert.ToDouble(r[1]) });
                    return list;
                }, ("@rz", reservationId), ("@reservationLink", ReservationDeliveryLink));
        }

        /// <summary>Sets the quantity reserved from stock line stockDocLineId for one sales-order line.</summary>
        public static void UpdateHistoryAboutReservationWithIdRz(SqlConnection connection, int stockDocLineId, int salesOrderLineId, decimal quantity)
        {
            Execute(connection, "update mf.ProductionHistorySalesOrderReservation set QtyReservation=@qty where StockDocLineID=@stockLine and SalesOrderLineID=@line",
                c => c.ExecuteNonQuery(), ("@qty", quantity), ("@stockLine", stockDocLineId), ("@line", salesOrderLineId));
        }

        private static int ToId(object value) => value == null || value == DBNull.Value ? -1 : Convert.ToInt32(value);

        /// <summary>Runs one command on the connection, opening it for the call when it is closed.</summary>
        private static T Execute<T>(SqlConnection connection, string sql, Func<SqlCommand, T> run, params (string Name, object Value)[] parameters)
        {
            bool opened = false;
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
                opened = true;
            }
            try
            {
                using (var command = new SqlCommand(sql, connection))
                {
                    foreach (var p in parameters)
                        command.Parameters.AddWithValue(p.Name, p.Value);
                    return run(command);
                }
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }
    }
}
