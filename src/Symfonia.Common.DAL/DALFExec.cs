using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>Runs data requests against the company database opened by <see cref="DALFInitialization"/>.</summary>
    public static class DALFExec
    {
        public static IDALResult ExecuteCmd(IDALRequest request)
        {
            var result = new CDALResult("DALFExec.ExecuteCmd: " + request?.Command);
            try
            {
                if (request == null) throw new ArgumentNullException(nameof(request));
                using (var connection = DALFInitialization.OpenConnection())
                {
                    var r = request as CDALRequest ?? new CDALRequest(request.Command, request.Table);
                    switch (r.Command)
                    {
                        case CDALRequest.ReadCommand: Read(r, connection, result); break;
                        case CDALRequest.SaveCommand: Save(r, connection, result); break;
                        case "SCTReservedCommandUpdate": Update((CDALUpdateRequest)r, connection, result); break;
                        case "SCTReservedCommandIsAzure":
                            result.ResultData = new Dictionary<string, object>
                            {
                                ["CloudCommands.IsAzure"] = Convert.ToInt32(Scalar(connection, "SELECT CAST(SERVERPROPERTY('EngineEdition') AS int)")) == 5
                            };
                            break;
                        case "CloudCommands.IsAws":
                            result.ResultData = new Dictionary<string, object>
                            {
                                ["CloudCommands.IsAws"] = Convert.ToInt32(Scalar(connection, "SELECT COUNT(*) FROM sys.databases WHERE name = 'rdsadmin'")) > 0
                            };
                            break;
                        default: Procedure(r, connection, result); break;
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        private static object Scalar(SqlConnection connection, string sql)
        {
            using (var cmd = new SqlCommand(sql, connection)) return cmd.ExecuteScalar();
        }

        private static void Read(CDALRequest r, SqlConnection connection, CDALResult result)
        {
            using (var cmd = DALMaker.BuildRead(r, connection))
            using (var adapter = new SqlDataAdapter(cmd))
            {
                bool join = r.ResultColumns != null && r.ResultColumns.Count > 0 || r.Joins != null && r.Joins.Count > 0;
                DataTable target = join ? new DataTable(DALMaker.JoinResultTable) : r.Table;
                if (!join) target.Clear();
                result.RowsAffected = adapter.Fill(target);
                DataSet ds = join ? new DataSet() : target.DataSet;
                if (ds == null) { ds = new DataSet(); ds.Tables.Add(target); }
                else if (join) ds.Tables.Add(target);
                result.ResultDataSet = ds;
                result.ResultDataTable = target;
            }
        }

        private static void Save(CDALRequest r, SqlConnection connection, CDALResult result)
        {
            string columns = string.Join(", ", r.Table.Columns.Cast<DataColumn>().Select(c => "[" + c.ColumnName + "]"));
            using (var adapter = new SqlDataAdapter("SELECT " + columns + " FROM " + DALMaker.TableName(r.Table), connection))
            using (var builder = new SqlCommandBuilder(adapter))
            {
                result.RowsAffected = adapter.Update(r.Table);
                result.ResultDataSet = r.Table.DataSet;
            }
        }

        private static void Update(CDALUpdateRequest r, SqlConnection connection, CDALResult result)
        {
            using (var cmd = connection.CreateCommand())
            {
                var sets = r.Values.Select(v => "[" + v.Key.ColumnName + "] = " + DALMaker.AddParameter(cmd, v.Value)).ToList();
                cmd.CommandText = "UPDATE " + DALMaker.TableName(r.Table) + " SET " + string.Join(", ", sets)
                                  + " WHERE " + DALMaker.JoinConditions(r.Conditions, cmd);
                result.RowsAffected = cmd.ExecuteNonQuery();
            }
        }

        private static void Procedure(CDALRequest r, SqlConnection connection, CDALResult result)
        {
            using (var cmd = new SqlCommand(r.Command, connection) { CommandType = CommandType.StoredProcedure })
            {
                foreach (var p in r.Parameters)
                    cmd.Parameters.Add(new SqlParameter("@" + p.Name, p.Value ?? DBNull.Value) { DbType = p.Type, Direction = p.Direction });
                if (r.CreateParametersForColumns && r.Table != null && r.Table.Rows.Count > 0)
                    foreach (DataColumn c in r.Table.Columns)
                        cmd.Parameters.AddWithValue("@" + c.ColumnName, r.Table.Rows[0][c]);
                var table = new DataTable(r.Table?.TableName ?? "Result");
                using (var reader = cmd.ExecuteReader()) table.Load(reader);
                var ds = new DataSet();
                ds.Tables.Add(table);
                result.ResultDataSet = ds;
                var outputs = new Dictionary<string, object>();
                foreach (var p in r.Parameters.Where(p => p.Direction != ParameterDirection.Input))
                    outputs[p.Name] = p.Value = cmd.Parameters["@" + p.Name].Value;
                result.ResultData = outputs;
            }
        }
    }
}
