/*
 * Extension method that reads the "TableName" string parameter from the operation arguments and
 * returns the matching Tables enum value boxed as object, or null when it does not parse.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public static class TableNameConverter
    {
        public static object GetTableId(this ExecuteOperationArgs operationArgs)
        {
            var tableName = operationArgs.GetParam<string>("TableName");
            var isTable = System.Enum.TryParse(tableName, out Tables table);

            if (isTable)
                return table;

            return null;
        }
    }
}
