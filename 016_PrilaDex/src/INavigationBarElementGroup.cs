/*
 * A titled group of navigation bar items, placed by a location identifier.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex
{
    public interface INavigationBarElementGroup : IImageAndTitle
    {
        Guid LocationIdentifier { get; }
        IList<INavigationBarElement> ChildElements { get; }
    }
}
