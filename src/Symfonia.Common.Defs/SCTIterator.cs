using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Symfonia.Common.Defs
{
    /// <summary>Elements read for the caller, who disposes the iterator when done with them.</summary>
    public class SCTIterator<T> : IEnumerable<T>, IDisposable
    {
        private List<T> _items;

        public SCTIterator(IEnumerable<T> items)
        {
            _items = items.ToList();
        }

        public int Count => _items?.Count ?? 0;

        public IEnumerator<T> GetEnumerator() => (_items ?? new List<T>()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose() => _items = null;
    }
}
