using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PrilaDex.Common.Application
{
    /// <summary>
    /// The scope of one user operation on the current thread: while it is open, a read made through
    /// Resolve with the same name and keys gives the value read first, so that one operation reads
    /// the same data once. Scopes nest; the outermost one holds the values until it is disposed.
    /// Outside any scope Resolve reads every time.
    /// </summary>
    public sealed class OperationContext : IDisposable
    {
        [ThreadStatic]
        private static OperationContext current;

        private readonly OperationContext outer;
        private readonly Dictionary<string, object> values;
        private bool disposed;

        public OperationContext()
        {
            outer = current;
            values = outer != null ? outer.values : new Dictionary<string, object>();
            current = this;
        }

        public static T Resolve<T>(string operationId, Func<T> read)
        {
            return ResolveKey(operationId, read);
        }

        public static T Resolve<T>(string operationId, object key, Func<T> read)
        {
            return ResolveKey(operationId + "|" + Convert.ToString(key, CultureInfo.InvariantCulture), read);
        }

        public static T Resolve<T>(string operationId, object key1, object key2, object key3, Func<T> read)
        {
            return ResolveKey(string.Join("|", new[] { operationId, key1, key2, key3 }.Select(k => Convert.ToString(k, CultureInfo.InvariantCulture))), read);
        }

        private static T ResolveKey<T>(string key, Func<T> read)
        {
            var context = current;
            if (context == null)
            {
                return read();
            }

            if (context.values.TryGetValue(key, out object value) && value is T)
            {
                return (T)value;
            }

            T result = read();
            context.values[key] = result;
            return result;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            if (current == this)
            {
                current = outer;
            }
        }
    }
}
