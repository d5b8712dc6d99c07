using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Checks a filter built in the filter window before it is applied to a list: every field it
    /// names (dotted paths too) must be a property of the list's rows, so that the filter can
    /// become a WHERE clause of the list's query.
    /// </summary>
    public static class FilterValidationHelper
    {
        private static readonly Regex PropertyPattern = new Regex(@"\[([^\[\]]+)\]", RegexOptions.Compiled);

        public static bool Validate(IQueryable queryable, CriteriaOperator criteria)
        {
            if (ReferenceEquals(criteria, null))
                return true;
            if (queryable == null)
                return false;

            foreach (Match match in PropertyPattern.Matches(criteria.ToString()))
            {
                if (!HasPath(queryable.ElementType, match.Groups[1].Value))
                    return false;
            }
            return true;
        }

        private static bool HasPath(Type type, string path)
        {
            foreach (var part in path.Split('.'))
            {
                if (part == "This")
                    continue;
                var property = type.GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                    return false;
                type = property.PropertyType;
            }
            return true;
        }
    }
}
