/*
 * Pool of reference-type instances with ushort counts for preallocation, minimum and maximum.
 * Acquire returns an instance, Contains checks one against the pool, and an event carries acquired
 * instances.
 */
using System;

using PrilaDex.Common.Interfaces.Languages;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IObjectPool<T>
        where T : class
    {
        ushort AmountOfInstancesToPreallocate { get; set; }

        ushort MaxOfInstances { get; set; }

        ushort MinOfInstances { get; set; }

        event Action<T> InstanceAcquired;

        T Acquire();

        bool Contains(T view);
    }
}
