/*
 * AddNewRecord does two things on every call. First it passes DALSql.Ensure a script that creates
 * the SSCommon schema, the history table and the card index view where they are missing. Then it
 * inserts one row through DALSql.Execute with the fourteen arguments bound as @p0 to @p13 in
 * order. Id and OperationDate are not inserted; they take the identity and GETDATE() defaults.
 * details is stored as Newtonsoft JSON text, or NULL when it is null.
 */
using Newtonsoft.Json;
using Symfonia.Common.DAL;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The history of the users' operations in the company database (SSCommon.STUserOperationsHistory, created at first
    /// use with the view UserOperationsHistoryCardIndexView that 013's card index reads): a row an operation, with the
    /// time it was written and its details as JSON.
    /// </summary>
    public class UserOperationsHistoryService : IUserOperationsHistoryService
    {
        /// <summary>
        /// The schema-qualified name appears in the create script, the view and the insert, so all
        /// three stay in step.
        /// </summary>
        private const string Table = "SSCommon.STUserOperationsHistory";

        public void AddNewRecord(string login, string area, string operation, string documentSymbol, string documentNumber,
            string contractorShortcut, string contractorName, string objectName, string description, string moduleCode,
            int objectId, string year, string computerName, object details)
        {
            // Each CREATE is guarded by an IF ... IS NULL test, so the script changes nothing once
            // all the objects exist. CREATE SCHEMA and CREATE VIEW run inside EXEC because SQL
            // Server requires each to be the first statement of its batch.
            DALSql.Ensure(Table,
                "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
                "IF OBJECT_ID('" + Table + "') IS NULL CREATE TABLE " + Table + " (Id int IDENTITY PRIMARY KEY, OperationDate datetime NOT NULL DEFAULT GETDATE(), Login nvarchar(128) NULL," +
                " Area nvarchar(100) NULL, Operation nvarchar(100) NULL, DocumentSymbol nvarchar(50) NULL, DocumentNumber nvarchar(100) NULL, ContractorShortcut nvarchar(100) NULL," +
                " ContractorName nvarchar(400) NULL, ObjectName nvarchar(200) NULL, Description nvarchar(max) NULL, ModuleCode nvarchar(20) NULL, ObjectId int NOT NULL, Year nvarchar(20) NULL," +
                " ComputerName nvarchar(128) NULL, Details nvarchar(max) NULL);" +
                "IF OBJECT_ID('dbo.UserOperationsHistoryCardIndexView') IS NULL EXEC('CREATE VIEW dbo.UserOperationsHistoryCardIndexView AS SELECT * FROM " + Table + "')");
            // Values bind by position: login is @p0, objectId @p10, computerName @p12 and the
            // details JSON @p13. ObjectId is the only NOT NULL column the insert fills, matching
            // the int parameter.
            DALSql.Execute("INSERT INTO " + Table + " (Login, Area, Operation, DocumentSymbol, DocumentNumber, ContractorShortcut, ContractorName, ObjectName, Description, ModuleCode," +
                " ObjectId, Year, ComputerName, Details) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                login, area, operation, documentSymbol, documentNumber, contractorShortcut, contractorName, objectName, description, moduleCode, objectId, year, computerName,
                details == null ? null : JsonConvert.SerializeObject(details));
        }
    }
}
