using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>A parameter of a stored-procedure request; an output value is read back into <see cref="Value"/>.</summary>
    public class DALParameter
    {
        public DALParameter(string name, DbType type, object value, ParameterDirection direction)
        {
            Name = name;
            Type = type;
            Value = value;
            Direction = direction;
        }

        public string Name { get; }
        public DbType Type { get; }
        public object Value { get; set; }
        public ParameterDirection Direction { get; }
    }

    public interface IDALRequest
    {
        /// <summary>"SCTReservedCommandRead", "SCTReservedCommandSave", another reserved command or a stored procedure.</summary>
        string Command { get; }
        DataTable Table { get; }
    }

    public class CDALRequest : IDALRequest
    {
        public const string ReadCommand = "SCTReservedCommandRead";
        public const string SaveCommand = "SCTReservedCommandSave";

        public CDALRequest(string command, DataTable table, params DALParameter[] parameters)
        {
            Command = command;
            Table = table;
            Parameters = parameters?.ToList() ?? new List<DALParameter>();
        }

        public CDALRequest(DataTable table, params ICondition[] conditions) : this(ReadCommand, table)
        {
            Conditions = conditions?.ToList() ?? new List<ICondition>();
        }

        /// <summary>A join read of the given columns; it starts from the table of the first column.</summary>
        public CDALRequest(IEnumerable<IResultColumn> columns, IEnumerable<IJoinCriteria> joins, IEnumerable<ICondition> conditions)
            : this(columns.First().Column.Table, conditions?.ToArray())
        {
            ResultColumns = columns.ToList();
            Joins = joins?.ToList() ?? new List<IJoinCriteria>();
        }

        /// <summary>
        /// A read of the table (of the first result column when no table is given): its conditions and those of the
        /// joined read, the result columns, joins, order, aggregates of the grouped rows and the number of rows.
        /// </summary>
        public CDALRequest(DataTable table, IEnumerable<ICondition> conditions, IEnumerable<IResultColumn> resultColumns,
            IEnumerable<IJoinCriteria> joins, IEnumerable<ICondition> joinedConditions, IEnumerable<IOrderedCol> orderBy = null,
            IEnumerable<IAggregate> aggregates = null, IEnumerable<IGrouppingColumn> groupping = null, int? maxRows = null,
            ResultSetModifiers resultModifier = ResultSetModifiers.None)
            : this(table ?? resultColumns.First().Column.Table,
                   (conditions ?? new ICondition[0]).Concat(joinedConditions ?? new ICondition[0]).ToArray())
        {
            ResultColumns = resultColumns?.ToList();
            Joins = joins?.ToList();
            OrderBy = orderBy?.ToList();
            Aggregates = aggregates?.ToList();
            Groupping = groupping?.ToList();
            MaxRows = maxRows ?? -1;
            ResultModifier = resultModifier;
        }

        public string Command { get; }
        public DataTable Table { get; }
        public List<DALParameter> Parameters { get; }
        public List<IAggregate> Aggregates { get; set; }
        public List<IGrouppingColumn> Groupping { get; set; }
        public List<ICondition> Conditions { get; set; } = new List<ICondition>();
        public List<IResultColumn> ResultColumns { get; set; }
        public List<IJoinCriteria> Joins { get; set; }
        public List<IOrderedCol> OrderBy { get; set; }
        public int MaxRows { get; set; } = -1;

        /// <summary>How the read rows are shaped (distinct rows only ...).</summary>
        public ResultSetModifiers ResultModifier { get; set; }

        /// <summary>When true, a stored procedure also gets one parameter per column of the table's first row.</summary>
        public bool CreateParametersForColumns { get; set; } = true;
    }

    /// <summary>A request that updates the given columns of the rows that meet the conditions.</summary>
    public class CDALUpdateRequest : CDALRequest
    {
        public CDALUpdateRequest(DataTable table, IDictionary<DataColumn, object> values, params ICondition[] conditions)
            : base("SCTReservedCommandUpdate", table)
        {
            Values = values;
            Conditions = conditions?.ToList() ?? new List<ICondition>();
        }

        public CDALUpdateRequest(DataTable table, IUpdateItem[] items, params ICondition[] conditions)
            : this(table, items.ToDictionary(i => i.Column, i => i.Value), conditions) { }

        public IDictionary<DataColumn, object> Values { get; }
    }

    /// <summary>A column an update request sets, with its new value.</summary>
    public interface IUpdateItem
    {
        DataColumn Column { get; }
        object Value { get; }
    }

    public class CUpdateColumn : IUpdateItem
    {
        public CUpdateColumn(DataColumn column, object value)
        {
            Column = column;
            Value = value;
        }

        public DataColumn Column { get; }
        public object Value { get; }
    }

    public interface IDALResult : IResult
    {
        /// <summary>The rows read: the request's own table, or a "LastJoinRead" table for a join.</summary>
        DataSet ResultDataSet { get; }

        /// <summary>Named answers of reserved commands and output parameters.</summary>
        object ResultData { get; }

        int RowsAffected { get; }

        /// <summary>The table the rows were read into: the request's own, or the "LastJoinRead" table of a join.</summary>
        DataTable ResultDataTable { get; }

        /// <summary>A reader over <see cref="ResultDataTable"/>; the caller disposes it.</summary>
        DbDataReader DataReader { get; }
    }

    [Flags]
    public enum ResultSetModifiers
    {
        None = 0,
        DistinctRows = 1
    }

    public class CDALResult : CResult, IDALResult
    {
        public CDALResult(string name) : base(name) { }

        public DataSet ResultDataSet { get; set; }
        public object ResultData { get; set; }
        public int RowsAffected { get; set; }
        public DataTable ResultDataTable { get; set; }
        public DbDataReader DataReader => ResultDataTable?.CreateDataReader();
    }

    /// <summary>Builds requests and the SQL text for them.</summary>
    public static class DALMaker
    {
        public const string JoinResultTable = "LastJoinRead";

        public static CDALRequest MakeRequest(string command, DataTable table) => new CDALRequest(command, table);

        public static CDALRequest MakeReadRequest(DataTable table, params ICondition[] conditions) => new CDALRequest(table, conditions);

        /// <summary>A read of the table's rows that meet the conditions, in the given order.</summary>
        public static CDALRequest MakeReadRequest(DataTable table, ICondition[] conditions, IOrderedCol[] orderBy)
            => new CDALRequest(table, conditions) { OrderBy = orderBy == null ? null : new List<IOrderedCol>(orderBy) };

        public static CDALRequest MakeJoinReadRequest(DataTable table, IResultColumn[] columns, IJoinCriteria[] joins, ICondition[] conditions)
            => MakeJoinReadRequest(table, columns, joins, conditions, null, null);

        public static CDALRequest MakeJoinReadRequest(DataTable table, IResultColumn[] columns, IJoinCriteria[] joins, ICondition[] conditions,
            IOrderedCol[] orderBy, int? maxRows)
            => new CDALRequest(table, conditions)
            {
                ResultColumns = columns?.ToList() ?? new List<IResultColumn>(),
                Joins = joins?.ToList() ?? new List<IJoinCriteria>(),
                OrderBy = orderBy?.ToList(),
                MaxRows = maxRows ?? -1
            };

        /// <summary>A condition on the guid column when the identifier has a guid, else on the integer key.</summary>
        public static ICondition MakeIdentifierCondition(IIdentifier id, DataColumn idColumn, DataColumn guidColumn)
            => id != null && id.GuidId != Guid.Empty && guidColumn != null
                ? new CCondition(guidColumn, id.GuidId)
                : new CCondition(idColumn, id?.IntId ?? 0);

        /// <summary>The database name of a table: its "DbName" extended property, or schema-qualified name.</summary>
        public static string TableName(DataTable table)
        {
            string name = table.ExtendedProperties["DbName"] as string;
            if (string.IsNullOrEmpty(name))
                name = string.IsNullOrEmpty(table.Namespace) ? table.TableName : table.Namespace + "." + table.TableName;
            return string.Join(".", name.Split('.').Select(p => "[" + p.Trim('[', ']') + "]"));
        }

        public static string ColumnName(DataColumn column)
            => (column.Table != null ? TableName(column.Table) + "." : string.Empty) + "[" + column.ColumnName + "]";

        internal static string AddParameter(SqlCommand command, object value)
        {
            string name = "@p" + command.Parameters.Count;
            command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            return name;
        }

        /// <summary>Main conditions joined by AND; alternatives, when any, joined to them by OR.</summary>
        internal static string JoinConditions(IEnumerable<ICondition> conditions, SqlCommand command)
        {
            var list = conditions.Where(c => c != null).ToList();
            var main = list.Where(c => c.Logic == SSLogic.Main).Select(c => "(" + c.ToSql(command) + ")").ToList();
            var alt = list.Where(c => c.Logic == SSLogic.Alternative).Select(c => "(" + c.ToSql(command) + ")").ToList();
            string sql = string.Join(" AND ", main);
            if (alt.Count > 0) sql = (sql.Length > 0 ? "(" + sql + ") OR " : string.Empty) + string.Join(" OR ", alt);
            return sql.Length == 0 ? "1=1" : sql;
        }

        private static string JoinKeyword(SSJoinType joinType)
            => joinType == SSJoinType.left ? "LEFT" : joinType == SSJoinType.right ? "RIGHT" : joinType == SSJoinType.full ? "FULL" : "INNER";

        internal static SqlCommand BuildRead(CDALRequest request, SqlConnection connection)
        {
            var cmd = connection.CreateCommand();
            var table = request.Table;
            string top = request.MaxRows > 0 ? "TOP " + request.MaxRows + " " : string.Empty;
            string columns;
            string from = TableName(table);
            var aggregates = request.Aggregates ?? new List<IAggregate>();
            string Read(DataColumn c)
            {
                var a = aggregates.FirstOrDefault(x => x.Column == c);
                return a == null ? ColumnName(c) : a.Type.ToString().ToUpperInvariant() + "(" + ColumnName(c) + ")";
            }
            if (request.ResultColumns != null && request.ResultColumns.Count > 0)
                columns = string.Join(", ", request.ResultColumns.Select(c => Read(c.Column) + " AS [" + c.Alias + "]")
                    .Concat(aggregates.Where(a => request.ResultColumns.All(c => c.Column != a.Column)).Select(a => Read(a.Column) + " AS [" + a.Column.ColumnName + "]")));
            else if (table.Columns.Count > 0)
                columns = string.Join(", ", table.Columns.Cast<DataColumn>().Select(ColumnName));
            else
                columns = "*";
            if (request.Joins != null)
                foreach (var j in request.Joins)
                    from += " " + JoinKeyword(j.JoinType) + " JOIN " + TableName(j.Right.Table)
                            + " ON " + string.Join(" AND ", (j.LeftColumns ?? new[] { j.Left }).Select((c, i) => ColumnName(c) + " = " + ColumnName((j.RightColumns ?? new[] { j.Right })[i])))
                            + (j.JoinConditions != null && j.JoinConditions.Length > 0 ? " AND (" + JoinConditions(j.JoinConditions, cmd) + ")" : string.Empty);
            string distinct = (request.ResultModifier & ResultSetModifiers.DistinctRows) != 0 ? "DISTINCT " : string.Empty;
            cmd.CommandText = "SELECT " + distinct + top + columns + " FROM " + from + " WHERE " + JoinConditions(request.Conditions, cmd);
            if (request.Groupping != null && request.Groupping.Count > 0)
                cmd.CommandText += " GROUP BY " + string.Join(", ", request.Groupping.Select(g => ColumnName(g.Column)));
            if (request.OrderBy != null && request.OrderBy.Count > 0)
                cmd.CommandText += " ORDER BY " + string.Join(", ", request.OrderBy.Select(o => ColumnName(o.Column) + (o.Descending ? " DESC" : "")));
            return cmd;
        }
    }
}
