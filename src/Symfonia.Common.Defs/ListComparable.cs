using System.Collections.Generic;
using System.Linq;

namespace Symfonia.Common.Defs
{
    /// <summary>
    /// A list compared with an earlier state of it: the elements added, removed, and changed (those of both, by their
    /// identifier, that are not equal; none when only identifiers are compared). Elements are matched by their
    /// IIdentifier property Id when they have a non-empty one, else as the same object.
    /// </summary>
    public class ListComparable<T> where T : class
    {
        private readonly List<T> _items;

        public ListComparable(IEnumerable<T> items)
        {
            _items = items?.ToList() ?? new List<T>();
        }

        /// <summary>Whether elements of the same identifier count as unchanged.</summary>
        public bool CompareOnlyIds { get; set; }

        public T[] Added { get; private set; } = new T[0];
        public T[] Removed { get; private set; } = new T[0];
        public T[] Changed { get; private set; } = new T[0];

        /// <summary>Compares with the earlier state; 0 when nothing was added, removed or changed.</summary>
        public int CompareTo(IEnumerable<T> earlier)
        {
            List<T> old = earlier?.ToList() ?? new List<T>();
            Added = _items.Where(i => !old.Any(o => Same(i, o))).ToArray();
            Removed = old.Where(o => !_items.Any(i => Same(i, o))).ToArray();
            Changed = CompareOnlyIds ? new T[0]
                : _items.Where(i => old.Any(o => Same(i, o) && !ReferenceEquals(i, o) && !Equals(i, o))).ToArray();
            return Added.Length + Removed.Length + Changed.Length;
        }

        private static bool Same(T a, T b)
        {
            IIdentifier idA = IdOf(a), idB = IdOf(b);
            if (!CIdentifier.IsNullOrEmpty(idA) && !CIdentifier.IsNullOrEmpty(idB))
                return idA.Equals(idB);
            return ReferenceEquals(a, b);
        }

        private static IIdentifier IdOf(T item) => item?.GetType().GetProperty("Id")?.GetValue(item) as IIdentifier;
    }
}
