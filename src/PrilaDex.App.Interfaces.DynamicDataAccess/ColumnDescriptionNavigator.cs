using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.SQL.DAL;

namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// The descriptions of the dynamic grids from the company database: a grid is named after the view (or table) it
    /// reads ("OffersCardIndexView", "ChangeHistoryCardIndexView" ...), and that view's columns, with their types, are
    /// the grid's columns, headed by their names (the user's layout orders and hides them). Null where the database
    /// holds no view of the name.
    /// </summary>
    public class ColumnDescriptionNavigator : IColumnDescriptionNavigator
    {
        public GridDescriptionDTO GetDescription(string gridName)
        {
            using (var connection = new SqlConnection(ConnectionStringSupplier.ConnectionString))
            {
                connection.Open();
                string schema;
                using (var find = new SqlCommand("SELECT TOP 1 TABLE_SCHEMA FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @name ORDER BY TABLE_SCHEMA", connection))
                {
                    find.Parameters.AddWithValue("@name", gridName);
                    schema = find.ExecuteScalar() as string;
                }
                if (schema == null)
                    return null;

                using (var read = new SqlCommand($"SELECT * FROM [{schema.Replace("]", "]]")}].[{gridName.Replace("]", "]]")}]", connection))
                using (var reader = read.ExecuteReader(CommandBehavior.SchemaOnly))
                {
                    var columns = reader.GetSchemaTable().Rows.Cast<DataRow>().Select(column => (IColumnDynamicPropertyData)new ColumnDescription
                    {
                        FieldName = (string)column["ColumnName"],
                        HeaderText = (string)column["ColumnName"],
                        FieldType = (bool)column["AllowDBNull"] && ((Type)column["DataType"]).IsValueType
                            ? typeof(Nullable<>).MakeGenericType((Type)column["DataType"]) : (Type)column["DataType"],
                    });
                    return new GridDescriptionDTO { TableName = schema + "." + gridName, ColumnDescriptions = columns.ToArray() };
                }
            }
        }
    }
}
