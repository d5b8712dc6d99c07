/*
 * One filter condition: the feature it tests, the comparison type and its list of operand values.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public interface IListedDetailedElementFeatureFilterValue
    {
        IListedDetailedElementFeature ParentFeature { get; }
        ListedDetailedElementFeatureFilterType FilterType { get; }
        List<object> FilerValue { get; }
    }
}
