/*
 * An enumerable that also gives a count and a first-element accessor for when an element exists.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public interface ICountable<T> : IEnumerable<T>
    {
        int Count { get; }
        T GetFirstElementIfExists();
    }
}
