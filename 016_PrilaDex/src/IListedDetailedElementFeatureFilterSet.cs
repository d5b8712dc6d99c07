/*
 * A named filter set for a parent element type, made of filter groups, with flags for showing it
 * on the tree and for being the default.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex
{
    public interface IListedDetailedElementFeatureFilterSet
    {
        Guid Identifier { get; }
        string Name { get; }

        IListedDetailedElementType ParentType { get; }
        Guid ParentTypeGuid { get; }
        List<IListedDetailedElementFeatureGroupValue> Filters { get; }

        bool ShowOnTree { get; }
        bool IsDefault { get; }
    }
}
