/*
 * Declares four box kinds (message, error, warning, question), each with or without a title. There
 * is also a general box with a chosen button set, kind and default answer, and a box for a
 * validation result. Every box returns the user's MessageResult; status messages return nothing.
 */
using PrilaDex.Common.Interfaces.Validation;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Shows message boxes and status messages to the user (implemented by MessageService and DXShowMessage).
    /// </summary>
    public interface IShowMessage
    {
        MessageResult ShowMessage(string message, object owner = null);

        MessageResult ShowError(string message, object owner = null);

        MessageResult ShowWarning(string message, object owner = null);

        MessageResult ShowQuestion(string message, object owner = null);

        MessageResult ShowMessage(string message, string title, object owner = null);

        MessageResult ShowError(string message, string title, object owner = null);

        MessageResult ShowWarning(string message, string title, object owner = null);

        MessageResult ShowQuestion(string message, string title, object owner = null);

        /// <summary>
        /// possibleResults is a PossibleResults flag set such as YesNoCancel. messageType may carry
        /// WithCheckBoxAndText, and the answer can then carry CheckBoxChecked added to the button's
        /// flag.
        /// </summary>
        MessageResult ShowMessage(string message, string title, PossibleResults possibleResults,
            MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.OK, object owner = null);

        void AddMessage(string message, MessageType messageType);

        void ClearMessage();

        /// <summary>
        /// title defaults to null and the two action texts to empty strings.
        /// </summary>
        MessageResult ShowValidationResultInfo(string generalMessage, ValidationResult validationResult,
            string title = null, string actionOK = "", string actionCancel = "",
            MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.OK);
    }
}
