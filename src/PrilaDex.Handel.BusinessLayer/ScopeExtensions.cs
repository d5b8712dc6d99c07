// Part of the trade business layer (PrilaDex.Handel.BusinessLayer) that no part of the first commit holds;
// written from its caller (the sale position helper runs a block on a position cast to its sale form).
using System;

namespace PrilaDex.Handel.BusinessLayer
{
    public static class ScopeExtensions
    {
        /// <summary>Runs the action on the object (used with ?. so that it runs only when the object is there).</summary>
        public static void Let<T>(this T obj, Action<T> action)
        {
            action(obj);
        }
    }
}
