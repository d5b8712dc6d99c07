/*
 * A navigation bar item that may hold child items or a connected group and performs its own
 * selection, returning a bool.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public interface INavigationBarElement : IImageAndTitle
    {
        IList<INavigationBarElement> ChildElements { get; }
        INavigationBarElementGroup ConnectedGroup { get; }
        bool MarkSelection { get; }
        bool PerformSelection();
    }
}
