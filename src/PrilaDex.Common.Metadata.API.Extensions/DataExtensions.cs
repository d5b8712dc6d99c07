using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.API.Extensions
{
    public static class DataExtensions
    {
        /// <summary>The text without the characters XML cannot hold.</summary>
        public static string RemoveInvalidCharacters(this string text)
        {
            return text == null ? null : new string(text.Where(XmlConvert.IsXmlChar).ToArray());
        }

        /// <summary>The first element whose property of the given name (of its own class, e.g. Client of a trade element) holds the value, or null.</summary>
        public static DictionaryElement FindElemByPropertyValue(this IEnumerable<DictionaryElement> elements, string propertyName, object value)
        {
            return elements?.FirstOrDefault(e =>
            {
                var property = e?.GetType().GetProperty(propertyName);
                var own = property?.GetValue(e, null);
                return property != null && (Equals(own, value)
                    || own != null && value != null && System.Convert.ToString(own, System.Globalization.CultureInfo.InvariantCulture) == System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            });
        }

        /// <summary>The form data as an XML document, whatever shape it came in (XDocument, XElement, XmlDocument or XML text); null for anything else.</summary>
        public static XDocument GetXDocument(this object data)
        {
            switch (data)
            {
                case null: return null;
                case XDocument document: return document;
                case XElement element: return new XDocument(element);
                case XmlNode node: return XDocument.Parse(node.OuterXml);
                case string text: return text.TrimStart().StartsWith("<") ? XDocument.Parse(text) : null;
                default: return null;
            }
        }

        /// <summary>The value converted to T: an enum from its number or name, a number from an enum or text; default for null.</summary>
        public static T As<T>(this object value)
        {
            return value == null ? default(T) : (T)LightDataRow.ConvertValue(value, typeof(T));
        }
    }
}
