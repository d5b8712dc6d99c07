using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace PrilaDex.Common.SQL.DAL.DynamicDataAccess
{
    /// <summary>
    /// Runs a query (the binding is asynchronous, so off the UI thread) and hands the grid a list
    /// of the query's element type.
    /// </summary>
    public class QueryableToListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IQueryable queryable)
            {
                var listType = typeof(List<>).MakeGenericType(queryable.ElementType);
                return Activator.CreateInstance(listType, queryable);
            }
            if (value is IEnumerable enumerable && !(value is string))
                return enumerable.Cast<object>().ToList();
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
