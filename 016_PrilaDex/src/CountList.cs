/*
 * A List<T> that also implements ICountable<T>, with both constructors forwarding to List.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex
{
    public class CountList<T> : List<T>, ICountable<T>
    {
        public CountList() : base() { }

        public CountList(IEnumerable<T> toAdd) : base(toAdd) { }

        /// <summary>
        /// Returns default(T) on an empty list instead of throwing as First() would.
        /// </summary>
        public T GetFirstElementIfExists()
        {
            if (Count > 0) return this.First();
            else return default(T);
        }
    }
}
