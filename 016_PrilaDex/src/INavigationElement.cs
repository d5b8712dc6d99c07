/*
 * A navigation entry that links parent and child identifiers to an element type and its list
 * control. The entry can be refreshed, or pointed at a filtered view with a label extension.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrilaDex
{
    public interface INavigationElement
    {
		ApplicationFuncionality? Functionality { get; }
        Guid ParentIdentifier { get; }
        Guid ChildIdentifier { get; }

        IListedDetailedElementType ConnectedType { get; }
        Control ListControl { get; }

        void Refresh();

        void SetNavigationPoint(string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters);
    }
}
