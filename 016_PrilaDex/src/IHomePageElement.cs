/*
 * A home page section: a title, a visibility flag and its list of items.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public interface IHomePageElement
    {
        string Title { get; }
        bool Visible { get; }

        IList<IHomePageItem> Items { get; }
    }
}
