using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// Helpers for objects: the XML serializer of a type, made once and reused, and an object written
    /// to and read from XML text with it.
    /// </summary>
    public static class ObjectExtensions
    {
        private static readonly ConcurrentDictionary<Type, XmlSerializer> serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        public static XmlSerializer GetSerializer<T>()
        {
            return GetSerializer(typeof(T));
        }

        private static XmlSerializer GetSerializer(Type type)
        {
            return serializers.GetOrAdd(type, t => new XmlSerializer(t));
        }

        /// <summary>The object (its own type's public properties) as XML text, without a declaration; null gives null.</summary>
        public static string ToXml<T>(this T obj)
        {
            if (obj == null)
            {
                return null;
            }

            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    GetSerializer(obj.GetType()).Serialize(writer, obj);
                }

                return text.ToString();
            }
        }

        /// <summary>The object that the XML text (as written by ToXml) holds; empty text gives the type's default.</summary>
        public static T FromXml<T>(this string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return default(T);
            }

            using (var reader = new StringReader(xml))
            {
                return (T)GetSerializer<T>().Deserialize(reader);
            }
        }
    }
}
