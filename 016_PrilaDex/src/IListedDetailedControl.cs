/*
 * Detail editor for a listed element. SetElement loads an element and reports through out flags
 * whether to cancel and whether the element still exists. ClearElement unloads the element, and
 * PerformSave stores the changes.
 */
using System.Windows.Forms;

namespace PrilaDex
{
    public interface IListedDetailedControl : ISizeControlledElement
    {
        bool CanEdit { get; }
        Control Control { get; }
        bool HasUnsavedChanges { get; }

        event NotifyEventHandler ElementChanged;
        event NotifyEventHandler ChangesRejected;
        event NotifyEventHandler<IListedDetailedElement> ElementSet;

        void SetElement(IListedDetailedElement elementToEdit,
            NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler, out bool forceCancel, out bool elementExists);

        void ClearElement(out bool forceCancel);
        bool SetElementUnchanged();
        Symfonia.Common.Defs.IResult PerformSave();
    }
}
