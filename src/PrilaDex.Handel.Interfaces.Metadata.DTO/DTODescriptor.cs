// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (BasePositionDetailDataOperationService) and the DTO classes' own
// XmlElement/XmlArrayItem attributes.
using System;
using System.Linq;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Where a wrapper type's data stands: BaseXPath is the element name its data sits under (the
    /// root name of a document type, or the collection element an item type is listed in).
    /// </summary>
    public class DTODescriptor
    {
        public DTODescriptor(string baseXPath)
        {
            BaseXPath = baseXPath;
        }

        public string BaseXPath { get; }

        /// <summary>
        /// The collection of owner whose XmlArrayItem holds itemType: its XmlElement name.
        /// </summary>
        public static DTODescriptor OfItems(Type owner, Type itemType)
        {
            var collection = owner.GetProperties().First(p => p.GetCustomAttributes(typeof(XmlArrayItemAttribute), true)
                .Cast<XmlArrayItemAttribute>().Any(a => a.Type == itemType));
            return new DTODescriptor(collection.GetCustomAttributes(typeof(XmlElementAttribute), true)
                .Cast<XmlElementAttribute>().First().ElementName);
        }
    }
}
