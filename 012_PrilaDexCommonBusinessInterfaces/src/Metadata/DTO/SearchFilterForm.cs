/*
 * Declares a search form built on ComplexTypeWrapper with two properties: a dictionary-backed
 * parse mode and a collection of SearchFilter items. Each getter calls the inherited GetProp with
 * its nameof key and a factory for a default wrapper.
 */
using System.Xml.Serialization;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;

using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
	public class SearchFilterForm : ComplexTypeWrapper
	{
        [XmlElement("SearchPanelParseMode")]
        public virtual IDictionaryTypeWrapper<string> SearchPanelParseMode
        {
            // The encoded string given to the DictionaryTypeWrapper constructor is data that type
            // consumes; keep it intact when editing.
            get { return GetProp<DictionaryTypeWrapper<string>>(nameof(SearchPanelParseMode), () => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1NlYXJjaFBhbmVsUGFyc2VNb2RlRGljdGlvbmFyeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); }
        }

        [XmlElement("SearchFilters")]
        [XmlArrayItem("SearchFilter", typeof(DTO.SearchFilter))]
        public virtual ICollectionTypeWrapper SearchFilters
        {
            // This GetProp overload also receives the item element name and item type, which match
            // the XmlArrayItem attribute above, so change them together.
            get { return GetProp<CollectionTypeWrapper>(nameof(SearchFilters), "SearchFilter", typeof(DTO.SearchFilter), () => new CollectionTypeWrapper()); }
        }
    }
}
