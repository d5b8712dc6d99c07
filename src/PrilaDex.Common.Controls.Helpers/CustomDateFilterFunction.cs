using System;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// A date filter function (last year, previous month, last n days ...): a CustomFilterFunction
    /// over DateTime listed in the filter editor's date-and-time category.
    /// </summary>
    public class CustomDateFilterFunction : CustomFilterFunction<DateTime>
    {
        public CustomDateFilterFunction(string name, Func<DateTime, bool> filterFunc, Func<Expression[], Expression> linqOper, Func<string[], string> sqlFormatter, string description = null)
            : base(name, filterFunc, linqOper, sqlFormatter, description)
        {
        }

        public CustomDateFilterFunction(string name, Func<DateTime, int, bool> filterFunc, Func<Expression[], Expression> linqOper, Func<string[], string> sqlFormatter, string description = null)
            : base(name, filterFunc, linqOper, sqlFormatter, description)
        {
        }

        public override FunctionCategory Category => FunctionCategory.DateTime;
    }
}
