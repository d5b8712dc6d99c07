/*
 * A group of filter conditions; RequireAllValues tells whether all of them must match.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public interface IListedDetailedElementFeatureGroupValue
    {
        List<IListedDetailedElementFeatureFilterValue> FilterValues { get; }
        bool RequireAllValues { get; }
    }
}
