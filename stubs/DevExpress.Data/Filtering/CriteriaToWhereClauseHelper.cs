// Stand-in for DevExpress.Data.Filtering.CriteriaToWhereClauseHelper: prints a criteria tree as the
// text of an MS SQL WHERE clause (columns in brackets, values as SQL literals; custom functions
// print themselves through ICustomFunctionOperatorFormattable).
using System;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public static class CriteriaToWhereClauseHelper
    {
        public static string GetMsSqlWhere(CriteriaOperator op) => ReferenceEquals(op, null) ? string.Empty : Sql(op);

        static string Sql(CriteriaOperator op)
        {
            switch (op)
            {
                case null: return "null";
                case OperandProperty p: return "[" + p.PropertyName.Replace("]", "]]").Replace(".", "].[") + "]";
                case OperandValue v: return Literal(v.Value);
                case BinaryOperator b: return Binary(b);
                case GroupOperator g:
                    return g.Operands.Count == 0 ? "(1=1)"
                        : "(" + string.Join(g.OperatorType == GroupOperatorType.And ? " and " : " or ", g.Operands.Select(Sql)) + ")";
                case UnaryOperator u:
                    switch (u.OperatorType)
                    {
                        case UnaryOperatorType.Not: return "not (" + Sql(u.Operand) + ")";
                        case UnaryOperatorType.IsNull: return "(" + Sql(u.Operand) + " is null)";
                        case UnaryOperatorType.Minus: return "(-" + Sql(u.Operand) + ")";
                        case UnaryOperatorType.BitwiseNot: return "(~" + Sql(u.Operand) + ")";
                        default: return Sql(u.Operand);
                    }
                case InOperator i:
                    return i.Operands.Count == 0 ? "(1=0)" : "(" + Sql(i.LeftOperand) + " in (" + string.Join(", ", i.Operands.Select(Sql)) + "))";
                case BetweenOperator bw: return "(" + Sql(bw.TestExpression) + " between " + Sql(bw.BeginExpression) + " and " + Sql(bw.EndExpression) + ")";
                case FunctionOperator f: return Function(f);
                default: throw new NotSupportedException("Criteria " + op.GetType().Name + " has no MS SQL form.");
            }
        }

        static string Binary(BinaryOperator b)
        {
            string l = Sql(b.LeftOperand), r = Sql(b.RightOperand);
            switch (b.OperatorType)
            {
                case BinaryOperatorType.Equal: return "(" + l + " = " + r + ")";
                case BinaryOperatorType.NotEqual: return "(" + l + " <> " + r + ")";
                case BinaryOperatorType.Greater: return "(" + l + " > " + r + ")";
                case BinaryOperatorType.Less: return "(" + l + " < " + r + ")";
                case BinaryOperatorType.LessOrEqual: return "(" + l + " <= " + r + ")";
                case BinaryOperatorType.GreaterOrEqual: return "(" + l + " >= " + r + ")";
                case BinaryOperatorType.Like: return "(" + l + " like " + r + ")";
                case BinaryOperatorType.BitwiseAnd: return "(" + l + " & " + r + ")";
                case BinaryOperatorType.BitwiseOr: return "(" + l + " | " + r + ")";
                case BinaryOperatorType.BitwiseXor: return "(" + l + " ^ " + r + ")";
                case BinaryOperatorType.Divide: return "(" + l + " / " + r + ")";
                case BinaryOperatorType.Modulo: return "(" + l + " % " + r + ")";
                case BinaryOperatorType.Multiply: return "(" + l + " * " + r + ")";
                case BinaryOperatorType.Plus: return "(" + l + " + " + r + ")";
                default: return "(" + l + " - " + r + ")";
            }
        }

        static string Like(string s) => s.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");

        static string Function(FunctionOperator f)
        {
            var a = f.Operands.Select(Sql).ToArray();
            string A(int i) => i < a.Length ? a[i] : "null";
            switch (f.OperatorType)
            {
                case FunctionOperatorType.Custom:
                case FunctionOperatorType.CustomNonDeterministic:
                    var name = (f.Operands.FirstOrDefault() as OperandValue)?.Value as string;
                    if (CriteriaOperator.GetCustomFunction(name) is ICustomFunctionOperatorFormattable formattable)
                        return formattable.Format(typeof(System.Data.SqlClient.SqlConnection), a.Skip(1).ToArray());
                    throw new NotSupportedException("Custom function " + name + " has no MS SQL form.");
                case FunctionOperatorType.Iif: return "(case when " + A(0) + " then " + A(1) + " else " + A(2) + " end)";
                case FunctionOperatorType.IsNull: return a.Length == 1 ? "(" + A(0) + " is null)" : "isnull(" + A(0) + ", " + A(1) + ")";
                case FunctionOperatorType.IsNullOrEmpty: return "(" + A(0) + " is null or len(" + A(0) + ") = 0)";
                case FunctionOperatorType.Trim: return "ltrim(rtrim(" + A(0) + "))";
                case FunctionOperatorType.Len: return "len(" + A(0) + ")";
                case FunctionOperatorType.Substring: return "substring(" + A(0) + ", (" + A(1) + ") + 1, " + (a.Length > 2 ? A(2) : "len(" + A(0) + ")") + ")";
                case FunctionOperatorType.Upper: return "upper(" + A(0) + ")";
                case FunctionOperatorType.Lower: return "lower(" + A(0) + ")";
                case FunctionOperatorType.Concat: return "(" + string.Join(" + ", a) + ")";
                case FunctionOperatorType.ToStr: return "cast(" + A(0) + " as nvarchar(max))";
                case FunctionOperatorType.Replace: return "replace(" + A(0) + ", " + A(1) + ", " + A(2) + ")";
                case FunctionOperatorType.CharIndex: return "(charindex(" + A(0) + ", " + A(1) + ") - 1)";
                case FunctionOperatorType.Abs: return "abs(" + A(0) + ")";
                case FunctionOperatorType.Round: return "round(" + A(0) + ", " + (a.Length > 1 ? A(1) : "0") + ")";
                case FunctionOperatorType.Ceiling: return "ceiling(" + A(0) + ")";
                case FunctionOperatorType.Floor: return "floor(" + A(0) + ")";
                case FunctionOperatorType.ToInt: return "cast(" + A(0) + " as int)";
                case FunctionOperatorType.ToLong: return "cast(" + A(0) + " as bigint)";
                case FunctionOperatorType.ToDouble: return "cast(" + A(0) + " as float)";
                case FunctionOperatorType.ToDecimal: return "cast(" + A(0) + " as money)";
                case FunctionOperatorType.StartsWith: return "(" + A(0) + " like " + Pattern(f, 1, "", "%") + ")";
                case FunctionOperatorType.EndsWith: return "(" + A(0) + " like " + Pattern(f, 1, "%", "") + ")";
                case FunctionOperatorType.Contains: return "(" + A(0) + " like " + Pattern(f, 1, "%", "%") + ")";
                case FunctionOperatorType.GetDate: return "cast(floor(cast(" + A(0) + " as float)) as datetime)";
                case FunctionOperatorType.GetYear: return "datepart(yyyy, " + A(0) + ")";
                case FunctionOperatorType.GetMonth: return "datepart(mm, " + A(0) + ")";
                case FunctionOperatorType.GetDay: return "datepart(dd, " + A(0) + ")";
                case FunctionOperatorType.GetHour: return "datepart(hh, " + A(0) + ")";
                case FunctionOperatorType.GetMinute: return "datepart(mi, " + A(0) + ")";
                case FunctionOperatorType.GetSecond: return "datepart(ss, " + A(0) + ")";
                case FunctionOperatorType.GetDayOfWeek: return "((datepart(dw, " + A(0) + ") + @@datefirst - 1) % 7)";
                case FunctionOperatorType.AddDays: return "dateadd(dd, " + A(1) + ", " + A(0) + ")";
                case FunctionOperatorType.AddMonths: return "dateadd(mm, " + A(1) + ", " + A(0) + ")";
                case FunctionOperatorType.AddYears: return "dateadd(yyyy, " + A(1) + ", " + A(0) + ")";
                case FunctionOperatorType.AddHours: return "dateadd(hh, " + A(1) + ", " + A(0) + ")";
                case FunctionOperatorType.AddMinutes: return "dateadd(mi, " + A(1) + ", " + A(0) + ")";
                case FunctionOperatorType.Now: return "getdate()";
                case FunctionOperatorType.Today:
                case FunctionOperatorType.LocalDateTimeToday: return "cast(floor(cast(getdate() as float)) as datetime)";
                default: throw new NotSupportedException("Function " + f.OperatorType + " has no MS SQL form.");
            }
        }

        // A constant pattern is escaped for LIKE; any other operand is joined with the wildcards.
        static string Pattern(FunctionOperator f, int i, string before, string after)
        {
            var op = i < f.Operands.Count ? f.Operands[i] : null;
            if (op is OperandValue v && v.Value != null)
                return Literal(before + Like(Convert.ToString(v.Value, CultureInfo.InvariantCulture)) + after);
            var s = Sql(op);
            return (before.Length > 0 ? "N'" + before + "' + " : "") + s + (after.Length > 0 ? " + N'" + after + "'" : "");
        }

        static string Literal(object v)
        {
            switch (v)
            {
                case null: return "null";
                case DBNull _: return "null";
                case string s: return "N'" + s.Replace("'", "''") + "'";
                case char c: return "N'" + (c == '\'' ? "''" : c.ToString()) + "'";
                case bool b: return b ? "1" : "0";
                case DateTime d: return "'" + d.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                case Guid g: return "'" + g.ToString() + "'";
                case Enum e: return Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return "N'" + v.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
