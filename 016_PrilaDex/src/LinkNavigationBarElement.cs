/*
 * Navigation element with only a title and handler: no image, no child group, and selection not
 * marked.
 */
namespace PrilaDex
{
    public class LinkNavigationBarElement : NavigationBarElement
    {
        public LinkNavigationBarElement(string title, ReturnEventHandler<bool> selectionHandler)
            : base(null, title, null, false, selectionHandler)
        { }
    }
}
