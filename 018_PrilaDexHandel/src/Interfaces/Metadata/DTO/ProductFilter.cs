/*
 * Filter settings for product lists: a flag for including products with an empty state, and an
 * inventory choice held as a dictionary value wrapper.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProductFilter : ComplexTypeWrapper
    {
        [XmlElement("ShowProductsWithEmptyState")]
        public virtual ISimpleTypeWrapper<bool> ShowProductsWithEmptyState
            => GetProp(nameof(ShowProductsWithEmptyState), () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// The dictionary wrapper is given a fixed encoded relation string that
        /// DictionaryTypeWrapper interprets; the selected value is an int key.
        /// </summary>
        [XmlElement(nameof(InventoryId))]
        public virtual IDictionaryTypeWrapper<int> InventoryId
            => GetProp(nameof(InventoryId), () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdJbnZlbnRvcmllcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
    }
}
