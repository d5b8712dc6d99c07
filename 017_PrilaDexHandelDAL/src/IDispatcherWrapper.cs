/*
 * Runs a callback through Invoke behind an interface, so implementations can be swapped.
 */
using System;

namespace PrilaDex.Handel.Dal
{
    public interface IDispatcherWrapper
    {
        void Invoke(Action callback);
    }
}
