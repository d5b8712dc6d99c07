/*
 * Produces a starting XML document for a data type by walking its definition, its base types and
 * its required single relations. Both entry points build a root element and call Fill, which adds
 * each named field once. Definition resolves a referenced type from the local InnerTypes before
 * asking IDataMetadataService.
 */
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.XmlTools
{
    /// <summary>
    /// Builds the initial form data of a data name from its data metadata: an element per simple
    /// field holding its InitValue, a filled element per single relation, an empty one per list.
    /// </summary>
    public class XmlCreationService : IXmlCreationService
    {
        private readonly IDataMetadataService dataMetadataService;

        public XmlCreationService(IDataMetadataService dataMetadataService)
        {
            this.dataMetadataService = dataMetadataService;
        }

        public XDocument GetInitialData(string dataName)
        {
            // An unknown data name still gives a document, holding only an empty root.
            var definition = dataMetadataService.GetDataMetadataXDoc(dataName)?.Root;
            var root = new XElement(dataName);
            Fill(root, definition, null, 0);
            return new XDocument(root);
        }

        public XDocument GetInitialDataFromXml(string dataMetadataXml)
        {
            var definition = XDocument.Parse(dataMetadataXml).Root;
            // The root name comes from DataType, then from the Name element, then falls back to
            // 'Data'. Invalid XML makes Parse throw.
            var root = new XElement((string)definition.Attribute("DataType") ?? (string)definition.Element("Name") ?? "Data");
            Fill(root, definition, null, 0);
            return new XDocument(root);
        }

        private void Fill(XElement target, XElement definition, XElement localTypes, int depth)
        {
            // Both the base-type walk and the relation nesting are capped at 32 and end silently.
            for (int level = 0; definition != null && level < 32 && depth < 32; level++)
            {
                var innerTypes = definition.Element("InnerTypes") ?? localTypes;
                foreach (var field in definition.Element("InnerElements")?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    var name = (string)field.Element("Name");
                    // Names already present are skipped, so a derived type's field is kept over a
                    // base field of the same name.
                    if (string.IsNullOrEmpty(name) || target.Element(name) != null)
                        continue;
                    var element = new XElement(name);
                    target.Add(element);
                    if (field.Name.LocalName == "SimpleDataMetadata")
                    {
                        var initValue = (string)field.Element("InitValue");
                        if (!string.IsNullOrEmpty(initValue))
                            element.Value = initValue;
                    }
                    else if (field.Name.LocalName == "RelationDataMetadata"
                        && (string)field.Attribute("MinOccurs") == (string)field.Attribute("MaxOccurs") && (string)field.Attribute("MinOccurs") != "0")
                    {
                        Fill(element, Definition((string)field.Element("TargetType"), innerTypes), innerTypes, depth + 1);
                    }
                }
                var baseType = (string)definition.Attribute("BaseType");
                if (string.IsNullOrEmpty(baseType) || baseType == (string)definition.Attribute("DataType"))
                    break;
                // The base type is looked up among the current local types. A base that cannot be
                // found ends the loop.
                definition = Definition(baseType, innerTypes);
            }
        }

        private XElement Definition(string typeName, XElement localTypes)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;
            return localTypes?.Elements("ComplexDataMetadata").FirstOrDefault(t => (string)t.Attribute("DataType") == typeName)
                ?? dataMetadataService.GetDataMetadataXDoc(typeName)?.Root;
        }
    }
}
