/*
 * Read-only description of a dialog button: label, primary and default flags, whether clicking
 * closes the dialog, and its type.
 */
using System;

namespace PrilaDex.Common.Controls.DynamicDialogs.Common
{
    public interface IDialogButton
    {
        string Text { get; }
        bool IsPrimary { get; }
        bool IsDefault { get; }
        bool CloseAfterClick { get; }
        DialogButton.Type ButtonType { get; }
    }
}
