/*
 * Defines a custom filter function over values of type T that joins three sources of behavior.
 * Evaluation, result type, operand checks, category and default description all come from an
 * operator built by CustomFunctionFactory from a filter delegate. Translation to a LINQ expression
 * comes from the supplied linqOper, and text formatting comes from the supplied sqlFormatter. The
 * two constructors differ only in whether the filter delegate takes one operand or a second int
 * operand.
 */
using System;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Data.Linq;
using DevExpress.Xpf.Core.FilteringUI;

namespace PrilaDex.Common.Controls.Helpers
{
    public class CustomFilterFunction<T> : ICustomFunctionOperatorConvertibleToExpression, ICustomFunctionOperator, ICustomFunctionOperatorBrowsable, ICustomFunctionOperatorFormattable
    {
        protected ICustomFunctionOperatorBrowsable BrowsableOperator;

        protected Func<Expression[], Expression> LinqOper;

        protected Func<string[], string> SqlFormatter;

        public string Name { get; }
        public int MinOperandCount => BrowsableOperator.MinOperandCount;
        public int MaxOperandCount => BrowsableOperator.MaxOperandCount;
        public string Description { get; }
        public virtual FunctionCategory Category => BrowsableOperator.Category;

        public CustomFilterFunction(string name, Func<T, bool> filterFunc, Func<Expression[], Expression> linqOper, Func<string[], string> sqlFormatter, string description = null)
        {
            this.Name = name;
            // This single operator backs Evaluate, ResultType, both validity checks, the operand
            // counts and Category.
            this.BrowsableOperator = CustomFunctionFactory.Create<T>(name, filterFunc);
            this.LinqOper = linqOper;
            // An explicit description wins, and otherwise the operator's own description is used.
            this.Description = description ?? BrowsableOperator.Description;
            this.SqlFormatter = sqlFormatter;
        }

        public CustomFilterFunction(string name, Func<T, int, bool> filterFunc, Func<Expression[], Expression> linqOper, Func<string[], string> sqlFormatter, string description = null)
        {
            this.Name = name;
            // The delegate takes the T value plus an int operand, so the factory builds a
            // two-operand operator.
            this.BrowsableOperator = CustomFunctionFactory.Create<T, int>(name, filterFunc);
            this.LinqOper = linqOper;
            this.Description = description ?? BrowsableOperator.Description;
            this.SqlFormatter = sqlFormatter;
        }

        public Expression Convert(ICriteriaToExpressionConverter converter, params Expression[] operands)
        {
            // Convert returns null when no linqOper was supplied.
            return LinqOper?.Invoke(operands);
        }

        public object Evaluate(params object[] operands) => ((ICustomFunctionOperator)BrowsableOperator).Evaluate(operands);

        public Type ResultType(params Type[] operands) => ((ICustomFunctionOperator)BrowsableOperator).ResultType(operands);

        public bool IsValidOperandCount(int count) => BrowsableOperator.IsValidOperandCount(count);

        public bool IsValidOperandType(int operandIndex, int operandCount, Type type) => BrowsableOperator.IsValidOperandType(operandIndex, operandCount, type);

        public string Format(Type providerType, params string[] operands)
        {
            // providerType is not used, so every provider gets the same formatted text.
            return SqlFormatter.Invoke(operands);
        }
    }
}
