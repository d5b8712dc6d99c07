/*
 * Navigation bar group in ElementsGroups style that holds element groups; both add methods append
 * to the ChildGroups list (Param7) created empty by NavigationBarGroup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex
{
    public class GroupedNavigationBarGroup : NavigationBarGroup
    {
        public GroupedNavigationBarGroup(Guid locationIdentifier, Image standardImage, string title, Image minimizedImage)
            : base(locationIdentifier, standardImage, title, minimizedImage, NavigationBarGroupStyle.ElementsGroups, null)
        { }

        /// <summary>
        /// No null or duplicate check; the group is appended as given.
        /// </summary>
        public void AddElementGroup(INavigationBarElementGroup elementGroup)
        {
            Param7.Add(elementGroup);
        }

        public void AddElementGroups(IEnumerable<INavigationBarElementGroup> elementGroups)
        {
            Param7.AddRange(elementGroups);
        }
    }
}
