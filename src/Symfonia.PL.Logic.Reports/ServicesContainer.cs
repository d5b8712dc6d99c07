using System;
using System.Collections.Generic;

namespace Symfonia.PL.Logic.Reports
{
    /// <summary>How long an instance registered in <see cref="ServicesContainer"/> is kept.</summary>
    public enum ServiceLifetime
    {
        /// <summary>Handed out once: the first read takes it out of the container.</summary>
        Transient,

        /// <summary>Kept until another instance is registered under its key.</summary>
        Singleton
    }

    /// <summary>
    /// Instances that the terminal and the program hosting it hand to each other, found by their type and a key
    /// (e.g. the document service of a host under "RW", the numbers of the documents it opened under the main
    /// view model's name).
    /// </summary>
    public static class ServicesContainer
    {
        private static readonly Dictionary<(Type, string), (object Instance, ServiceLifetime Lifetime)> Instances = new Dictionary<(Type, string), (object, ServiceLifetime)>();

        public static void RegisterInstance<T>(string key, T instance, ServiceLifetime lifetime = ServiceLifetime.Singleton)
        {
            lock (Instances)
                Instances[(typeof(T), key)] = (instance, lifetime);
        }

        /// <summary>The instance registered under the key; default when there is none.</summary>
        public static T GetInstance<T>(string key)
        {
            lock (Instances)
            {
                if (!Instances.TryGetValue((typeof(T), key), out var entry))
                    return default;
                if (entry.Lifetime == ServiceLifetime.Transient)
                    Instances.Remove((typeof(T), key));
                return (T)entry.Instance;
            }
        }
    }
}
