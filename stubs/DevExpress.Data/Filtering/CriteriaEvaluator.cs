// Stand-in for the in-memory criteria evaluation of DevExpress.Data.Filtering: evaluates an operator tree
// against an object (its properties and fields by name, dotted paths, collections for aggregates).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DevExpress.Xpo;

namespace DevExpress.Data.Filtering
{
    public sealed class CriteriaEvaluator
    {
        readonly List<object> stack = new List<object>();

        public CriteriaEvaluator(object root) { stack.Add(root); }

        public static object Evaluate(CriteriaOperator op, object root) => ReferenceEquals(op, null) ? null : op.Eval(new CriteriaEvaluator(root));
        public static bool Fit(CriteriaOperator op, object root) => ReferenceEquals(op, null) || IsTrue(op.Eval(new CriteriaEvaluator(root)));

        internal object GetProperty(string path)
        {
            int level = stack.Count - 1;
            while (path.StartsWith("^.")) { path = path.Substring(2); level--; }
            if (path == "^") return stack[level - 1];
            object cur = stack[level];
            foreach (var part in path.Split('.'))
            {
                if (cur == null) return null;
                cur = GetMember(cur, part);
            }
            return cur;
        }

        static readonly Dictionary<(Type, string), MemberInfo> members = new Dictionary<(Type, string), MemberInfo>();

        /// <summary>Reads a property or field (any visibility) by name; "This" is the object itself.</summary>
        public static object GetMember(object obj, string name)
        {
            if (string.Equals(name, "This", StringComparison.OrdinalIgnoreCase)) return obj;
            if (obj is IMemberValueSource src && src.TryGetMemberValue(name, out var sv)) return sv;
            var m = FindMember(obj.GetType(), name);
            // When no member matches, this stub throws InvalidOperationException, whereas the
            // DevExpress evaluator reports an unknown property path with its own
            // InvalidPropertyPathException.
            if (m == null) throw new InvalidOperationException("The member '" + name + "' is not found on " + obj.GetType().FullName);
            return m is PropertyInfo p ? p.GetValue(obj, null) : ((FieldInfo)m).GetValue(obj);
        }

