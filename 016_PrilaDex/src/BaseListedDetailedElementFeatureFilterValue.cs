/*
 * Base for a single filter condition: the feature it applies to, the comparison type and a list of
 * operand values, all fixed at construction.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public abstract class BaseListedDetailedElementFeatureFilterValue: IListedDetailedElementFeatureFilterValue
    {
        private IListedDetailedElementFeature _parent;
        private List<object> _value;
        private ListedDetailedElementFeatureFilterType _type;

        public BaseListedDetailedElementFeatureFilterValue(IListedDetailedElementFeature parent, ListedDetailedElementFeatureFilterType type, List<object> filerValue)
        {
            _parent = parent;
            // The list is stored by reference, so the code that built it and FilerValue share the
            // same instance.
            _value = filerValue;
            _type = type;
        }
        #region IListedDetailedElementFeatureFilterValue Members
            public IListedDetailedElementFeature ParentFeature { get { return _parent; } }
            public ListedDetailedElementFeatureFilterType FilterType { get { return _type; } }
            public List<object> FilerValue { get { return _value; } }
        #endregion
    }
}
