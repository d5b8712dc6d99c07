using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>A condition of a data request: a column compared with a value, or a group of conditions.</summary>
    public interface ICondition
    {
        SSLogic Logic { get; }

        /// <summary>The SQL text of the condition; its values go into <paramref name="command"/> as parameters.</summary>
        string ToSql(SqlCommand command);
    }

    public class CCondition : ICondition
    {
        private readonly ICondition[] _group;

        public CCondition(DataColumn column, object value) : this(SSLogic.Main, column, SSOperationType.Equal, value) { }

        public CCondition(DataColumn column, SSOperationType operation, object value) : this(SSLogic.Main, column, operation, value) { }

        public CCondition(SSLogic logic, DataColumn column, SSOperationType operation, object value)
        {
            Logic = logic;
            Column = column ?? throw new ArgumentNullException(nameof(column));
            Operation = operation;
            Value = value;
        }

        public CCondition(SSLogic logic, params ICondition[] group)
        {
            Logic = logic;
            _group = group ?? new ICondition[0];
        }

        public SSLogic Logic { get; }
        public DataColumn Column { get; }
        public SSOperationType Operation { get; }
        public object Value { get; }

        public string ToSql(SqlCommand command)
        {
            if (_group != null) return DALMaker.JoinConditions(_group, command);
            string col = DALMaker.ColumnName(Column);
            switch (Operation)
            {
                case SSOperationType.IsNull: return col + " IS NULL";
                case SSOperationType.IsNotNull: return col + " IS NOT NULL";
            }
            if (Value == null || Value is DBNull)
                return col + (Operation == SSOperationType.NotEqual ? " IS NOT NULL" : " IS NULL");
            if (Operation == SSOperationType.In || Operation == SSOperationType.NotInList)
            {
                var values = (Value is IEnumerable e && !(Value is string) ? e.Cast<object>() : new[] { Value }).ToList();
                if (values.Count == 0) return Operation == SSOperationType.In ? "1=0" : "1=1";
                var names = values.Select(v => DALMaker.AddParameter(command, v));
                return col + (Operation == SSOperationType.In ? " IN (" : " NOT IN (") + string.Join(", ", names) + ")";
            }
            object value = Value is IIdentifier id ? (object)(id.GuidId != Guid.Empty ? (object)id.GuidId : id.IntId) : Value;
            if (Operation == SSOperationType.Starting) value = value + "%";
            string p = DALMaker.AddParameter(command, value);
            switch (Operation)
            {
                case SSOperationType.NotEqual: return col + " <> " + p;
                case SSOperationType.Less: return col + " < " + p;
                case SSOperationType.LessOrEqual: return col + " <= " + p;
                case SSOperationType.Greater: return col + " > " + p;
                case SSOperationType.GreaterOrEqual: return col + " >= " + p;
                case SSOperationType.Like:
                case SSOperationType.Starting: return col + " LIKE " + p;
                case SSOperationType.NotLike: return col + " NOT LIKE " + p;
                default: return col + " = " + p;
            }
        }
    }

    /// <summary>The kind of a join. Synonyms share one value.</summary>
    public enum SSJoinType
    {
        inner = 0, Inner = inner, INNER_JOIN = inner,
        left = 1, Left = left, LeftOuter = left,
        right = 2,
        full = 3
    }

    /// <summary>A join of a read request: the column of the table already in the request and the column it meets.</summary>
    public interface IJoinCriteria
    {
        DataColumn Left { get; }
        DataColumn Right { get; }
        SSJoinType JoinType { get; }
    }

    /// <summary>Joins the table of <see cref="Left"/> (already in the request) with the table of <see cref="Right"/>.</summary>
    public class CJoinCriteria : IJoinCriteria
    {
        public CJoinCriteria(DataColumn left, DataColumn right) : this(left, right, SSJoinType.inner) { }

        /// <summary>An inner join of two tables named with the columns they meet on (each column is of its table).</summary>
        public CJoinCriteria(DataTable leftTable, DataTable rightTable, DataColumn left, DataColumn right) : this(left, right, SSJoinType.inner) { }

        public CJoinCriteria(DataColumn left, DataColumn right, SSJoinType joinType)
        {
            Left = left;
            Right = right;
            JoinType = joinType;
        }

        public DataColumn Left { get; }
        public DataColumn Right { get; }
        public SSJoinType JoinType { get; }
    }

    /// <summary>A column read by a join request, under an alias.</summary>
    public interface IResultColumn
    {
        DataColumn Column { get; }
        string Alias { get; }
    }

    public class CResultColumn : IResultColumn
    {
        public CResultColumn(DataColumn column) : this(column, column.ColumnName) { }

        public CResultColumn(DataColumn column, string alias)
        {
            Column = column;
            Alias = string.IsNullOrEmpty(alias) ? column.ColumnName : alias;
        }

        public DataColumn Column { get; }
        public string Alias { get; }
    }

    public interface IOrderedCol
    {
        DataColumn Column { get; }
        bool Descending { get; }
    }

    public enum SSOrder { SSOrderAscending = 0, ssoAscending = 0, SSOrderDescending = 1, ssoDescending = 1 }

    public class COrderedCol : IOrderedCol
    {
        public COrderedCol(DataColumn column) : this(column, false) { }

        public COrderedCol(DataTable table, DataColumn column, SSOrder order) : this(column, order == SSOrder.SSOrderDescending) { }

        public COrderedCol(DataColumn column, bool descending)
        {
            Column = column;
            Descending = descending;
        }

        public DataColumn Column { get; }
        public bool Descending { get; }
    }
}
