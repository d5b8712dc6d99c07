using System;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.SystemObjects;

namespace PrilaDex.Manufacturing.Core.Services
{
    /// <summary>
    /// Who holds the edit lock (Globals.Lock) of an order or a technology card: the lock row of the
    /// object's table and key, read on the given connection. Null when the record is free or locked by
    /// this user on this computer (as Globals.Lock lets its holder in); else the holder's user id and
    /// computer.
    /// </summary>
    public static class ProductionSysDataLockHelper
    {
        public static Tuple<string, string> GetProductionOrderLockInfo(int orderID, SqlConnection connection)
        {
            return GetLockInfo(typeof(ProductionOrder), orderID, connection);
        }

        public static Tuple<string, string> GetProductionReceiptLockInfo(int receiptID, SqlConnection connection)
        {
            return GetLockInfo(typeof(ProductionReceipt), receiptID, connection);
        }

        private static Tuple<string, string> GetLockInfo(Type objectType, int key, SqlConnection connection)
        {
            var session = Globals.BISession.DBSystemSession;
            string lockTable = session.GetClassInfo(typeof(ProductionSysDataLock)).TableName;
            using (var cmd = new SqlCommand("select UserID, WorkstationID from " + lockTable + " where ObjectName = @objectName and KeyValue = @keyValue", connection))
            {
                cmd.Parameters.AddWithValue("@objectName", session.GetClassInfo(objectType).TableName);
                cmd.Parameters.AddWithValue("@keyValue", key.ToString());
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read()) return null;
                    int userID = Convert.ToInt32(reader["UserID"]);
                    string workstation = Convert.ToString(reader["WorkstationID"]);
                    if (workstation == Globals.HostID() && userID == Globals.BISession.UserInfo.CurrentUserData.UserID)
                        return null;
                    return Tuple.Create(userID.ToString(), workstation);
                }
            }
        }
    }
}
