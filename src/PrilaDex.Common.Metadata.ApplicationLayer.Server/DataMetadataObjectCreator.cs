/*
 * Builds a DataMetadata tree for a data name by reading definition XML from IDataMetadataService
 * and walking its fields, relations and base types. GetDataMetadata creates the root node. Fill
 * adds child nodes recursively, following relations into their target types and base types into
 * inherited fields. Definition looks up a type first among the local InnerTypes of the enclosing
 * definition and then in the service.
 */
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server
{
    /// <summary>
    /// Reads the data metadata (ComplexDataMetadata with InnerElements of SimpleDataMetadata and
    /// RelationDataMetadata, InnerTypes, BaseType) into a tree of field definitions.
    /// </summary>
    public class DataMetadataObjectCreator : IDataMetadataObjectCreator
    {
        private readonly IDataMetadataService dataMetadataService;

        public DataMetadataObjectCreator(IDataMetadataService dataMetadataService)
        {
            this.dataMetadataService = dataMetadataService;
        }

        public DataMetadata GetDataMetadata(string dataName)
        {
            var root = new DataMetadata { Name = dataName, DataType = dataName, XPath = "/" + dataName, IsRelation = true };
            Fill(root, dataName, null, 0);
            return root;
        }

        private void Fill(DataMetadata owner, string typeName, XElement localTypes, int depth)
        {
            // Recursion stops silently past depth 32, which bounds self-referencing relations.
            // Fields deeper than that are simply absent from the tree.
            if (depth > 32)
                return;
            // Walks the definition and then its BaseType chain, and the loop also ends when a base
            // cannot be found. A field name already added is skipped, so a derived type's field
            // hides a base field of the same name.
            for (var definition = Definition(typeName, localTypes); definition != null; definition = Definition((string)definition.Attribute("BaseType"), localTypes))
            {
                // A definition's own InnerTypes replace the inherited local types rather than
                // merging with them.
                var innerTypes = definition.Element("InnerTypes") ?? localTypes;
                foreach (var field in definition.Element("InnerElements")?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    var name = (string)field.Element("Name");
                    if (string.IsNullOrEmpty(name) || owner.Children.Any(c => c.Name == name))
                        continue;
                    var child = new DataMetadata
                    {
                        Name = name,
                        XPath = owner.XPath + "/" + name,
                        VisibleName = (string)field.Element("VisibleName") ?? (string)field.Attribute("VisibleName"),
                        DataType = (string)field.Attribute("DataType") ?? (string)field.Element("TargetType")
                    };
                    owner.Children.Add(child);
                    if (field.Name.LocalName == "RelationDataMetadata")
                    {
                        child.IsRelation = true;
                        var target = (string)field.Element("TargetType");
                        // A relation is a list when MinOccurs and MaxOccurs differ as strings, and
                        // two absent attributes count as equal. A list gets an extra item node
                        // named after the target type, so item fields sit under paths such as
                        // '/Doc/Positions/Position'.
                        var isList = (string)field.Attribute("MinOccurs") != (string)field.Attribute("MaxOccurs");
                        var itemOwner = child;
                        if (isList)
                        {
                            itemOwner = new DataMetadata { Name = target, DataType = target, XPath = child.XPath + "/" + target, IsRelation = true };
                            child.Children.Add(itemOwner);
                        }
                        Fill(itemOwner, target, innerTypes, depth + 1);
                    }
                }
                // Also stops when a definition names itself as its own BaseType.
                if (string.IsNullOrEmpty((string)definition.Attribute("BaseType")) || (string)definition.Attribute("BaseType") == typeName)
                    break;
                typeName = (string)definition.Attribute("BaseType");
            }
        }

        private XElement Definition(string typeName, XElement localTypes)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;
            // Local types are matched on their DataType attribute. The service is asked only when
            // localTypes is null or holds no match.
            var local = localTypes?.Elements("ComplexDataMetadata").FirstOrDefault(t => (string)t.Attribute("DataType") == typeName);
            return local ?? dataMetadataService.GetDataMetadataXDoc(typeName)?.Root;
        }
    }
}
