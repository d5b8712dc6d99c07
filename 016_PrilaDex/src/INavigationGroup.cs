/*
 * A navigation group with its identity, help keyword, images and navigation control, plus an
 * optional functionality. It provides a list control and an element type, and collects navigation
 * elements through AddElement. It raises the cancelable Selecting event and then Selected.
 * SetNavigationPoint moves to one of its elements by identifier, with a label extension and
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public interface INavigationGroup
    {
        Guid Identifier { get; }
        string Name { get; }
        string HelpKeyWord { get; }

        Image NavigationImage { get; }
        Image SmallNavigationImage { get; }
        Control NavigationControl { get; }
        ApplicationFuncionality? Functionality { get; }

        Control ProvideListControl();
        IListedDetailedElementType ProvideElementType();

        void AddElement(INavigationElement element);

        void Refresh();

        event NotifyEventHandler Selected;
        event NotifyEventHandler<CancelEventArgs> Selecting;

        IResult SetNavigationPoint(Guid inavigationElementIdentifier, string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters);
        void FinishInitialization();
    }
}
