using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// The state of one form that all its DTO fields share: the data (an XML document), the UI state
    /// of the fields (visibility, read-only, other attributes, also of their tabs and groups), the
    /// messages raised on fields, the fields marked as changed and the engine that runs operations.
    /// </summary>
    public class DataAndUIMetadataWrapper
    {
        private readonly Dictionary<string, Dictionary<string, object>> uiAttributes = new Dictionary<string, Dictionary<string, object>>();
        private readonly Dictionary<string, Dictionary<string, object>> uiParentAttributes = new Dictionary<string, Dictionary<string, object>>();

        public DataAndUIMetadataWrapper(XDocument data)
        {
            XmlData = data ?? new XDocument();
            OriginalXmlData = new XDocument(XmlData);
            Messages = new List<DataFieldMessage>();
            ModifiedXPaths = new List<string>();
        }

        public XDocument XmlData { get; private set; }

        /// <summary>The data as it was taken, before any field was written.</summary>
        public XDocument OriginalXmlData { get; private set; }

        public List<DataFieldMessage> Messages { get; }

        /// <summary>The messages raised on the fields while the form was validated.</summary>
        public List<DataFieldMessage> ValidationMessages
        {
            get { return Messages; }
        }

        public List<string> ModifiedXPaths { get; }

        /// <summary>True once a field was written after the data was taken.</summary>
        public bool IsChanged { get; private set; }

        public void MarkChanged()
        {
            IsChanged = true;
        }

        /// <summary>The engine the DTO runs its operations through (set by the DTO factory).</summary>
        public IMainDataOperationsService DataOperationsService { get; set; }

        public XDocument GetXmlData()
        {
            return XmlData;
        }

        /// <summary>Takes new data (an operation result's data, text or XML); null leaves the data as it is.</summary>
        public void SetXmlData(object data)
        {
            var document = data.GetXDocument();
            if (document != null)
            {
                XmlData = document;
                OriginalXmlData = new XDocument(document);
                IsChanged = false;
            }
        }

        public object GetUIAttribute(string xPath, string name)
        {
            return uiAttributes.TryGetValue(Normalize(xPath), out var attributes) && attributes.TryGetValue(name, out var value) ? value : null;
        }

        public void SetUIAttribute(string xPath, string name, object value)
        {
            var key = Normalize(xPath);
            if (!uiAttributes.TryGetValue(key, out var attributes))
                uiAttributes[key] = attributes = new Dictionary<string, object>();
            attributes[name] = value;
        }

        public object GetUIParentAttribute(string xPath, UIMetadataNodes nodeType, string name)
        {
            return uiParentAttributes.TryGetValue(ParentKey(xPath, nodeType), out var attributes) && attributes.TryGetValue(name, out var value) ? value : null;
        }

        public void SetUIParentAttribute(string xPath, UIMetadataNodes nodeType, string name, object value)
        {
            var key = ParentKey(xPath, nodeType);
            if (!uiParentAttributes.TryGetValue(key, out var attributes))
                uiParentAttributes[key] = attributes = new Dictionary<string, object>();
            attributes[name] = value;
        }

        public void MarkModified(string xPath)
        {
            if (!ModifiedXPaths.Contains(xPath))
                ModifiedXPaths.Add(xPath);
        }

        /// <summary>
        /// Writes the UI state onto the UI metadata: each attribute on the nodes bound to the field
        /// (attribute DataXPath), or on a new Field node; the state of a tab or group on the nearest
        /// node of that kind above the field's node.
        /// </summary>
        public void ApplyTo(XDocument uiMetadata)
        {
            if (uiMetadata.Root == null)
                uiMetadata.Add(new XElement("UIMetadata"));
            foreach (var field in uiAttributes)
            {
                var nodes = BoundNodes(uiMetadata, field.Key);
                if (nodes.Count == 0)
                {
                    var node = new XElement("Field", new XAttribute("DataXPath", field.Key));
                    uiMetadata.Root.Add(node);
                    nodes.Add(node);
                }
                foreach (var node in nodes)
                    foreach (var attribute in field.Value)
                        node.SetAttributeValue(attribute.Key, Format(attribute.Value));
            }
            foreach (var parent in uiParentAttributes)
            {
                var separator = parent.Key.LastIndexOf('|');
                var xPath = parent.Key.Substring(0, separator);
                var nodeType = parent.Key.Substring(separator + 1);
                foreach (var node in BoundNodes(uiMetadata, xPath))
                {
                    var owner = node.Ancestors(nodeType).FirstOrDefault();
                    if (owner == null)
                        continue;
                    foreach (var attribute in parent.Value)
                        owner.SetAttributeValue(attribute.Key, Format(attribute.Value));
                }
            }
        }

        private static List<XElement> BoundNodes(XDocument uiMetadata, string xPath)
        {
            return uiMetadata.Descendants().Where(n => n.Attribute("DataXPath") != null && Normalize((string)n.Attribute("DataXPath")) == xPath).ToList();
        }

        private static string Format(object value)
        {
            return value is bool b ? (b ? "true" : "false") : value?.ToString();
        }

        private static string ParentKey(string xPath, UIMetadataNodes nodeType)
        {
            return Normalize(xPath) + "|" + nodeType;
        }

        internal static string Normalize(string xPath)
        {
            return Regex.Replace(xPath ?? string.Empty, @"\[1\]", string.Empty).TrimEnd('/');
        }
    }
}
