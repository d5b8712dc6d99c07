// Stand-in for the custom-function contracts of DevExpress.Data.Filtering: functions registered with
// CriteriaOperator.RegisterCustomFunction are called by name from criteria (CriteriaEvaluator.cs);
// CustomFunctionFactory makes one from a predicate.
using System;
using System.Linq.Expressions;
using DevExpress.Data.Linq;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// Declares the custom-function contracts and a factory for functions of one or two fixed-type
    /// operands that return bool. Their category is DateTime when the first operand type is
    /// DateTime, else Logical. They give false when the operand count differs, or when the first
    /// operand is null or of another type.
    /// </summary>
    public enum FunctionCategory { DateTime, Logical, Math, Text, All }

    public interface ICustomFunctionOperatorBrowsable : ICustomFunctionOperator
    {
        int MinOperandCount { get; }
        int MaxOperandCount { get; }
        string Description { get; }
        FunctionCategory Category { get; }
        bool IsValidOperandCount(int count);
        bool IsValidOperandType(int operandIndex, int operandCount, Type type);
    }

    public interface ICustomFunctionOperatorFormattable : ICustomFunctionOperator
    {
        string Format(Type providerType, params string[] operands);
    }

    public interface ICustomFunctionOperatorConvertibleToExpression : ICustomFunctionOperator
    {
        Expression Convert(ICriteriaToExpressionConverter converter, params Expression[] operands);
    }

    public static class CustomFunctionFactory
    {
        public static ICustomFunctionOperatorBrowsable Create<T>(string name, Func<T, bool> predicate) =>
            new Function(name, new[] { typeof(T) }, a => predicate((T)a[0]));
        public static ICustomFunctionOperatorBrowsable Create<T1, T2>(string name, Func<T1, T2, bool> predicate) =>
            new Function(name, new[] { typeof(T1), typeof(T2) }, a => predicate((T1)a[0], (T2)System.Convert.ChangeType(a[1], typeof(T2))));

        sealed class Function : ICustomFunctionOperatorBrowsable
        {
            readonly Type[] types; readonly Func<object[], bool> body;
            public Function(string name, Type[] types, Func<object[], bool> body) { Name = name; this.types = types; this.body = body; }
            public string Name { get; }
            public int MinOperandCount => types.Length;
            public int MaxOperandCount => types.Length;
            public string Description => Name + "(" + string.Join(", ", Array.ConvertAll(types, t => t.Name)) + ")";
            public FunctionCategory Category => types[0] == typeof(DateTime) ? FunctionCategory.DateTime : FunctionCategory.Logical;
            public bool IsValidOperandCount(int count) => count == types.Length;
            public bool IsValidOperandType(int operandIndex, int operandCount, Type type) =>
                operandIndex < types.Length && (Nullable.GetUnderlyingType(type) ?? type) == types[operandIndex];
            public object Evaluate(params object[] operands) =>
                operands.Length == types.Length && operands[0] != null && types[0].IsInstanceOfType(operands[0]) && body(operands);
            public Type ResultType(params Type[] operands) => typeof(bool);
        }
    }
}

namespace DevExpress.Data.Linq
{
    /// <summary>Turns criteria into LINQ expressions for a custom function's Convert.</summary>
    public interface ICriteriaToExpressionConverter
    {
        Expression Convert(ParameterExpression thisExpression, DevExpress.Data.Filtering.CriteriaOperator op);
    }
}

namespace DevExpress.Data.Filtering.Helpers { internal static class NamespaceHolder { } }
