using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Client.Controls;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// The Shell's popups. Messages, questions, errors and warnings are the Shell's message boxes (IShowMessage,
    /// built when the first box is shown); their boxes have no check box, so a box's check box keeps the state it
    /// is given (the print box of an issue comes back ticked as Retry when it was ticked) and "apply to all" stays
    /// unticked. A form is shown by the metadata form renderer (MetadataForm in its MetadataFormWindow) with the
    /// data and UI metadata it is given, or those of its data name, and ends with the button pressed and its data.
    /// </summary>
    public class PopupUIService : IPopupUIService
    {
        private readonly Lazy<IShowMessage> showMessage;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;

        public PopupUIService(Lazy<IShowMessage> showMessage, IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository)
        {
            this.showMessage = showMessage;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
        }

        public PopupServiceResult Show(PopupServiceArgs args, PopupServicePresentationArgs presentationArgs)
        {
            return ShowForm(new MetadataForm(args, presentationArgs?.Title), presentationArgs);
        }

        public PopupServiceResult Show(PopupServicePresentationArgs presentationArgs, ExecuteOperationArgs operationArgs)
        {
            return Show(operationArgs.DataXPath.GetFirstElement(), PossibleResults.OKCancel, presentationArgs, operationArgs.Data.GetXDocument()?.ToString());
        }

        public PopupServiceResult Show(string dataName, PossibleResults possibleButtons, PopupServicePresentationArgs presentationArgs, string initialData = null, IDataOperationsService dataOperationsService = null)
        {
            return Show(new PopupServiceArgs
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml(dataName),
                UiMetadata = uIMetadataRepository.GetUIMetadata(dataName),
                InitialData = initialData ?? "<" + dataName + " />",
                PossibleButtons = possibleButtons,
                DataOperationsService = dataOperationsService
            }, presentationArgs ?? new PopupServicePresentationArgs { Title = dataName });
        }

        /// <summary>Shows the form in its window until it ends.</summary>
        protected virtual PopupServiceResult ShowForm(MetadataForm form, PopupServicePresentationArgs presentationArgs)
        {
            return new MetadataFormWindow(form, presentationArgs).ShowForm();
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
    }
}
