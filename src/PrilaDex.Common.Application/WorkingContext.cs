using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Application
{
    /// <summary>
    /// A unit of work: holds one instance of each data context (or other resource) that the work
    /// asks for, created on first use, and disposes them all with itself.
    /// </summary>
    public class WorkingContext : IDisposable
    {
        private readonly Dictionary<Type, object> resources = new Dictionary<Type, object>();
        private readonly object sync = new object();
        private bool disposed;

        /// <summary>The instance of T of this unit of work; the factory creates it the first time.</summary>
        public T Resolve<T>(Func<T> factory) where T : class
        {
            lock (sync)
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(nameof(WorkingContext));
                }

                if (!resources.TryGetValue(typeof(T), out var resource))
                {
                    resource = factory();
                    resources[typeof(T)] = resource;
                }

                return (T)resource;
            }
        }

        public void Dispose()
        {
            List<object> toDispose;
            lock (sync)
            {
                if (disposed)
                {
                    return;
                }

                disposed = true;
                toDispose = new List<object>(resources.Values);
                resources.Clear();
            }

            foreach (var resource in toDispose)
            {
                (resource as IDisposable)?.Dispose();
            }
        }
    }
}
