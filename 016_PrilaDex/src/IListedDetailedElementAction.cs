/*
 * Action over a selection of elements. It reports whether it is enabled for that list, performs
 * itself, and states how the list refreshes afterwards; it also carries menu and button texts and
 * images.
 */
using System.Collections.Generic;
using System.Drawing;
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public interface IListedDetailedElementAction
    {
        IResult Perform(IList<IListedDetailedElement> elementList);
        bool GetEnableState(IList<IListedDetailedElement> elementList);

        string Name { get; }
        string ButtonName { get; }
        Image ContextMenuImage { get; }
        Image ButtonImage { get; }
        RefreshMode RefreshModeAfterAction { get; }
    }
}
