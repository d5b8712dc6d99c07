/*
 * Writes rows to mf.ProductionDocumentLog that trace one document's creation: first the serialized
 * input parameters, then bufor and final-document confirmations, each with a JSON snapshot of the
 * stored document rows. Each instance is bound to one Guid, module, document type, order and
 * parameter object, and captures workstation info once in its constructor. Every public call first
 * reads the MANUFACTURE_LOG_DOCUMENT setting and does nothing unless it equals 1. The public calls
 * swallow every exception, so logging failures never reach the caller. Each database step opens
 * and disposes its own connection.
 */
using Newtonsoft.Json;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public class LogDocumentService
    {
        #region Fields

        private readonly string _connectionString;
        private readonly string _module;
        /// <summary>
        /// Written into every row this instance creates, so all log entries for one document share
        /// the same Guid.
        /// </summary>
        private readonly Guid _guid;
        private readonly string _documentType;
        private readonly int _orderId;
        private readonly CreateDocumentParam _param;
        /// <summary>
        /// Computed once at construction; holds an empty string if building or serializing the
        /// workstation info throws.
        /// </summary>
        private readonly string _userWorkstationInfo;

        #endregion


        #region Constructors

        public LogDocumentService(string connectionString, string module, Guid guid,
                                string documentType, int orderId, CreateDocumentParam param, int? processHmiId)
        {
            _connectionString = connectionString;
            _module = module;
            _guid = guid;
            _documentType = documentType;
            _orderId = orderId;
            _param = param;
            _userWorkstationInfo = GetJsonWithWorkstationInfo(processHmiId);
        }
        #endregion


        #region Methods

        /// <summary>
        /// Logs the serialized parameter object; both status flags, the mgId column and the
        /// document snapshot stay null in this row.
        /// </summary>
        public void CreateLogDataToHMF()
        {
            // Any failure, including the settings query, is discarded so logging cannot interrupt
            // document processing.
            try
            {
                // The setting is read on every call, so changing it takes effect without
                // recreating the service, at the cost of one extra query per call.
                if (!IsLogOn())
                {
                    return;
                }
                string json = JsonConvert.SerializeObject(_param);

                var data = new ProductionDocumentLog
                {
                    Guid = _guid,
                    DataToHMF = json,
                    IsBuforOk = null,
                    IsDocumentOk = null,
                    MG = null,
                    OrderId = _orderId,
                    KindDocument = _documentType,
                    DocumentHMF = null,
                    CreatedDate = DateTime.Now,
                    Module = _module,
                    WorkstationInfo = _userWorkstationInfo
                };

                AddDocumentLog(data);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs that document mgId reached the bufor stage, setting IsBuforOk and attaching a JSON
        /// snapshot of its rows; DataToHMF stays null.
        /// </summary>
        public void CreateLogIsDocumentInBufor(int mgId)
        {
            try
            {
                if (!IsLogOn())
                {
                    return;
                }

                var data = new ProductionDocumentLog
                {
                    Guid = _guid,
                    DataToHMF = null,
                    IsBuforOk = true,
                    IsDocumentOk = null,
                    MG = mgId,
                    OrderId = _orderId,
                    KindDocument = _documentType,
                    DocumentHMF = GetJsonwithDocumentView(mgId),
                    CreatedDate = DateTime.Now,
                    Module = _module,
                    WorkstationInfo = _userWorkstationInfo
                };
                AddDocumentLog(data);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same as the bufor entry but sets IsDocumentOk instead; the other flag stays null, so
        /// each row records exactly one status.
        /// </summary>
        public void CreateLogIsDocumentOk(int mgId)
        {
            try
            {
                if (!IsLogOn())
                {
                    return;
                }

                var data = new ProductionDocumentLog
                {
                    Guid = _guid,
                    DataToHMF = null,
                    IsBuforOk = null,
                    IsDocumentOk = true,
                    MG = mgId,
                    OrderId = _orderId,
                    KindDocument = _documentType,
                    DocumentHMF = GetJsonwithDocumentView(mgId),
                    CreatedDate = DateTime.Now,
                    Module = _module,
                    WorkstationInfo = _userWorkstationInfo
                };
                AddDocumentLog(data);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Inserts one row on a fresh connection; values are bound by parameter name, so list order
        /// does not matter.
        /// </summary>
        private void AddDocumentLog(ProductionDocumentLog productionDocumentLog)
        {
            using (var sqlConnection = new SqlConnection(_connectionString))
            {
                sqlConnection.Open();
                using (var sqlCommand = new SqlCommand())
                {
                    sqlCommand.Connection = sqlConnection;
                    sqlCommand.CommandText =
                        @"INSERT INTO mf.ProductionDocumentLog (Guid, DataToHMF, IsBuforOk, IsDocumentOk, MG, OrderId, KindDocument, DocumentHMF, CreatedDate, Module, WorkstationInfo) 
                         VALUES (@Guid, @DataToHMF, @IsBuforOk, @IsDocumentOk, @MG, @OrderId, @KindDocument, @DocumentHMF, @CreatedDate, @Module, @WorkstationInfo)";
                    sqlCommand.Parameters.AddRange(GenerateSqlParameters(productionDocumentLog).ToArray());
                    sqlCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Nullable fields are mapped to DBNull.Value because a null parameter value would leave
        /// the parameter unsupplied instead of sending SQL NULL. The remaining fields are passed as
        /// they are.
        /// </summary>
        private List<SqlParameter> GenerateSqlParameters(ProductionDocumentLog data)
        {
            var sqlParameters = new List<SqlParameter>
                {
                    new SqlParameter("@Guid", SqlDbType.UniqueIdentifier) { Value = data.Guid },
                    new SqlParameter("@DataToHMF", SqlDbType.VarChar) { Value = (object)data.DataToHMF ?? DBNull.Value },
                    new SqlParameter("@IsBuforOk", SqlDbType.Bit) { Value = (object)data.IsBuforOk ?? DBNull.Value },
                    new SqlParameter("@IsDocumentOk", SqlDbType.Bit) { Value = (object)data.IsDocumentOk ?? DBNull.Value },
                    new SqlParameter("@MG", SqlDbType.Int) { Value = (object)data.MG ?? DBNull.Value },
                    new SqlParameter("@OrderId", SqlDbType.Int) { Value = data.OrderId },
                    new SqlParameter("@KindDocument", SqlDbType.VarChar) { Value = data.KindDocument },
                    new SqlParameter("@DocumentHMF", SqlDbType.VarChar) { Value = (object)data.DocumentHMF ?? DBNull.Value },
                    new SqlParameter("@CreatedDate", SqlDbType.DateTime2) { Value = data.CreatedDate },
                    new SqlParameter("@Module", SqlDbType.VarChar) { Value = data.Module },
                    new SqlParameter("@WorkstationInfo", SqlDbType.VarChar) { Value = data.WorkstationInfo }
                };

            return sqlParameters;
        }

        /// <summary>
        /// Joins mg with MZ, PW and DW for one id and selects every column. Left joins can return
        /// several rows per document: one with two MZ rows and no PW rows yields two rows whose PW
        /// and DW columns are null.
        /// </summary>
        private string GetJsonwithDocumentView(int documentId)
        {            
            string query = string.Format(
                @"select
                           *
                           from hm.mg 
                           left join hm.MZ on mz.super=mg.id
                           left join hm.PW on pw.iddkmg = mg.id
                           left join hm.DW on pw.iddw=dw.id
                           where mg.id={0}", documentId);
            return GenerateJsonFromQuery(query);
        }

        /// <summary>
        /// Loads all result rows into a DataTable, which Json.NET writes as an array of row objects
        /// keyed by column name.
        /// </summary>
        private string GenerateJsonFromQuery(string query)
        {
            using (var sqlConnection = new SqlConnection(_connectionString))
            {
                sqlConnection.Open();
                using (var sqlCommand = new SqlCommand(query, sqlConnection))
                {
                    var dt = new DataTable();
                    var adapter = new SqlDataAdapter(sqlCommand);
                    adapter.Fill(dt);
                    return JsonConvert.SerializeObject(dt);
                }
            }
        }

        /// <summary>
        /// Falls back to an empty string so the constructor never throws because of workstation
        /// info.
        /// </summary>
        private string GetJsonWithWorkstationInfo(int? processHmiId)
        {
            try
            {
                return JsonConvert.SerializeObject(new UserWorkstationInfo(processHmiId));
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Logging is on only when the setting's text parses to 1. A missing row, a null value,
        /// non-numeric text or any other number turns it off; for example, '1' enables it while '0'
        /// or 'yes' do not.
        /// </summary>
        private bool IsLogOn()
        {
            using (var sqlConnection = new SqlConnection(_connectionString))
            {
                // A newly created connection is closed, so this branch always opens it.
                if (sqlConnection.State != ConnectionState.Open)
                {
                    sqlConnection.Open();
                }
                using (var sqlCommand = new SqlCommand())
                {
                    sqlCommand.Connection = sqlConnection;
                    sqlCommand.CommandText =
                        @"SELECT [SettingValue] FROM [MF].[ProductionSysSettings] where [SettingID] = 'MANUFACTURE_LOG_DOCUMENT'";
                    var result = sqlCommand.ExecuteScalar();
                    if (result != null && int.TryParse(result.ToString(), out int value))
                    {
                        return value == 1;
                    }
                }
            }

            return false;
        }

        #endregion
    }

}
