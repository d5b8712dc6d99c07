using System.Windows.Input;
using Symfonia.MF.Reports.Models.DialogBox;

namespace Symfonia.MF.Reports.Interface.IDialogBox
{
    /// <summary>The terminal's dialogs, shown over the current screen by the shell.</summary>
    public interface IDialogService
    {
        bool IsDialogOpen { get; }

        /// <summary>Shows the dialog and waits for the button the worker presses.</summary>
        DialogResult ShowDialog(DialogParams dialogParams);

        void ShowMessage(string message);

        void ShowMessage(DialogParams dialogParams);

        /// <summary>
        /// Asks for a value (its caption is <see cref="DialogParams.LabelText"/>); the yes button runs
        /// <paramref name="yesCommand"/> with it, the value box opens the keyboard and takes the focus by
        /// the other two commands.
        /// </summary>
        void ShowDialogForProperty(DialogParams dialogParams, ICommand yesCommand, ICommand showKeyboardCommand, ICommand setFocusedControlCommand);
    }
}
