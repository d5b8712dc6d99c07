using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// Helpers for objects: the XML serializer of a type, made once and reused.
    /// </summary>
    public static class ObjectExtensions
    {
        private static readonly ConcurrentDictionary<Type, XmlSerializer> serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        public static XmlSerializer GetSerializer<T>()
        {
            return serializers.GetOrAdd(typeof(T), t => new XmlSerializer(t));
        }
    }
}
