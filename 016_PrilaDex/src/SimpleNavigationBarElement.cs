/*
 * Navigation element with an image, title and handler, no child group, and selection marking
 * switched on.
 */
using System.Drawing;

namespace PrilaDex
{
    public class SimpleNavigationBarElement : NavigationBarElement
    {
        public SimpleNavigationBarElement(Image standardImage, string title, ReturnEventHandler<bool> selectionHandler)
            : base(standardImage, title, null, true, selectionHandler)
        { }
    }
}
