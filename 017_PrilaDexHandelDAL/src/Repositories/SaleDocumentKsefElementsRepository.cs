/*
 * Writes the Ksef fields of sale documents through stored procedures and reads invoice statuses
 * for a list of GUIDs through a table-valued parameter. It also records and checks entries in the
 * Ksef sending history table. Every database call creates its own context from the factory and
 * disposes it before returning. After each write to a document, a Modified notification with the
 * document id is published under "DK" so that subscribers to that key can react. The update
 * methods share PrepareSaleDocumentKsefParameters, which turns empty DTO values into DBNull.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;
using PrilaDex.Handel.Interfaces.DTO.Sale;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class SaleDocumentKsefElementsRepository : IKsefSaleDocumentRepository
    {
        private readonly ILoginService loginService;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdateSubscription;

        /// <summary>
        /// These hold only schema-qualified procedure names. ExecWithStoreProcedure adds the EXEC
        /// prefix.
        /// </summary>
        private readonly string UPDATE_KSEF_PROCEDURE_NAME = "HM.UpdateSaleDocumentKsefElements";
        private readonly string UPDATE_KSEF_PROCEDURE_NAME_BY_INVOICENUMBER = "HM.UpdateSaleDocumentKsefElementsByInvoiceNumber";
        private readonly string UPDATE_KSEF_STATUS_PROCEDURE_NAME = "HM.UpdateSaleDocumentKsefStatus";
        private readonly string INSERT_INTO_KSEF_SENDING_HISTORY = "HM.InsertIntoKsefSendingHistory";
        private readonly string CLEAR_KSEF_DATA_PROC_NAME = "HM.ClearDocumentKsefElements";
        private readonly string GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_NAME = "HM.KsefGetDocumentsStatusByList";
        /// <summary>
        /// This name appears both in the query text and on the structured SqlParameter, so both
        /// uses must stay identical.
        /// </summary>
        private readonly string GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_PARAMETER_NAME = "@items";
        /// <summary>
        /// The DataTable built for this type has a single Guid column named Id.
        /// </summary>
        private readonly string UUID_LIST_TABLE_TYPE = "HM.UuidListType";

        public SaleDocumentKsefElementsRepository(ILoginService loginService, ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdateSubscription)
        {
            this.loginService = loginService;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdateSubscription = basUpdateSubscription;
        }


        public void UpdateKsefStatus(string documentNumber, ISaleDocumentKsefDTO saleDocumentKsefDTO)
        {
            // @documentId is an output parameter, so the procedure resolves the document from its
            // number and returns the id. That id is then used for the notification.
            SqlParameter[] commonKsefParameters = new SqlParameter[]
       {
                        new SqlParameter("@documentId", SqlDbType.Int) { Direction = ParameterDirection.Output, Value = 0 },
                        new SqlParameter("@documentNumber", SqlDbType.VarChar, 40) { Value = documentNumber }
       };
            SqlParameter[] saleDocumentKsefParameters = PrepareSaleDocumentKsefParameters(saleDocumentKsefDTO);
            SqlParameter[] combinedParameters = commonKsefParameters.Concat(saleDocumentKsefParameters).ToArray();
            // EXEC passes values to the procedure by position, so this order must follow the
            // procedure's parameter order. The SqlParameter objects themselves bind by name.
            var query = $"{UPDATE_KSEF_PROCEDURE_NAME_BY_INVOICENUMBER} @documentId OUTPUT, @documentNumber, @statusKsef, @dataWystawieniaKsef, @guidEarch, @numberKsef";
            var parameters = combinedParameters;
            ExecWithStoreProcedure(query, parameters);
            // The output value is read only after execution has finished.
            basUpdateSubscription.Publish("DK", Convert.ToInt32(commonKsefParameters[0].Value), OperationType.Modified);
        }

        public void UpdateKsefStatus(int idDk, ISaleDocumentKsefDTO saleDocumentKsefDTO)
        {
            SqlParameter[] commonKsefParameters = new SqlParameter[]
              {
                        new SqlParameter("@idDk", SqlDbType.Int) { Value = idDk }
              };
            SqlParameter[] saleDocumentKsefParameters = PrepareSaleDocumentKsefParameters(saleDocumentKsefDTO);
            SqlParameter[] combinedParameters = commonKsefParameters.Concat(saleDocumentKsefParameters).ToArray();
            var query = $"{UPDATE_KSEF_PROCEDURE_NAME} @idDk, @statusKsef, @dataWystawieniaKsef, @guidEarch, @numberKsef";
            var parameters = combinedParameters;
            ExecWithStoreProcedure(query, parameters);
            // Here the caller already knows the id, so it is published directly without an output
            // parameter.
            basUpdateSubscription.Publish("DK", idDk, OperationType.Modified);
        }

        /// <summary>
        /// Only statusKsef is taken from the DTO. The date, GUID and number fields are not sent.
        /// </summary>
        public void UpdateOnlyKsefStatus(int idDk, ISaleDocumentKsefDTO saleDocumentKsefDTO)
        {
            SqlParameter[] parameters = new SqlParameter[]
            {
                        new SqlParameter("@idDk", SqlDbType.Int) { Value = idDk },
                        new SqlParameter("@statusKsef", SqlDbType.Int) { Value = saleDocumentKsefDTO.statusKsef }
            };
            var query = $"{UPDATE_KSEF_STATUS_PROCEDURE_NAME} @idDk, @statusKsef";
            ExecWithStoreProcedure(query, parameters);
            basUpdateSubscription.Publish("DK", idDk, OperationType.Modified);
        }

        public void ClearKsefData(int documentId)
        {
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@documentId", SqlDbType.Int) { Value = documentId }
            };
            var query = $"{CLEAR_KSEF_DATA_PROC_NAME} @documentId";
            ExecWithStoreProcedure(query, parameters);
            basUpdateSubscription.Publish("DK", documentId, OperationType.Modified);
        }

        public IEnumerable<KsefInvoiceStatusDTO> GetInvoicesStatusById(IEnumerable<Guid> ids)
        {
            // Steps: the ids become a one-column DataTable, the table is wrapped as a structured
            // parameter, and the procedure is run with it.
            DataTable dataTable = GetInvoicesStatusByIdToDataTable(ids);
            SqlParameter[] parameters = PrepareGetInvoicesStatusByIdParameters(dataTable);
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                IDatabaseWrapper database = tradeDbContext.Database;
                var query = $"{GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_NAME} {GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_PARAMETER_NAME}";
                var _parameters = parameters;
                // ToList materializes the rows before the using block disposes the context.
                return database.SqlQuery<KsefInvoiceStatusDTO>(query, _parameters).ToList();
            }
        }

        public void InsertIntoSendingHistory(SendingHistoryDTO sendingHistoryDTO)
        {
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@timestamp", SqlDbType.DateTime) { Value = sendingHistoryDTO.timestamp },
                new SqlParameter("@senderId", SqlDbType.Int) { Value = loginService.CurrentUser.Id },
                new SqlParameter("@documentId", SqlDbType.Int) { Value = sendingHistoryDTO.documentId },
                new SqlParameter("@documentNumber", SqlDbType.VarChar, 40) { Value = sendingHistoryDTO.documentNumber },
                new SqlParameter("@type", SqlDbType.TinyInt) { Value = sendingHistoryDTO.type },
                new SqlParameter("@kind", SqlDbType.TinyInt) { Value = sendingHistoryDTO.kind },
                new SqlParameter("@status", SqlDbType.TinyInt) { Value = sendingHistoryDTO.severity },
                new SqlParameter("@description", SqlDbType.VarChar) { Value = sendingHistoryDTO.description }
        };
            var query = $"{INSERT_INTO_KSEF_SENDING_HISTORY} @timestamp, @senderId, @documentId, @documentNumber, @type, @kind, @status, @description";
            var _parameters = parameters;
            ExecWithStoreProcedure(query, _parameters);
        }

        public bool IsSendingHistoryContainsSuccessfulSendOfAttachmentForFileHub(SendingHistoryDTO sendingHistoryDTO, string fileName)
        {
            // A percent sign in the file name is wrapped in brackets so LIKE treats it literally,
            // and null becomes an empty name. For example, "a%b.pdf" becomes the pattern
            // "%Poprawnie wysłano plik %a[%]b.pdf%".
            fileName = fileName == null ? "" : fileName.Replace("%", "[%]");
            fileName = "%Poprawnie wysłano plik %" + fileName + "%";
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                string sqlQuery = @"SELECT 1 FROM HM.KSef_SendingHistory h "
                                + $@"WHERE h.DocumentId = {sendingHistoryDTO.documentId} "
                                + $@"AND h.Status = {(int)sendingHistoryDTO.severity} "
                                + $@"AND h.Type = {(int)sendingHistoryDTO.type} "
                                + "AND h.Description LIKE @description";
                // Only existence matters. Any() runs the query while the context is still open,
                // and each SELECT 1 row yields one SendingHistoryDTO.
                var result = tradeDbContext.Database.SqlQuery<SendingHistoryDTO>(sqlQuery, new SqlParameter("@description", SqlDbType.VarChar) { Value = fileName });
                return result != null && result.Any();
            }
        }

        public bool IsSendingHistoryContainsSuccessfulSendOfFileHubShare(int documentId)
        {
            // The quotes are part of the value because it is concatenated straight into the SQL
            // text instead of being passed as a parameter.
            var fileName = "'Wysłano powiadomienie email do:%'";
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                string sqlQuery = @"SELECT 1 FROM HM.KSef_SendingHistory h "
                                + $@"WHERE h.DocumentId = {documentId} "
                                + $@"AND h.Status = {0} "
                                + $@"AND h.Type = {2} "
                                + "AND h.Description LIKE " + fileName;
                var result = tradeDbContext.Database.SqlQuery<SendingHistoryDTO>(sqlQuery);
                return result != null && result.Any();
            }
        }

        /// <summary>
        /// statusKsef is always sent as given. The date becomes DBNull when it is null, the GUID
        /// when it equals Guid.Empty, and numberKsef when it is null or empty. numberKsef also gets
        /// size 38.
        /// </summary>
        private SqlParameter[] PrepareSaleDocumentKsefParameters(ISaleDocumentKsefDTO saleDocumentKsefDTO)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(new SqlParameter("@statusKsef", SqlDbType.Int) { Value = saleDocumentKsefDTO.statusKsef });
            AddParameterWithCondition(ref sqlParameters, "@dataWystawieniaKsef", SqlDbType.DateTime, saleDocumentKsefDTO.dataWystawieniaKsef != null, saleDocumentKsefDTO.dataWystawieniaKsef, DBNull.Value, 0);
            AddParameterWithCondition(ref sqlParameters, "@guidEarch", SqlDbType.UniqueIdentifier, saleDocumentKsefDTO.guidEarch != default(Guid), saleDocumentKsefDTO.guidEarch, DBNull.Value, 0);
            AddParameterWithCondition(ref sqlParameters, "@numberKsef", SqlDbType.VarChar, !string.IsNullOrEmpty(saleDocumentKsefDTO.numberKsef), saleDocumentKsefDTO.numberKsef, DBNull.Value, 38);
            return sqlParameters.ToArray();
        }

        /// <summary>
        /// Uses valueIfTrue when the condition holds and valueIfFalse otherwise. A size of 0 or
        /// less leaves the parameter's Size unset.
        /// </summary>
        private void AddParameterWithCondition(ref List<SqlParameter> sqlParameters, string parameterName, SqlDbType dbType, bool condition, object valueIfTrue, object valueIfFalse, int size)
        {
            SqlParameter parameter = new SqlParameter(parameterName, dbType);
            if (condition && sqlParameters != null)
            {
                parameter.Value = valueIfTrue;
            }
            else
            {
                parameter.Value = valueIfFalse;
            }
            if (size > 0)
            {
                parameter.Size = size;
            }
            sqlParameters.Add(parameter);
        }

        /// <summary>
        /// Returns the result of ExecuteSqlCommand, which the callers in this class ignore. Each
        /// call runs in its own short-lived context.
        /// </summary>
        private int ExecWithStoreProcedure(string query, params object[] parameters)
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                return tradeDbContext.Database.ExecuteSqlCommand("EXEC " + query, parameters);
            }
        }
        private DataTable GetInvoicesStatusByIdToDataTable(IEnumerable<Guid> ids)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Id", typeof(Guid));

            // Each id becomes one row, and duplicates are kept. An empty input yields an empty
            // table, which is still sent as the parameter.
            foreach (var id in ids)
            {
                DataRow id_row = dataTable.NewRow();
                id_row["Id"] = id;
                dataTable.Rows.Add(id_row);
            }

            return dataTable;
        }

        private SqlParameter[] PrepareGetInvoicesStatusByIdParameters(DataTable dataTable)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>
            {
               new SqlParameter()
               {
                    // A structured parameter needs TypeName so the server can match the DataTable
                    // to the table type.
                    ParameterName = GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_PARAMETER_NAME,
                    SqlDbType = SqlDbType.Structured,
                    TypeName = UUID_LIST_TABLE_TYPE,
                    Value = dataTable
               }
            };
            return sqlParameters.ToArray();
        }
    }
}
