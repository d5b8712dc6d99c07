using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Shows metadata forms and messages in popup windows (provided by the shell).</summary>
    public interface IPopupUIService
    {
        PopupServiceResult Show(PopupServiceArgs args, PopupServicePresentationArgs presentationArgs);

        PopupServiceResult Show(PopupServicePresentationArgs presentationArgs, ExecuteOperationArgs operationArgs);

        /// <summary>Shows the form of the data name with the given buttons, initial data and data operations.</summary>
        PopupServiceResult Show(string dataName, PossibleResults possibleButtons, PopupServicePresentationArgs presentationArgs, string initialData = null, IDataOperationsService dataOperationsService = null);

        MessageResult ShowMessage(string message, PossibleResults buttons = PossibleResults.OK, MessageType messageType = MessageType.Information, string caption = null, bool visibleApplyToAll = false);

        /// <summary>
        /// A message with a check box (its text and first state); a ticked box comes back with Retry set in the result,
        /// beside the button chosen (001 InventoryDocumentDataOperationsService prints the issued document on it).
        /// </summary>
        MessageResult ShowMessage(string message, string checkBoxText, bool checkBoxValue, PossibleResults buttons, MessageType messageType, string caption);

        MessageResult ShowQuestion(string message, string caption = null);

        void ShowError(string message, PopupServicePresentationArgs presentationArgs = null);

        void ShowWarning(string message);
    }
}
