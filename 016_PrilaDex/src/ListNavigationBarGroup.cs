/*
 * Navigation bar group in ElementsList style whose child elements live in the inherited Param6
 * list.
 */
using PrilaDex.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex
{
    public class ListNavigationBarGroup : NavigationBarGroup
    {
        public ListNavigationBarGroup(Guid locationIdentifier, Image standardImage, string title, Image minimizedImage)
            : base(locationIdentifier, standardImage, title, minimizedImage, NavigationBarGroupStyle.ElementsList, null)
        {
            // Seeds the list with extension elements registered for this group's location; since
            // this runs in the constructor they come before later AddElement calls, though
            // InsertElement at a low index can go ahead of them.
            AddElements(ApplicationLineResourcesManager.GetNavigationBarExtensionElements(LocationIdentifier));
        }

        public void AddElement(INavigationBarElement element)
        {
            Param6.Add(element);
        }

        public void InsertElement(int index, INavigationBarElement element)
        {
            // List.Insert throws ArgumentOutOfRangeException when index is below 0 or above the
            // current count.
            Param6.Insert(index, element);
        }

        public void AddElements(IEnumerable<INavigationBarElement> elements)
        {
            Param6.AddRange(elements);
        }
    }
}