        internal static MemberInfo FindMember(Type type, string name)
        {
            lock (members)
            {
                if (members.TryGetValue((type, name), out var m)) return m;
                // The search covers non-public properties and fields as well as public properties.
                // The DevExpress evaluator reads rows through property descriptors, so it sees
                // public properties but not fields.
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (var cs in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
                    for (var t = type; t != null && m == null; t = t.BaseType)
                        m = (MemberInfo)t.GetProperties(f).FirstOrDefault(p => string.Equals(p.Name, name, cs) && p.GetIndexParameters().Length == 0)
                            ?? t.GetFields(f).FirstOrDefault(x => string.Equals(x.Name, name, cs));
                return members[(type, name)] = m;
            }
        }

        internal object Aggregate(AggregateOperand a)
        {
            var coll = ReferenceEquals(a.CollectionProperty, null) ? null : GetProperty(a.CollectionProperty.PropertyName) as IEnumerable;
            var items = new List<object>();
            var values = new List<object>();
            if (coll != null)
                foreach (var item in coll.Cast<object>().ToList())
                {
                    stack.Add(item);
                    try
                    {
                        if (ReferenceEquals(a.Condition, null) || IsTrue(a.Condition.Eval(this)))
                        {
                            items.Add(item);
                            if (!ReferenceEquals(a.AggregatedExpression, null)) { var v = a.AggregatedExpression.Eval(this); if (v != null) values.Add(v); }
                        }
                    }
                    finally { stack.RemoveAt(stack.Count - 1); }
                }
            switch (a.AggregateType)
            {
                case Filtering.Aggregate.Exists: return items.Count > 0;
                case Filtering.Aggregate.Count: return items.Count;
                case Filtering.Aggregate.Single: return items.Count == 0 ? null : values.Count > 0 ? values[0] : items[0];
                case Filtering.Aggregate.Sum: return values.Aggregate((object)0, (s, v) => Binary(BinaryOperatorType.Plus, s, v));
                case Filtering.Aggregate.Avg: return values.Count == 0 ? null : Binary(BinaryOperatorType.Divide, ToNumber(values.Aggregate((object)0m, (s, v) => Binary(BinaryOperatorType.Plus, s, v))), (decimal)values.Count);
                case Filtering.Aggregate.Min: return values.Count == 0 ? null : values.Aggregate((x, y) => Compare(x, y) <= 0 ? x : y);
                case Filtering.Aggregate.Max: return values.Count == 0 ? null : values.Aggregate((x, y) => Compare(x, y) >= 0 ? x : y);
            }
            return null;
        }

        internal object Function(FunctionOperator f)
        {
            var ops = f.Operands;
            if (f.OperatorType == FunctionOperatorType.Iif)
            {
                for (int i = 0; i + 1 < ops.Count; i += 2)
                    if (IsTrue(ops[i].Eval(this))) return ops[i + 1].Eval(this);
                return ops.Count % 2 == 1 ? ops[ops.Count - 1].Eval(this) : null;
            }
            if (f.OperatorType == FunctionOperatorType.Custom || f.OperatorType == FunctionOperatorType.CustomNonDeterministic)
            {
                var name = (ops[0] as OperandValue)?.Value as string;
                var fn = CriteriaOperator.GetCustomFunction(name) ?? throw new InvalidOperationException("Unknown function '" + name + "' in criteria");
                return fn.Evaluate(ops.Skip(1).Select(o => o.Eval(this)).ToArray());
            }
            var a = ops.Select(o => o.Eval(this)).ToArray();
            object A(int i) => i < a.Length ? a[i] : null;
            string S(int i) => A(i) == null ? null : Convert.ToString(A(i), CultureInfo.InvariantCulture);
            int I(int i) => Convert.ToInt32(A(i), CultureInfo.InvariantCulture);
            DateTime D(int i) => Convert.ToDateTime(A(i), CultureInfo.InvariantCulture);
            switch (f.OperatorType)
            {
                case FunctionOperatorType.IsNull: return a.Length == 1 ? (object)(A(0) == null || A(0) is DBNull) : (A(0) ?? A(1));
                case FunctionOperatorType.IsNullOrEmpty: return string.IsNullOrEmpty(S(0));
                case FunctionOperatorType.Trim: return S(0)?.Trim();
                case FunctionOperatorType.Len: return S(0)?.Length;
                case FunctionOperatorType.Upper: return S(0)?.ToUpper();
                case FunctionOperatorType.Lower: return S(0)?.ToLower();
                case FunctionOperatorType.Concat: return string.Concat(a.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)));
                case FunctionOperatorType.Substring: return S(0) == null ? null : a.Length > 2 ? S(0).Substring(I(1), Math.Min(I(2), S(0).Length - I(1))) : S(0).Substring(I(1));
                case FunctionOperatorType.Replace: return S(0)?.Replace(S(1), S(2));
                case FunctionOperatorType.CharIndex: return S(1)?.IndexOf(S(0), StringComparison.Ordinal);
                case FunctionOperatorType.PadLeft: return S(0)?.PadLeft(I(1), a.Length > 2 ? S(2)[0] : ' ');
                case FunctionOperatorType.PadRight: return S(0)?.PadRight(I(1), a.Length > 2 ? S(2)[0] : ' ');
                case FunctionOperatorType.StartsWith: return S(0) != null && S(1) != null && S(0).StartsWith(S(1), StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.EndsWith: return S(0) != null && S(1) != null && S(0).EndsWith(S(1), StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.Contains: return S(0) != null && S(1) != null && S(0).IndexOf(S(1), StringComparison.OrdinalIgnoreCase) >= 0;
                case FunctionOperatorType.ToStr: return S(0);
                case FunctionOperatorType.ToInt: return A(0) == null ? null : (object)Convert.ToInt32(ToNumber(A(0)), CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToLong: return A(0) == null ? null : (object)Convert.ToInt64(ToNumber(A(0)), CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToDecimal: return A(0) == null ? null : (object)Convert.ToDecimal(ToNumber(A(0)), CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToDouble: return A(0) == null ? null : (object)Convert.ToDouble(ToNumber(A(0)), CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToFloat: return A(0) == null ? null : (object)Convert.ToSingle(ToNumber(A(0)), CultureInfo.InvariantCulture);
                case FunctionOperatorType.Abs: return A(0) == null ? null : (object)Math.Abs(Convert.ToDecimal(ToNumber(A(0))));
                case FunctionOperatorType.Round:
                    if (A(0) == null) return null;
                    if (A(0) is double dd) return Math.Round(dd, a.Length > 1 ? I(1) : 0, MidpointRounding.AwayFromZero);
                    return Math.Round(Convert.ToDecimal(ToNumber(A(0))), a.Length > 1 ? I(1) : 0, MidpointRounding.AwayFromZero);
                case FunctionOperatorType.Ceiling: return A(0) == null ? null : A(0) is double dc ? Math.Ceiling(dc) : (object)Math.Ceiling(Convert.ToDecimal(ToNumber(A(0))));
                case FunctionOperatorType.Floor: return A(0) == null ? null : A(0) is double df ? Math.Floor(df) : (object)Math.Floor(Convert.ToDecimal(ToNumber(A(0))));
                case FunctionOperatorType.Power: return Math.Pow(Convert.ToDouble(A(0)), Convert.ToDouble(A(1)));
                case FunctionOperatorType.Sign: return Math.Sign(Convert.ToDecimal(ToNumber(A(0))));
                case FunctionOperatorType.Max: return Compare(A(0), A(1)) >= 0 ? A(0) : A(1);
                case FunctionOperatorType.Min: return Compare(A(0), A(1)) <= 0 ? A(0) : A(1);
                case FunctionOperatorType.Now: return DateTime.Now;
                case FunctionOperatorType.Today: case FunctionOperatorType.LocalDateTimeToday: return DateTime.Today;
                case FunctionOperatorType.GetDate: return A(0) == null ? null : (object)D(0).Date;
                case FunctionOperatorType.GetYear: return A(0) == null ? null : (object)D(0).Year;
                case FunctionOperatorType.GetMonth: return A(0) == null ? null : (object)D(0).Month;
                case FunctionOperatorType.GetDay: return A(0) == null ? null : (object)D(0).Day;
                case FunctionOperatorType.GetHour: return A(0) == null ? null : (object)D(0).Hour;
                case FunctionOperatorType.GetMinute: return A(0) == null ? null : (object)D(0).Minute;
                case FunctionOperatorType.GetSecond: return A(0) == null ? null : (object)D(0).Second;
                case FunctionOperatorType.GetDayOfWeek: return A(0) == null ? null : (object)(int)D(0).DayOfWeek;
                case FunctionOperatorType.AddDays: return A(0) == null ? null : (object)D(0).AddDays(Convert.ToDouble(A(1)));
                case FunctionOperatorType.AddHours: return A(0) == null ? null : (object)D(0).AddHours(Convert.ToDouble(A(1)));
                case FunctionOperatorType.AddMinutes: return A(0) == null ? null : (object)D(0).AddMinutes(Convert.ToDouble(A(1)));
                case FunctionOperatorType.AddMonths: return A(0) == null ? null : (object)D(0).AddMonths(I(1));
                case FunctionOperatorType.AddYears: return A(0) == null ? null : (object)D(0).AddYears(I(1));
            }
            // The remaining function types fall through to this throw, among them Ascii, Char,
            // Reverse, Insert, Remove, Sqr, Cos, Sin, Atn, Exp, Log, Rnd and Tan. DevExpress
            // evaluates these in memory.
            throw new NotSupportedException("The criteria function " + f.OperatorType + " is not supported");
        }

        public static bool IsTrue(object v)
        {
            if (v == null || v is DBNull) return false;
            if (v is bool b) return b;
            return Convert.ToDecimal(ToNumber(v)) != 0;
        }

        static bool IsNumber(object v) => v is int || v is long || v is short || v is byte || v is sbyte || v is ushort || v is uint || v is ulong || v is decimal || v is double || v is float || v is Enum;
        static bool IsIntegral(object v) => IsNumber(v) && !(v is decimal || v is double || v is float);

        static object ToNumber(object v)
        {
            if (v is Enum) return Convert.ToInt64(v);
            if (v is bool b) return b ? 1 : 0;
            if (v is string s) return decimal.Parse(s, CultureInfo.InvariantCulture);
            return v;
        }

        /// <summary>A persistent object compared with a plain value stands for its key.</summary>
        static void Align(ref object a, ref object b)
        {
            if (a is XPBaseObject oa && !(b is XPBaseObject) && b != null) a = oa.Session?.GetKeyValue(oa);
            if (b is XPBaseObject ob && !(a is XPBaseObject) && a != null) b = ob.Session?.GetKeyValue(ob);
            if (a is DBNull) a = null;
            if (b is DBNull) b = null;
        }

        public static bool AreEqual(object a, object b)
        {
            Align(ref a, ref b);
            if (a == null || b == null) return a == null && b == null;
            if (a is XPBaseObject || b is XPBaseObject) return ReferenceEquals(a, b) || (a.GetType() == b.GetType() && Equals(((XPBaseObject)a).Session.GetKeyValue(a), ((XPBaseObject)b).Session.GetKeyValue(b)) && ((XPBaseObject)a).Session.GetKeyValue(a) != null);
            return Compare(a, b) == 0;
        }

        public static int Compare(object a, object b)
        {
            Align(ref a, ref b);
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a is string sa && b is string sb) return string.Compare(sa, sb, StringComparison.OrdinalIgnoreCase);
            if (a is Enum && b is string en && Enum.IsDefined(a.GetType(), en)) b = Enum.Parse(a.GetType(), en);
            if (b is Enum && a is string ea && Enum.IsDefined(b.GetType(), ea)) a = Enum.Parse(b.GetType(), ea);
            if ((IsNumber(a) || a is bool) && (IsNumber(b) || b is bool) || (IsNumber(a) && b is string) || (a is string && IsNumber(b)))
            {
                a = ToNumber(a); b = ToNumber(b);
                if (a is double || a is float || b is double || b is float) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
                return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            }
            if (a is DateTime da && b is string) return da.CompareTo(Convert.ToDateTime(b, CultureInfo.InvariantCulture));
            if (a is Guid ga && b is string gs) return ga.CompareTo(Guid.Parse(gs));
            if (a is string && (b is DateTime || b is Guid)) return -Compare(b, a);
            if (a is IComparable c && a.GetType() == b.GetType()) return c.CompareTo(b);
            if (a is IComparable c2) return c2.CompareTo(Convert.ChangeType(b, a.GetType(), CultureInfo.InvariantCulture));
            return Equals(a, b) ? 0 : 1;
        }

        public static object Binary(BinaryOperatorType t, object a, object b)
        {
            switch (t)
            {
                case BinaryOperatorType.Equal: return AreEqual(a, b);
                case BinaryOperatorType.NotEqual: return !AreEqual(a, b);
                case BinaryOperatorType.Greater: return a != null && b != null && Compare(a, b) > 0;
                case BinaryOperatorType.Less: return a != null && b != null && Compare(a, b) < 0;
                case BinaryOperatorType.GreaterOrEqual: return a != null && b != null && Compare(a, b) >= 0;
                case BinaryOperatorType.LessOrEqual: return a != null && b != null && Compare(a, b) <= 0;
                case BinaryOperatorType.Like:
                    if (a == null || b == null) return false;
                    var rx = "^" + Regex.Escape(Convert.ToString(b, CultureInfo.InvariantCulture)).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(Convert.ToString(a, CultureInfo.InvariantCulture), rx, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            if (a == null || b == null || a is DBNull || b is DBNull) return null;
            if (t == BinaryOperatorType.Plus && (a is string || b is string)) return Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);
            if (t == BinaryOperatorType.Plus && a is DateTime d && b is TimeSpan ts) return d + ts;
            if (t == BinaryOperatorType.Minus && a is DateTime d1 && b is DateTime d2) return d1 - d2;
            a = ToNumber(a); b = ToNumber(b);
            if (IsIntegral(a) && IsIntegral(b))
            {
                long x = Convert.ToInt64(a), y = Convert.ToInt64(b);
                object r;
                switch (t)
                {
                    case BinaryOperatorType.Plus: r = x + y; break;
                    case BinaryOperatorType.Minus: r = x - y; break;
                    case BinaryOperatorType.Multiply: r = x * y; break;
                    case BinaryOperatorType.Divide: r = x / y; break;
                    case BinaryOperatorType.Modulo: r = x % y; break;
                    case BinaryOperatorType.BitwiseAnd: r = x & y; break;
                    case BinaryOperatorType.BitwiseOr: r = x | y; break;
                    default: r = x ^ y; break;
                }
                long l = (long)r;
                return a is long || b is long || l > int.MaxValue || l < int.MinValue ? r : (object)(int)l;
            }
            if (a is double || a is float || b is double || b is float)
            {
                double x = Convert.ToDouble(a), y = Convert.ToDouble(b);
                switch (t)
                {
                    case BinaryOperatorType.Plus: return x + y;
                    case BinaryOperatorType.Minus: return x - y;
                    case BinaryOperatorType.Multiply: return x * y;
                    case BinaryOperatorType.Divide: return x / y;
                    case BinaryOperatorType.Modulo: return x % y;
                }
            }
            else
            {
                decimal x = Convert.ToDecimal(a), y = Convert.ToDecimal(b);
                switch (t)
                {
                    case BinaryOperatorType.Plus: return x + y;
                    case BinaryOperatorType.Minus: return x - y;
                    case BinaryOperatorType.Multiply: return x * y;
                    case BinaryOperatorType.Divide: return x / y;
                    case BinaryOperatorType.Modulo: return x % y;
                }
            }
            throw new NotSupportedException("The operator " + t + " is not supported for " + a.GetType().Name);
        }
    }

    /// <summary>An object whose members are kept by name rather than as CLR properties.</summary>
    internal interface IMemberValueSource
    {
        bool TryGetMemberValue(string name, out object value);
    }
}
