/*
 * Holds a group of feature filter values and a flag that says whether all of them must match. The
 * list starts empty or with one first value, and it is exposed directly for callers to fill.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public class BaseListedDetailedElementFeatureFilterGroup: IListedDetailedElementFeatureGroupValue
    {
        private List<IListedDetailedElementFeatureFilterValue> _list;
        private bool _all;

        public BaseListedDetailedElementFeatureFilterGroup(bool requireAll, IListedDetailedElementFeatureFilterValue firstValue)
        {
            _all = requireAll;
            _list = new List<IListedDetailedElementFeatureFilterValue>();
            // A null first value leaves the group empty instead of storing a null entry.
            if (firstValue != null) _list.Add(firstValue);
        }
        public BaseListedDetailedElementFeatureFilterGroup(bool requireAll) : this(requireAll, null) {}

      #region IListedDetailedElementFeatureGroupValue Members
            /// <summary>
            /// Returns the live list, not a copy, so additions made through it change the group.
            /// </summary>
            public List<IListedDetailedElementFeatureFilterValue> FilterValues { get { return _list;  } }
            public bool RequireAllValues { get { return _all; } }
        #endregion
    }
}
