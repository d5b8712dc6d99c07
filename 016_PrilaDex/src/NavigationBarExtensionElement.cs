/*
 * Pairs a navigation element with the GUID of the location it is attached to, exposing both
 * through read-only properties.
 */
using System;

namespace PrilaDex
{
    public class NavigationBarExtensionElement : TwoElementContainer<Guid, INavigationBarElement>, INavigationBarExtensionElement
    {
        public NavigationBarExtensionElement(Guid parentIdentifier, INavigationBarElement element)
            : base(parentIdentifier, element)
        { }

        public Guid LocationIdentifier
        {
            get { return Param1; }
        }

        public INavigationBarElement Element
        {
            get { return Param2; }
        }
    }
}
