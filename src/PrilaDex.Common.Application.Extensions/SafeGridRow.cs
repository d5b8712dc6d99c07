using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Data.Async.Helpers;

namespace PrilaDex.Common.Application.Extensions
{
    /// <summary>
    /// A grid row read by the names of its fields, whether the grid gave the row itself or the
    /// thread-safe proxy of an asynchronous source. A row that is not loaded yet is not valid.
    /// </summary>
    public class SafeGridRow
    {
        private readonly object row;

        public SafeGridRow(object row)
        {
            var proxy = row as ReadonlyThreadSafeProxyForObjectFromAnotherThread;
            this.row = proxy != null ? proxy.OriginalRow : row;
        }

        public bool IsValid => row != null && !(row is NotLoadedObject);

        /// <summary>The value of the row's field of the name; null when the row has no such field.</summary>
        public object this[string fieldName]
        {
            get
            {
                if (!IsValid)
                {
                    return null;
                }

                var property = TypeDescriptor.GetProperties(row).Find(fieldName, false);
                return property?.GetValue(row);
            }
        }
    }

    public static class SafeGridRowExtensions
    {
        public static SafeGridRow GetThreadSafeRow(this object row)
        {
            return new SafeGridRow(row);
        }
    }
}
