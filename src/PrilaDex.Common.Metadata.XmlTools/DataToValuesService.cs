/*
 * Converts between typed .NET values and the text of single elements in an XML form document
 * addressed by XPath. Reads parse text with invariant, XmlConvert-based conversions, and writes
 * format values the same way, so a value written by SetValueByXPath reads back through
 * GetValueByXPath. Writes add missing elements only for plain slash-separated paths.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.XmlTools
{
    /// <summary>Reads and writes single values of form data (an XML document) by XPath.</summary>
    public class DataToValuesService : IDataToValuesService
    {
        public object GetValueByXPath(object data, string xPath, Type type = null)
        {
            type = type ?? typeof(string);
            var element = data.GetXDocument()?.XPathSelectElement(xPath);
            // An absent element gives null for any type. A self-closing empty element gives null
            // for types other than string, but '' for string.
            if (element == null || element.IsEmpty && type != typeof(string))
                return null;
            // Nullable types are unwrapped, so int? parses the same way as int.
            var target = Nullable.GetUnderlyingType(type) ?? type;
            var text = element.Value;
            if (target == typeof(string))
                return text;
            if (string.IsNullOrEmpty(text))
                return null;
            // Lowercasing lets 'True' parse. XmlConvert accepts 'true', 'false', '1' and '0'.
            if (target == typeof(bool))
                return XmlConvert.ToBoolean(text.ToLowerInvariant());
            // RoundtripKind keeps the UTC, local or unspecified kind that the text encodes.
            if (target == typeof(DateTime))
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            if (target == typeof(Guid))
                return Guid.Parse(text);
            if (target.IsEnum)
                return Enum.Parse(target, text);
            // Other types go through ChangeType with the invariant culture, so '1.5' parses with a
            // decimal point whatever the server culture is. Text that cannot be parsed throws.
            return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes the value into the element at xPath, creating the missing elements of a simple path; the data must be an XDocument or XElement to be changed in place.
        /// False when there is no data or no such element can be made.
        /// </summary>
        public bool SetValueByXPath(object data, string xPath, object value)
        {
            // A passed XDocument, or the document of a passed XElement, is edited in place.
            var document = data as XDocument ?? (data as XElement)?.Document ?? data.GetXDocument();
            if (document == null)
                return false;
            var element = document.XPathSelectElement(xPath) ?? Create(document, xPath);
            if (element == null)
                return false;
            switch (value)
            {
                // Null clears the text and any child elements, because setting Value replaces all
                // content.
                case null: element.Value = string.Empty; break;
                case bool b: element.Value = XmlConvert.ToString(b); break;
                case DateTime d: element.Value = XmlConvert.ToString(d, XmlDateTimeSerializationMode.RoundtripKind); break;
                // Numbers and other IFormattable values use the invariant culture, so 1.5m becomes
                // '1.5'.
                case IFormattable f: element.Value = f.ToString(null, CultureInfo.InvariantCulture); break;
                default: element.Value = value.ToString(); break;
            }
            return true;
        }

        public int GetNumberOfChildren(object data, string xPath)
        {
            var element = data.GetXDocument()?.XPathSelectElement(xPath);
            // Counts direct child elements only. A missing element counts as 0.
            return element?.Elements().Count() ?? 0;
        }

        private static XElement Create(XDocument document, string xPath)
        {
            var names = xPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // Paths with predicates, attributes, wildcards or functions are refused, so only paths
            // like '/Doc/A/B' can be built.
            if (names.Length == 0 || names.Any(n => n.IndexOfAny(new[] { '[', '@', '*', '(' }) >= 0))
                return null;
            if (document.Root == null)
                document.Add(new XElement(names[0]));
            // An existing root with another name is kept, and the write fails.
            if (document.Root.Name.LocalName != names[0])
                return null;
            var current = document.Root;
            foreach (var name in names.Skip(1))
            {
                // Each step reuses the first existing child of that name and adds one only when
                // there is none.
                var next = current.Element(name);
                if (next == null)
                {
                    next = new XElement(name);
                    current.Add(next);
                }
                current = next;
            }
            return current;
        }
    }
}
