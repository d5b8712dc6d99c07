/*
 * Holds the navigation groups: it clears them, adds one, or moves to an element of a group with a
 * label extension and filters.
 */
using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public interface INavigationManager
    {
        void ClearNavigation();

        IResult AddNavigationGroup(INavigationGroup element);

        IResult SetNavigationPoint(Guid navigationGroupIdentifier, Guid navigationElementIdentifier, string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters);
    }
}
