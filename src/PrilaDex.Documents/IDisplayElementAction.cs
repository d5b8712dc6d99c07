using System.Collections.Generic;
using System.Drawing;
using PrilaDex.DocumentsRepository;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>Where an action of the documents list stands.</summary>
    public enum ItemPlacements
    {
        SelectedElement,
        Toolbar,
        ToolbarButton,
        HeaderAndTile
    }

    /// <summary>An action a documents type offers on its list: its caption, image, place and what it does.</summary>
    public interface IDisplayElementAction
    {
        string Text { get; }
        Image Image { get; }
        ItemPlacements Placement { get; }
        RefreshMode RefreshModeAfterActionPerform { get; }
        ElementAction ElementAction { get; }
    }

    /// <summary>Gives the actions a documents type offers on its list.</summary>
    public interface IDisplayActionProvider
    {
        IList<IDisplayElementAction> DisplayActions { get; }
    }
}
