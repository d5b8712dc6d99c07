/*
 * Abstract base for navigation bar elements: the six container slots hold image, title, a child
 * element list, an optional connected group, a mark-selection flag and a selection handler.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex
{
    public abstract class NavigationBarElement : SixElementContainer<Image, string, List<INavigationBarElement>, INavigationBarElementGroup, bool, ReturnEventHandler<bool>>, INavigationBarElement, IImageAndTitle
    {
        /// <summary>
        /// Each element starts with its own empty child list; childGroup may be null, as both
        /// subclasses pass it.
        /// </summary>
        protected NavigationBarElement(Image standardImage, string title, INavigationBarElementGroup childGroup, bool markSelection, ReturnEventHandler<bool> selectionHandler)
            : base(standardImage, title, new List<INavigationBarElement>(), childGroup, markSelection, selectionHandler)
        { }

        public Image StandardImage
        {
            get { return Param1; }
        }

        public string Title
        {
            get { return Param2; }
        }

        public IList<INavigationBarElement> ChildElements
        {
            get { return Param3;}
        }

        public INavigationBarElementGroup ConnectedGroup
        {
            get { return Param4; }
        }

        public bool MarkSelection
        {
            get { return Param5; }
        }

        /// <summary>
        /// Runs the selection handler and returns its result; with no handler it returns false.
        /// </summary>
        public bool PerformSelection()
        {
            if (Param6 != null) return Param6();
            else return false;
        }
    }
}
