// Stand-in for DevExpress.Data.Filtering criteria objects: the operator tree that the callers build or parse,
// printed back as criteria text and evaluated in memory against objects (CriteriaEvaluator.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like, BitwiseAnd, BitwiseOr, BitwiseXor, Divide, Modulo, Multiply, Plus, Minus }
    public enum GroupOperatorType { And, Or }
    public enum UnaryOperatorType { BitwiseNot, Plus, Minus, Not, IsNull }
    public enum Aggregate { Exists, Count, Max, Min, Avg, Sum, Single }
    public enum FunctionOperatorType
    {
        None, Custom, CustomNonDeterministic, Iif, IsNull, IsNullOrEmpty, Trim, Len, Substring, Upper, Lower, Concat,
        Ascii, Char, ToStr, Replace, Reverse, Insert, CharIndex, Remove, Abs, Sqr, Cos, Sin, Atn, Exp, Log, Rnd, Tan,
        Power, Sign, Round, Ceiling, Floor, Max, Min, ToInt, ToLong, ToFloat, ToDouble, ToDecimal, PadLeft, PadRight,
        StartsWith, EndsWith, Contains, GetDate, GetYear, GetMonth, GetDay, GetHour, GetMinute, GetSecond, GetDayOfWeek,
        AddDays, AddMonths, AddYears, AddHours, AddMinutes, Now, Today, LocalDateTimeToday
    }

    public abstract class CriteriaOperator
    {
        /// <summary>
        /// In this stub, each node evaluates and prints itself through these two members. The
        /// criteria visitor interfaces and the Accept methods of DevExpress are not present, so
        /// code written against those has nothing to call here.
        /// </summary>
        internal abstract object Eval(CriteriaEvaluator e);
        internal abstract string Text();
        public override string ToString() => Text();

        public static CriteriaOperator Parse(string criteria, params object[] parameters) => CriteriaParser.Parse(criteria, parameters);
        /// <summary>
        /// This stub returns the same instance, while DevExpress returns a deep copy of the tree.
        /// Editing the result here also changes the operator that was passed in.
        /// </summary>
        public static CriteriaOperator Clone(CriteriaOperator op) => op;
        public static string ToString(CriteriaOperator op) => op?.Text() ?? string.Empty;

        public static CriteriaOperator And(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.And, operands);
        public static CriteriaOperator Or(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.Or, operands);

        static readonly Dictionary<string, ICustomFunctionOperator> custom = new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);
        public static void RegisterCustomFunction(ICustomFunctionOperator function) { lock (custom) custom[function.Name] = function; }
        internal static ICustomFunctionOperator GetCustomFunction(string name) { lock (custom) return custom.TryGetValue(name, out var f) ? f : null; }

        public static CriteriaOperator operator &(CriteriaOperator left, CriteriaOperator right) => And(left, right);
        public static CriteriaOperator operator |(CriteriaOperator left, CriteriaOperator right) => Or(left, right);
        public static CriteriaOperator operator !(CriteriaOperator operand) => new UnaryOperator(UnaryOperatorType.Not, operand);

        internal static string Quote(object v)
        {
            switch (v)
            {
                case null: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "True" : "False";
                case DateTime d: return "#" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                case Guid g: return "{" + g + "}";
                case Enum en: return Convert.ToInt64(en).ToString(CultureInfo.InvariantCulture);
                case decimal m: return m.ToString(CultureInfo.InvariantCulture) + "m";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return "'" + v.ToString().Replace("'", "''") + "'";
            }
        }
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public virtual object Value { get; set; }
        internal override object Eval(CriteriaEvaluator e) => Value;
        internal override string Text() => Quote(Value);

        // Declared here, not on OperandProperty, so that "property != null" stays a reference comparison.
        public static BinaryOperator operator ==(CriteriaOperator left, OperandValue right) => new BinaryOperator(left, right, BinaryOperatorType.Equal);
        public static BinaryOperator operator !=(CriteriaOperator left, OperandValue right) => new BinaryOperator(left, right, BinaryOperatorType.NotEqual);
        /// <summary>
        /// Equality here is by reference only, so two OperandValue objects holding the same value
        /// are unequal. DevExpress compares criteria operators by structure and value.
        /// </summary>
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        internal override object Eval(CriteriaEvaluator e) => e.GetProperty(PropertyName);
        internal override string Text() => "[" + PropertyName + "]";

        public override bool Equals(object obj) => obj is OperandProperty p && p.PropertyName == PropertyName;
        public override int GetHashCode() => PropertyName?.GetHashCode() ?? 0;
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator() { }
        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType type)
        { LeftOperand = leftOperand; RightOperand = rightOperand; OperatorType = type; }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
            : this(new OperandProperty(propertyName), value as CriteriaOperator ?? new OperandValue(value), type) { }
        public BinaryOperator(string propertyName, object value) : this(propertyName, value, BinaryOperatorType.Equal) { }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }
        internal override object Eval(CriteriaEvaluator e) => CriteriaEvaluator.Binary(OperatorType, LeftOperand?.Eval(e), RightOperand?.Eval(e));
        static readonly string[] signs = { "=", "<>", ">", "<", "<=", ">=", "Like", "&", "|", "^", "/", "%", "*", "+", "-" };
        internal override string Text() => "(" + LeftOperand?.Text() + " " + signs[(int)OperatorType] + " " + RightOperand?.Text() + ")";
    }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator() { }
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        { OperatorType = type; Operands.AddRange(operands.Where(o => !ReferenceEquals(o, null))); }
        public GroupOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();

        public static CriteriaOperator Combine(GroupOperatorType type, params CriteriaOperator[] operands) => Combine(type, (IEnumerable<CriteriaOperator>)operands);
        public static CriteriaOperator Combine(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            var list = (operands ?? Enumerable.Empty<CriteriaOperator>()).Where(o => !ReferenceEquals(o, null)).ToList();
            if (list.Count == 0) return null;
            return list.Count == 1 ? list[0] : new GroupOperator(type, list);
        }
        public static CriteriaOperator Combine(GroupOperatorType type, CriteriaOperator left, CriteriaOperator right) => Combine(type, new[] { left, right });

        internal override object Eval(CriteriaEvaluator e)
        {
            bool and = OperatorType == GroupOperatorType.And;
            foreach (var op in Operands)
                if (CriteriaEvaluator.IsTrue(op.Eval(e)) != and) return !and;
            return and;
        }
        internal override string Text() => Operands.Count == 0 ? "" : "(" + string.Join(OperatorType == GroupOperatorType.And ? " And " : " Or ", Operands.Select(o => o.Text())) + ")";
    }

    public class CriteriaOperatorCollection : List<CriteriaOperator> { }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator() { }
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperator(UnaryOperatorType type, string propertyName) : this(type, new OperandProperty(propertyName)) { }
        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }
        internal override object Eval(CriteriaEvaluator e)
        {
            var v = Operand?.Eval(e);
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return !CriteriaEvaluator.IsTrue(v);
                case UnaryOperatorType.IsNull: return v == null || v is DBNull;
                case UnaryOperatorType.Minus: return CriteriaEvaluator.Binary(BinaryOperatorType.Minus, 0, v);
                case UnaryOperatorType.BitwiseNot: return v == null ? null : (object)~Convert.ToInt64(v);
                default: return v;
            }
        }
        internal override string Text()
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return "Not " + Operand?.Text();
                case UnaryOperatorType.IsNull: return Operand?.Text() + " Is Null";
                case UnaryOperatorType.Minus: return "-" + Operand?.Text();
                case UnaryOperatorType.BitwiseNot: return "~" + Operand?.Text();
                default: return Operand?.Text();
            }
        }
    }

    public class NullOperator : UnaryOperator
    {
        public NullOperator() : base(UnaryOperatorType.IsNull, (CriteriaOperator)null) { }
        public NullOperator(string propertyName) : base(UnaryOperatorType.IsNull, propertyName) { }
        public NullOperator(CriteriaOperator operand) : base(UnaryOperatorType.IsNull, operand) { }
    }

    public class InOperator : CriteriaOperator
    {
        public InOperator() { }
        public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands) { LeftOperand = leftOperand; Operands.AddRange(operands); }
        public InOperator(CriteriaOperator leftOperand, params CriteriaOperator[] operands) : this(leftOperand, (IEnumerable<CriteriaOperator>)operands) { }
        public InOperator(string propertyName, IEnumerable values)
            : this(new OperandProperty(propertyName), values.Cast<object>().Select(v => v as CriteriaOperator ?? new OperandValue(v))) { }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();
        internal override object Eval(CriteriaEvaluator e)
        {
            var v = LeftOperand?.Eval(e);
            return Operands.Any(o => CriteriaEvaluator.AreEqual(v, o.Eval(e)));
        }
        internal override string Text() => LeftOperand?.Text() + " In (" + string.Join(", ", Operands.Select(o => o.Text())) + ")";
    }

    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator() { }
        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression)
        { TestExpression = testExpression; BeginExpression = beginExpression; EndExpression = endExpression; }
        public BetweenOperator(string propertyName, object begin, object end)
            : this(new OperandProperty(propertyName), begin as CriteriaOperator ?? new OperandValue(begin), end as CriteriaOperator ?? new OperandValue(end)) { }
        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }
        public CriteriaOperator LeftOperand => BeginExpression;
        public CriteriaOperator RightOperand => EndExpression;
        internal override object Eval(CriteriaEvaluator e)
        {
            var v = TestExpression.Eval(e);
            return v != null && CriteriaEvaluator.Compare(v, BeginExpression.Eval(e)) >= 0 && CriteriaEvaluator.Compare(v, EndExpression.Eval(e)) <= 0;
        }
        internal override string Text() => TestExpression?.Text() + " Between(" + BeginExpression?.Text() + ", " + EndExpression?.Text() + ")";
    }

    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator() { }
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public FunctionOperator(FunctionOperatorType type, IEnumerable<CriteriaOperator> operands) { OperatorType = type; Operands.AddRange(operands); }
        public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands)
        { OperatorType = FunctionOperatorType.Custom; Operands.Add(new OperandValue(customFunctionName)); Operands.AddRange(operands); }
        public FunctionOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();
        internal override object Eval(CriteriaEvaluator e) => e.Function(this);
        internal override string Text()
        {
            if (OperatorType == FunctionOperatorType.Custom || OperatorType == FunctionOperatorType.CustomNonDeterministic)
                return Operands.Count == 0 ? "" : (Operands[0] as OperandValue)?.Value + "(" + string.Join(", ", Operands.Skip(1).Select(o => o.Text())) + ")";
            return OperatorType + "(" + string.Join(", ", Operands.Select(o => o.Text())) + ")";
        }
    }

    public class AggregateOperand : CriteriaOperator
    {
        public AggregateOperand() { }
        public AggregateOperand(OperandProperty collectionProperty, CriteriaOperator aggregatedExpression, Aggregate type, CriteriaOperator condition)
        { CollectionProperty = collectionProperty; AggregatedExpression = aggregatedExpression; AggregateType = type; Condition = condition; }
        public AggregateOperand(string collectionProperty, Aggregate type, CriteriaOperator condition = null)
            : this(new OperandProperty(collectionProperty), null, type, condition) { }
        public OperandProperty CollectionProperty { get; set; }
        public CriteriaOperator AggregatedExpression { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator Condition { get; set; }
        internal override object Eval(CriteriaEvaluator e) => e.Aggregate(this);
        internal override string Text() => CollectionProperty?.Text() + "[" + Condition?.Text() + "]." + AggregateType + "(" + AggregatedExpression?.Text() + ")";
    }

    public interface ICustomFunctionOperator
    {
        string Name { get; }
        object Evaluate(params object[] operands);
        Type ResultType(params Type[] operands);
    }
}
