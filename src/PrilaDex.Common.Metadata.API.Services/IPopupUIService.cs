using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Shows metadata forms and messages in popup windows (provided by the shell).</summary>
    public interface IPopupUIService
    {
        PopupServiceResult Show(PopupServiceArgs args, PopupServicePresentationArgs presentationArgs);

        PopupServiceResult Show(PopupServicePresentationArgs presentationArgs, ExecuteOperationArgs operationArgs);

        void ShowError(string message, string details = null);

        void ShowWarning(string message);
    }
}
