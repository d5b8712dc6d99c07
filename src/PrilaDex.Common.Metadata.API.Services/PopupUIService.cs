using System;
using System.Diagnostics;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// The Shell's popups. Messages, questions, errors and warnings are the Shell's message boxes (IShowMessage,
    /// built when the first box is shown); their boxes have no check box, so a box's check box keeps the state it
    /// is given (the print box of an issue comes back ticked as Retry when it was ticked) and "apply to all" stays
    /// unticked. A plain stand-in for the metadata form renderer (the WPF host piece that shows a form in a popup,
    /// not in the first commit): a form is answered as by a user who closes the popup without confirming (Cancel,
    /// the form's data unchanged), and the trace says so.
    /// </summary>
    public class PopupUIService : IPopupUIService
    {
        private readonly Lazy<IShowMessage> showMessage;

        public PopupUIService(Lazy<IShowMessage> showMessage)
        {
            this.showMessage = showMessage;
        }

        public PopupServiceResult Show(PopupServiceArgs args, PopupServicePresentationArgs presentationArgs)
        {
            return Closed(presentationArgs?.Title, args?.InitialData?.ToString());
        }

        public PopupServiceResult Show(PopupServicePresentationArgs presentationArgs, ExecuteOperationArgs operationArgs)
        {
            return Closed(presentationArgs?.Title, null);
        }

        public PopupServiceResult Show(string dataName, PossibleResults possibleButtons, PopupServicePresentationArgs presentationArgs, string initialData = null, IDataOperationsService dataOperationsService = null)
        {
            return Closed(presentationArgs?.Title ?? dataName, initialData);
        }

        public MessageResult ShowMessage(string message, PossibleResults buttons = PossibleResults.OK, MessageType messageType = MessageType.Information, string caption = null, bool visibleApplyToAll = false)
        {
            return showMessage.Value.ShowMessage(message, caption, buttons, messageType & ~MessageType.WithCheckBoxAndText);
        }

        public MessageResult ShowMessage(string message, string checkBoxText, bool checkBoxValue, PossibleResults buttons, MessageType messageType, string caption)
        {
            var result = ShowMessage(message, buttons, messageType, caption);
            return checkBoxValue && result != MessageResult.None ? result | MessageResult.Retry : result;
        }

        public MessageResult ShowQuestion(string message, string caption = null)
        {
            return caption == null ? showMessage.Value.ShowQuestion(message) : showMessage.Value.ShowQuestion(message, caption);
        }

        public void ShowError(string message, PopupServicePresentationArgs presentationArgs = null)
        {
            if (presentationArgs?.Title == null)
                showMessage.Value.ShowError(message);
            else
                showMessage.Value.ShowError(message, presentationArgs.Title);
        }

        public void ShowWarning(string message)
        {
            showMessage.Value.ShowWarning(message);
        }

        private static PopupServiceResult Closed(string title, string data)
        {
            Trace.WriteLine($"Okno '{title}': formularza nie pokazano (modułu formularzy tu nie ma), zamknięte bez potwierdzenia.", "PopupUIService");
            return new PopupServiceResult { OperationResult = MessageResult.Cancel, ResultData = data };
        }
    }
}
