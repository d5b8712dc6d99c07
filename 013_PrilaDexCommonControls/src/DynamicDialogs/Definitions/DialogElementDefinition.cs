/*
 * Bridges a typed element to the non-generic interface: the explicit Element property returns the
 * subclass's strongly typed UIElement.
 */
using System.Windows;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;

namespace PrilaDex.Common.Controls.DynamicDialogs.Definitions
{
    public abstract class DialogElementDefinition<TElement> : IDialogElementDefinition<TElement>
        where TElement : UIElement
    {
        UIElement IDialogElementDefinition.Element => Element;

        public abstract TElement Element { get; }
    }
}
