/*
 * Converts in both directions between the program's message box enums and the WPF MessageBox
 * types, so code that speaks in PossibleResults, MessageType and MessageResult can show a WPF
 * message box and read its answer back. Every conversion ends in a fallback (OK, None) instead of
 * throwing on values it does not recognise.
 */
using System.Windows;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Wpf
{
    /// <summary>
    /// Maps the program's message box enums (IShowMessage) to the WPF ones a message box takes, and
    /// the WPF answer back.
    /// </summary>
    public static class MessageBoxEnums
    {
        /// <summary>
        /// The YesNo flag decides the family and Cancel adds the third button: YesNo with Cancel
        /// gives YesNoCancel, and Cancel alone gives OKCancel.
        /// </summary>
        public static MessageBoxButton ToMessageBoxButton(this PossibleResults possibleResults)
        {
            if (possibleResults.HasFlag(PossibleResults.YesNo))
            {
                return possibleResults.HasFlag(PossibleResults.Cancel) ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo;
            }

            return possibleResults.HasFlag(PossibleResults.Cancel) ? MessageBoxButton.OKCancel : MessageBoxButton.OK;
        }

        /// <summary>
        /// The flags are tested in a fixed order and the first match wins, so Error with Question
        /// gives Error; Alert shares Warning's icon.
        /// </summary>
        public static MessageBoxImage ToMessageBoxImage(this MessageType messageType)
        {
            if (messageType.HasFlag(MessageType.Error))
                return MessageBoxImage.Error;
            if (messageType.HasFlag(MessageType.Warning) || messageType.HasFlag(MessageType.Alert))
                return MessageBoxImage.Warning;
            if (messageType.HasFlag(MessageType.Question))
                return MessageBoxImage.Question;
            if (messageType.HasFlag(MessageType.Information))
                return MessageBoxImage.Information;
            return MessageBoxImage.None;
        }

        public static MessageBoxResult ToMessageBoxResult(this MessageResult result)
        {
            // The CheckBoxChecked bit is cleared before matching, so OK with the check box ticked
            // still maps to OK; any other combination maps to None.
            switch (result & ~MessageResult.CheckBoxChecked)
            {
                case MessageResult.OK: return MessageBoxResult.OK;
                case MessageResult.Cancel: return MessageBoxResult.Cancel;
                case MessageResult.Yes: return MessageBoxResult.Yes;
                case MessageResult.No: return MessageBoxResult.No;
                default: return MessageBoxResult.None;
            }
        }

        /// <summary>
        /// This direction never sets CheckBoxChecked, because a WPF result has no check box state.
        /// </summary>
        public static MessageResult ToMessageResult(this MessageBoxResult result)
        {
            switch (result)
            {
                case MessageBoxResult.OK: return MessageResult.OK;
                case MessageBoxResult.Cancel: return MessageResult.Cancel;
                case MessageBoxResult.Yes: return MessageResult.Yes;
                case MessageBoxResult.No: return MessageResult.No;
                default: return MessageResult.None;
            }
        }
    }
}
