/*
 * Ready-made filter values for common feature kinds, each turning its input into the base class's
 * list of operands. The string, yes-no and list forms wrap one value in a new list. The date form
 * either boxes each DateTime into a new list or, like the objects form, keeps the caller's list.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex
{
    public class SimpleStringFeatureFilterValue: BaseListedDetailedElementFeatureFilterValue
    {
        public SimpleStringFeatureFilterValue(IListedDetailedElementFeature parentFeature, string filterValue, ListedDetailedElementFeatureFilterType type) 
            : base(parentFeature, type, new List<object>()) { FilerValue.Add(filterValue); }
    }
    public class SimpleYesNoFeatureFilterValue : BaseListedDetailedElementFeatureFilterValue
    {
        /// <summary>
        /// When no type is given, the comparison type is equal.
        /// </summary>
        public SimpleYesNoFeatureFilterValue(IListedDetailedElementFeature parentFeature, bool filterValue, ListedDetailedElementFeatureFilterType type = ListedDetailedElementFeatureFilterType.equal)
            : base(parentFeature, type, new List<object>()) { FilerValue.Add(filterValue); }
    }
    public class SimpleDateFeatureFilterValue : BaseListedDetailedElementFeatureFilterValue
    {
        public SimpleDateFeatureFilterValue(IListedDetailedElementFeature parentFeature, List<DateTime> filterValue, ListedDetailedElementFeatureFilterType type)
            : base(parentFeature, type, new List<object>())
        { foreach(DateTime value in filterValue) FilerValue.Add(value); }
        /// <summary>
        /// This overload shares the caller's list, so later changes to that list alter the filter.
        /// </summary>
        public SimpleDateFeatureFilterValue(IListedDetailedElementFeature parentFeature, List<object> filterValue, ListedDetailedElementFeatureFilterType type)
            : base(parentFeature, type, filterValue) { }


    }
    public class SimpleListFeatureFilterValue: BaseListedDetailedElementFeatureFilterValue
    {
        /// <summary>
        /// The comparison type is always equal.
        /// </summary>
        public SimpleListFeatureFilterValue(IListedDetailedElementFeature parentFeature, object filterValue)
            : base(parentFeature, ListedDetailedElementFeatureFilterType.equal, new List<object>()) { FilerValue.Add(filterValue); }
    }
    public class SimpleObjetcsFeatureFilterValue : BaseListedDetailedElementFeatureFilterValue
    {
        public SimpleObjetcsFeatureFilterValue(IListedDetailedElementFeature parentFeature, List<object> filterValue, ListedDetailedElementFeatureFilterType type) : base(parentFeature, type, filterValue) { }
    }
}
