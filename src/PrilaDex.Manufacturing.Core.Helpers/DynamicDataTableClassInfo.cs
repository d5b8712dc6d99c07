using System.Data;
using System.Linq;
using DevExpress.Xpo.Metadata;

namespace PrilaDex.Manufacturing.Core.Helpers
{
    /// <summary>
    /// A persistent class built at run time from the schema of a database view (a DataTable filled by
    /// FillSchema): one member per column, the table's primary key column as the key.
    /// </summary>
    public class DynamicDataTableClassInfo : XPClassInfo
    {
        public DynamicDataTableClassInfo(XPDictionary dictionary, DataTable table) : base(dictionary, table.TableName)
        {
            foreach (DataColumn column in table.Columns)
                CreateMember(column.ColumnName, column.DataType, table.PrimaryKey.Contains(column));
        }
    }
}
