/*
 * Navigation bar group whose content is a caller-supplied custom control; it fixes the style to
 * Custom and passes everything else to NavigationBarGroup.
 */
using System;
using System.Drawing;

namespace PrilaDex
{
    public class CustomNavigationBarGroup : NavigationBarGroup
    {
        public CustomNavigationBarGroup(Guid locationIdentifier, Image standardImage, string title, Image minimizedImage, INavigationBarCustomControl customControl)
            : base(locationIdentifier, standardImage, title, minimizedImage, NavigationBarGroupStyle.Custom, customControl)
        { }
    }
}
