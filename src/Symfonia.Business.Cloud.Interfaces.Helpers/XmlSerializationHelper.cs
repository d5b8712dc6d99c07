/*
 * Converts between XML elements or documents and typed objects through XmlSerializer. Reading
 * reports an element that is not a T as false. Writing builds a new document, and its async form
 * runs it on the thread pool.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Symfonia.Business.Cloud.Interfaces.Helpers
{
    /// <summary>XML (de)serialization of cloud documents with <see cref="XmlSerializer"/>.</summary>
    public static class XmlSerializationHelper
    {
        /// <summary>Reads the element as a <typeparamref name="T"/>; false (and default) when it is not one.</summary>
        public static bool TryDeserialize<T>(XElement element, out T value)
        {
            value = default(T);
            if (element == null) return false;
            try
            {
                // The root attribute takes the element's own name and namespace, so T is read
                // under whatever element it sits in; without it the serializer would expect T's
                // default root name.
                var serializer = new XmlSerializer(typeof(T), new XmlRootAttribute(element.Name.LocalName) { Namespace = element.Name.NamespaceName });
                using (var reader = element.CreateReader())
                {
                    if (!serializer.CanDeserialize(reader)) return false;
                    value = (T)serializer.Deserialize(reader);
                    return true;
                }
            }
            catch (InvalidOperationException)
            {
                // Deserialize wraps malformed content in InvalidOperationException, which is
                // reported here as false with value left at default.
                return false;
            }
        }

        public static XDocument SerializeToXDocument<T>(this T value)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            return document;
        }

        public static Task<XDocument> SerializeToXDocumentAsync<T>(this T value) => Task.Run(() => SerializeToXDocument(value));
    }
}
