/*
 * Factory for the dialog's standard buttons, each with a fixed Name used for lookups, a Polish
 * caption and the MessageResult it yields.
 */
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Controls.Dialog
{
    public class DialogDefaultButtons
    {
        /// <summary>
        /// Each getter builds a new button on every access, so every dialog gets its own instances
        /// with their own click handlers; reading only .Name also builds a throwaway button.
        /// </summary>
        public static DialogButton OkButton => new DialogButton
        {
            Name = "OkButton",
            Content = "OK",
            ClickResult = MessageResult.OK
        };

        public static DialogButton CancelButton => new DialogButton
        {
            Name = "CancelButton",
            Content = "Anuluj",
            ClickResult = MessageResult.Cancel
        };

        public static DialogButton YesButton => new DialogButton
        {
            Name = "YesButton",
            Content = "Tak",
            ClickResult = MessageResult.Yes
        };

        public static DialogButton NoButton => new DialogButton
        {
            Name = "NoButton",
            Content = "Nie",
            ClickResult = MessageResult.No
        };

        public static DialogButton AbortButton => new DialogButton
        {
            Name = "AbortButton",
            Content = "Przerwij",
            ClickResult = MessageResult.Abort
        };

        public static DialogButton RetryButton => new DialogButton
        {
            Name = "RetryButton",
            Content = "Ponów",
            ClickResult = MessageResult.Retry
        };

        public static DialogButton IgnoreButton => new DialogButton
        {
            Name = "IgnoreButton",
            Content = "Ignoruj",
            ClickResult = MessageResult.Ignore
        };


    }
}
