using System.Windows;

namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    /// <summary>
    /// An element of a dynamic dialog (message, button, progress bar ...).
    /// </summary>
    public interface IDialogElementDefinition
    {
        UIElement Element { get; }
    }

    /// <summary>
    /// An element of a dynamic dialog with its typed control.
    /// </summary>
    public interface IDialogElementDefinition<TElement> : IDialogElementDefinition
        where TElement : UIElement
    {
        new TElement Element { get; }
    }
}
