using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Extensions
{
    public static class DataExtensions
    {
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

        public static DataOperation GetOperationByName(this IEnumerable<DataOperation> operations, string operationName)
        {
            return operations?.FirstOrDefault(o => o.OperationName == operationName);
        }
    }
}
