using System.Text.RegularExpressions;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>The field a filter expression compares.</summary>
    public class ODataField
    {
        public ODataField(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    /// <summary>A simple comparison of a filter: field, operator and value.</summary>
    public class ODataExpression
    {
        public ODataField Field { get; set; }

        public string Operator { get; set; }

        /// <summary>The compared value, without the quotes of a text.</summary>
        public string Value { get; set; }
    }

    public static class ODataParseHelper
    {
        private static readonly Regex Comparison = new Regex(@"^\s*([\w./]+)\s+(\w+)\s+(.*?)\s*$", RegexOptions.Compiled);

        /// <summary>
        /// Reads "field op value" with the given operator (e.g. "Shortcut eq 'VAT'", "IsActive eq true");
        /// a quoted value is unquoted ('' stands for one quote). False for any other expression.
        /// </summary>
        public static bool TryParseSimpleComparisonExpression(string expression, out ODataExpression result, string expectedOperator)
        {
            result = null;
            var match = Comparison.Match(expression ?? string.Empty);
            if (!match.Success || match.Groups[2].Value != expectedOperator)
                return false;
            var value = match.Groups[3].Value;
            if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                value = value.Substring(1, value.Length - 2).Replace("''", "'");
            else if (value.Contains(" "))
                return false;
            result = new ODataExpression
            {
                Field = new ODataField(match.Groups[1].Value),
                Operator = expectedOperator,
                Value = value
            };
            return true;
        }
    }
}
