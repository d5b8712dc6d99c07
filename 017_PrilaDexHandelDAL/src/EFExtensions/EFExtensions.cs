/*
 * Runs raw SQL through the context's connection and returns each row as a dynamic object. Each
 * column name becomes a property name. The method is an iterator, so nothing opens or executes
 * until the caller starts enumerating. The command and reader are disposed when enumeration ends
 * or the enumerator is disposed.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Dynamic;

namespace PrilaDex.Handel.Dal.EFExtensions
{
    public static class EFExtensions
    {
        public static IEnumerable<dynamic> MakeDynamicListFromSql(this ITradeDbContext db, string sql, Dictionary<string, object> queryParams = null)
        {
            // The command comes from the connection that the context already holds, so the query
            // runs on that connection.
            using (DbCommand cmd = db.Database.Connection.CreateCommand())
            {
                cmd.CommandText = sql;
                // The connection is opened only if needed, and this method does not close it.
                if (cmd.Connection.State != System.Data.ConnectionState.Open)
                    cmd.Connection.Open();

                if (queryParams != null)
                    foreach (var item in queryParams)
                    {
                        DbParameter dbParameter = cmd.CreateParameter();
                        dbParameter.ParameterName = item.Key;
                        dbParameter.Value = item.Value;
                        cmd.Parameters.Add(dbParameter);
                    }

                using (var dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        // The object is used through IDictionary so that columns can be added
                        // under names known only at run time.
                        IDictionary<string, object> expando = new ExpandoObject();

                        for(int i=0; i<dataReader.FieldCount; i++)
                        {
                            expando.Add(dataReader.GetName(i), dataReader[i]);
                        }
                        // Rows are yielded one at a time while the reader stays open.
                        yield return expando;
                    }
                }
            }
        }
    }
}
