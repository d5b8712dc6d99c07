/*
 * Group of navigation elements with a title, image and location GUID; the slots are stored in a
 * different order from the constructor arguments, list first and GUID last.
 */
using PrilaDex.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex
{
    public class NavigationBarElementGroup : FourElementContainer<List<INavigationBarElement>, Image, string, Guid>, INavigationBarElementGroup, IImageAndTitle
    {
        public NavigationBarElementGroup(Guid locationIdentifier, string title, Image standardImage)
            : base(new List<INavigationBarElement>(), standardImage, title, locationIdentifier)
        {
            // Param4 is already set by the base constructor, so LocationIdentifier is valid here;
            // the extension elements registered for that location become the first children.
            AddElements(ApplicationLineResourcesManager.GetNavigationBarExtensionElements(LocationIdentifier));
        }

        public IList<INavigationBarElement> ChildElements
        {
            get { return Param1; }
        }

        public Image StandardImage
        {
            get { return Param2; }
        }

        public string Title
        {
            get { return Param3; }
        }

        public Guid LocationIdentifier
        {
            get { return Param4; }
        }

        public void AddElement(INavigationBarElement element)
        {
            // No null or duplicate checks on the added element.
            Param1.Add(element);
        }

        public void AddElements(IEnumerable<INavigationBarElement> elements)
        {
            Param1.AddRange(elements);
        }
    }
}
