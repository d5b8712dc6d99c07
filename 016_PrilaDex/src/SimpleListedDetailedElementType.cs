/*
 * Placeholder element type with no content: empty help keywords and XML name, a Guid.Empty parent,
 * no inheritance and no partial reads. Its data methods return no elements and a count of zero.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;

namespace PrilaDex
{
    public class SimpleListedDetailedElementType
    {
        #region IListedDetailedElementType, IDictionaryDefinition Members
        public string HelpKeyWordForFilter { get { return ""; } }
        public string HelpKeyWordForChooseElement { get { return ""; } }
        public string HelpKeyWordForChooseElements { get { return ""; } }
        public Guid Parent { get { return Guid.Empty; } }
        public string XmlElementName { get { return ""; } }
        /// <summary>
        /// Each read builds a new empty list, so anything added to the returned list is lost on the
        /// next read.
        /// </summary>
        public List<IListedDetailedElementTypeAction> ListActions { get { return new List<IListedDetailedElementTypeAction>(); } }
        public List<IListedDetailedElementAction> ElementActions { get { return new List<IListedDetailedElementAction>(); } }
        public List<IListedDetailedElementFeature> Features { get { return new List<IListedDetailedElementFeature>();  } }
        public bool InheritFromParent { get { return false; } }
        /// <summary>
        /// The out list is always a new empty list, and the returned CResult is made from a name
        /// alone, with nothing added to it.
        /// </summary>
        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters) { elements = new List<IListedDetailedElement>(); return new CResult("GetElements");  }
        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids) { elements = new List<IListedDetailedElement>(); return new CResult("GetElementsByGuids"); }
        /// <summary>
        /// Each read returns a new sorter with no feature, in ascending order.
        /// </summary>
        public IListedDetailedSorter DefaultSorter { get { return new ListedDetailedSorter(); } }
        public bool PartialReadEnabled { get { return false; } }
        public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters) { elements = new List<IListedDetailedElement>(); return new CResult("GetElementsByGuids"); }
        /// <summary>
        /// elementsCount is always 0, whatever filters are passed.
        /// </summary>
        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters) { elementsCount = 0; return new  CResult("GetElementsCount"); }
        #endregion
    }
}
