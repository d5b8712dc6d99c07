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

        /// <summary>A condition on what <paramref name="expression"/> makes of the column (of <paramref name="column"/> when the expression names none).</summary>
        public CCondition(CExpression expression, DataColumn column, SSOperationType operation, object value)
            : this(SSLogic.Main, column, operation, value)
        {
            Expression = expression;
        }

        /// <summary>A group of conditions that stands among the main ones.</summary>
        public CCondition(params ICondition[] group) : this(SSLogic.Main, group) { }

        public CCondition(SSLogic logic, params ICondition[] group)
        {
            Logic = logic;
            _group = group ?? new ICondition[0];
        }

        public SSLogic Logic { get; private set; }
        public DataColumn Column { get; }
        public SSOperationType Operation { get; }
        public object Value { get; }
        public CExpression Expression { get; }

        public string ToSql(SqlCommand command)
        {
            if (_group != null) return DALMaker.JoinConditions(_group, command);
            string col = Expression != null ? Expression.ToSql(command, Column) : DALMaker.ColumnName(Column);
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

        /// <summary>How the condition joins the others of its group (settable: a filter switches a group's later conditions to OR).</summary>
        public SSLogic LogicalOperator { get => Logic; set => Logic = value; }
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

        /// <summary>All the column pairs the tables meet on (the first pair is Left and Right).</summary>
        DataColumn[] LeftColumns { get; }
        DataColumn[] RightColumns { get; }

        /// <summary>Further conditions the joined rows must meet; null: none.</summary>
        ICondition[] JoinConditions { get; }
    }

    /// <summary>Joins the table of <see cref="Left"/> (already in the request) with the table of <see cref="Right"/>.</summary>
    public class CJoinCriteria : IJoinCriteria
    {
        public CJoinCriteria(DataColumn left, DataColumn right) : this(left, right, SSJoinType.inner) { }

        /// <summary>An inner join of two tables named with the columns they meet on (each column is of its table).</summary>
        public CJoinCriteria(DataTable leftTable, DataTable rightTable, DataColumn left, DataColumn right) : this(left, right, SSJoinType.inner) { }

        public CJoinCriteria(DataColumn left, DataColumn right, SSJoinType joinType) : this(left, right, joinType, (ICondition[])null) { }

        /// <summary>A join on the two columns with one further condition on the joined table.</summary>
        public CJoinCriteria(DataColumn left, DataColumn right, SSJoinType joinType, ICondition joinCondition)
            : this(left, right, joinType, joinCondition == null ? null : new[] { joinCondition }) { }

        public CJoinCriteria(DataColumn left, DataColumn right, SSJoinType joinType, ICondition[] joinConditions)
            : this(left?.Table, right?.Table, new[] { left }, new[] { right }, joinType, joinConditions) { }

        public CJoinCriteria(DataTable leftTable, DataTable rightTable, DataColumn[] left, DataColumn[] right, SSJoinType joinType)
            : this(leftTable, rightTable, left, right, joinType, null) { }

        /// <summary>A join of two tables on pairs of columns (each column of its table), with further conditions.</summary>
        public CJoinCriteria(DataTable leftTable, DataTable rightTable, DataColumn[] left, DataColumn[] right, SSJoinType joinType, ICondition[] joinConditions)
        {
            LeftColumns = left;
            RightColumns = right;
            Left = left[0];
            Right = right[0];
            JoinType = joinType;
            JoinConditions = joinConditions;
        }

        public DataColumn Left { get; }
        public DataColumn Right { get; }
        public SSJoinType JoinType { get; }
        public DataColumn[] LeftColumns { get; }
        public DataColumn[] RightColumns { get; }
        public ICondition[] JoinConditions { get; }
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

    public enum ExpressionType
    {
        /// <summary>REPLACE(operand, what, with).</summary>
        Replace,
        /// <summary>The operand followed by the arguments.</summary>
        Concat
    }

    /// <summary>A SQL function applied to a column (or to another expression) before it is compared.</summary>
    public class CExpression
    {
        private readonly DataColumn _column;
        private readonly CExpression _inner;

        public CExpression(DataColumn column, ExpressionType type, params object[] arguments) : this(type, arguments) { _column = column; }

        public CExpression(CExpression inner, ExpressionType type, params object[] arguments) : this(type, arguments) { _inner = inner; }

        /// <summary>An expression on the column of the condition it stands in.</summary>
        public CExpression(ExpressionType type, params object[] arguments)
        {
            Type = type;
            Arguments = arguments ?? new object[0];
        }

        public ExpressionType Type { get; }
        public object[] Arguments { get; }

        /// <summary>The SQL text; its arguments go into <paramref name="command"/> as parameters.</summary>
        public string ToSql(SqlCommand command, DataColumn conditionColumn)
        {
            string operand = _inner != null ? _inner.ToSql(command, conditionColumn) : DALMaker.ColumnName(_column ?? conditionColumn);
            var args = Arguments.Select(a => DALMaker.AddParameter(command, a));
            return Type == ExpressionType.Replace
                ? "REPLACE(" + operand + ", " + string.Join(", ", args) + ")"
                : "CONCAT(" + string.Join(", ", new[] { operand }.Concat(args)) + ")";
        }
    }

    public enum AggregateType { Count, Sum, Min, Max, Avg }

    /// <summary>A column of a read request that is read as an aggregate of the rows of its group.</summary>
    public interface IAggregate
    {
        DataColumn Column { get; }
        AggregateType Type { get; }
    }

    public class CAggregate : IAggregate
    {
        public CAggregate(DataColumn column, AggregateType type)
        {
            Column = column;
            Type = type;
        }

        public DataColumn Column { get; }
        public AggregateType Type { get; }
    }

    /// <summary>A column the rows of a read request are grouped by.</summary>
    public interface IGrouppingColumn
    {
        DataColumn Column { get; }
    }

    public class CGrouppingColumn : IGrouppingColumn
    {
        public CGrouppingColumn(DataColumn column) { Column = column; }

        public DataColumn Column { get; }
    }
}
