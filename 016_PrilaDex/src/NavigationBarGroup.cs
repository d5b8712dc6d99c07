/*
 * Abstract base for navigation bar groups: eight slots hold location GUID, standard image, title,
 * minimized image, style, an element list, a group list and a custom control. Subclasses fix the
 * style and fill the matching part: the list style uses the element list, the grouped style the
 * group list, and the custom style the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex
{
    public abstract class NavigationBarGroup : EightElementContainer<Guid, Image, string, Image, NavigationBarGroupStyle, List<INavigationBarElement>, List<INavigationBarElementGroup>, INavigationBarCustomControl>, INavigationBarGroup, IImageAndTitle
    {
        /// <summary>
        /// Both lists are created empty here, so ChildElements and ChildGroups start non-null
        /// whatever the style; customControl may be null, as the list and grouped subclasses pass.
        /// </summary>
        protected NavigationBarGroup(Guid locationIdentifier, Image standardImage, string title, Image minimizedImage, NavigationBarGroupStyle groupStyle, INavigationBarCustomControl customControl)
            : base(locationIdentifier, standardImage, title, minimizedImage, groupStyle, new List<INavigationBarElement>(), new List<INavigationBarElementGroup>(), customControl)
        {

        }

        public Guid LocationIdentifier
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

        public Image MinimizedImage
        {
            get { return Param4; }
        }

        public NavigationBarGroupStyle Style
        {
            get { return Param5; }
        }

        public IList<INavigationBarElement> ChildElements
        {
            get { return Param6;}
        }

        public IList<INavigationBarElementGroup> ChildGroups
        {
            get { return Param7; }
        }

        public INavigationBarCustomControl CustomControl
        {
            get { return Param8; }
        }
    }
}
