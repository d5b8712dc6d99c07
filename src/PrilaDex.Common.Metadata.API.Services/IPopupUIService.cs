using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Shows metadata forms and messages in popup windows (provided by the shell).</summary>
    public interface IPopupUIService
    {
        PopupServiceResult Show(PopupServiceArgs args, PopupServicePresentationArgs presentationArgs);

        PopupServiceResult Show(PopupServicePresentationArgs presentationArgs, ExecuteOperationArgs operationArgs);

        MessageResult ShowMessage(string message, PossibleResults buttons = PossibleResults.OK, MessageType messageType = MessageType.Information, string caption = null, bool visibleApplyToAll = false);

        MessageResult ShowQuestion(string message, string caption = null);

        void ShowError(string message, string details = null);

        void ShowWarning(string message);
    }
}
