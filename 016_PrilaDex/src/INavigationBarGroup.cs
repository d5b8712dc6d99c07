/*
 * A top-level navigation bar group with a location, a minimized image, a NavigationBarGroupStyle,
 * and child elements, child groups or a custom control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex
{
    public interface INavigationBarGroup : IImageAndTitle
    {
        Guid LocationIdentifier { get; }
        Image MinimizedImage { get; }
        NavigationBarGroupStyle Style { get; }
        IList<INavigationBarElement> ChildElements { get; }
        IList<INavigationBarElementGroup> ChildGroups { get; }
        INavigationBarCustomControl CustomControl { get; }
    }
}
