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

    /// <summary>
    /// An action registered for a documents type: what it performs on the chosen documents and when it is enabled
    /// (always, for the chosen identifiers, or for the chosen documents).
    /// </summary>
    public class ElementAction
    {
        public ElementAction(IIdentifier id, PerformAction performAction, IsActionEnabled isEnabled,
            IsActionEnabledForData isEnabledForData, IsActionEnabledForDocuments isEnabledForDocuments, Image image)
        {
            Id = id;
            PerformAction = performAction;
            IsEnabled = isEnabled ?? (() => true);
            IsEnabledForData = isEnabledForData;
            IsEnabledForDocuments = isEnabledForDocuments;
            Image = image;
        }

        public IIdentifier Id { get; }
        public PerformAction PerformAction { get; }
        public IsActionEnabled IsEnabled { get; }
        public IsActionEnabledForData IsEnabledForData { get; }
        public IsActionEnabledForDocuments IsEnabledForDocuments { get; }
        public Image Image { get; }
    }
}
