/*
 * Shows modal message boxes, publishes information messages and opens a validation-results dialog,
 * all behind IShowMessage. The short overloads only pick a resource title and a button set, then
 * funnel into the full ShowMessage. That method returns None in sessions without a GUI, moves onto
 * the UI dispatcher when called from another thread, finds an owner window, and brackets the
 * dialog with WaitCursorCore calls. Information goes out as a ShowInformationEvent through the
 * Prism event aggregator. The validation dialog is built from a view and view model resolved from
 * the Unity container and shown by the shell navigator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Prism.Events;
using PrilaDex.App.Interfaces.Navigation;
using PrilaDex.Common.ApplicationLayer.ViewModels;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Controls.Properties;
using PrilaDex.Common.Controls.Views;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Validation;
using ValidationResult = PrilaDex.Common.Interfaces.Validation.ValidationResult;
using PrilaDex.Common.Tools;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.ShowInformation;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;
using Unity;

namespace PrilaDex.Common.Controls
{
    public class MessageService : IShowMessage
    {
        private readonly IEventAggregator eventAggregator;
        private readonly ISessionWithGUI sessionWithGui;
        private readonly IShellNavigator shellNavigator;
        private readonly IUnityContainer container;
        private readonly IMainWindowHandleProvider mainWindowHandleProvider;

        /// <summary>
        /// All dependencies are kept for the lifetime of the service; the container is called on
        /// each validation dialog to resolve its view and view model.
        /// </summary>
        public MessageService(IEventAggregator eventAggregator,
            ISessionWithGUI sessionWithGUI,
            IShellNavigator shellNavigator,
            IUnityContainer container, 
            IMainWindowHandleProvider mainWindowHandleProvider)
        {
            this.eventAggregator = eventAggregator;
            this.sessionWithGui = sessionWithGUI;
            this.shellNavigator = shellNavigator;
            this.container = container;
            this.mainWindowHandleProvider = mainWindowHandleProvider;
        }

        public MessageResult ShowMessage(string message, object owner = null)
        {
            return ShowMessage(message, Properties.Resources.Message, owner);
        }

        public MessageResult ShowError(string message, object owner = null)
        {
            return ShowError(message, Properties.Resources.Error, owner);
        }

        public MessageResult ShowWarning(string message, object owner = null)
        {
            return ShowWarning(message, Properties.Resources.Warning, owner);
        }

        public MessageResult ShowQuestion(string message, object owner = null)
        {
            return ShowQuestion(message, Properties.Resources.Question, owner);
        }

        public MessageResult ShowMessage(string message, string title, object owner = null )
        {
            return ShowMessage(message, title, PossibleResults.OK, MessageType.Information, MessageResult.OK, owner);
        }

        public MessageResult ShowError(string message, string title, object owner = null)
        {
            return ShowMessage(message, title, PossibleResults.OK, MessageType.Error, MessageResult.OK, owner);
        }

        public MessageResult ShowWarning(string message, string title, object owner = null)
        {
            return ShowMessage(message, title, PossibleResults.OK, MessageType.Warning, MessageResult.OK, owner);
        }

        /// <summary>
        /// Only the question variants offer Yes and No; the others show a single OK button.
        /// </summary>
        public MessageResult ShowQuestion(string message, string title, object owner = null)
        {
            return ShowMessage(message, title, PossibleResults.YesNo, MessageType.Question, MessageResult.OK, owner);
        }

        public MessageResult ShowMessage(string message, string title,
            PossibleResults possibleResults = PossibleResults.OK,
            MessageType messageType = MessageType.Information,
            MessageResult defaultResult = MessageResult.OK, 
            object owner = null)
        {
            // Headless sessions never show a dialog and get None as the answer.
            if (!sessionWithGui.WithGUI)
            {
                return MessageResult.None;
            }

            // BeginInvoke followed by Wait blocks the calling thread until the UI thread has run
            // the recursive call, which now passes CheckAccess, and hands back its result.
            // Background priority lets pending input and rendering run first.
            if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                var dispatcherOperation = System.Windows.Application.Current.Dispatcher.BeginInvoke((Func<MessageResult>)(() =>
                {
                    return ShowMessage(message, title, possibleResults, messageType, defaultResult, owner);
                }), System.Windows.Threading.DispatcherPriority.Background);
                dispatcherOperation.Wait();
                return (MessageResult)dispatcherOperation.Result;
            }

            try
            {
                // Paired with AfterShowDialog in the finally block, so the cursor state is
                // restored even when showing the dialog throws.
                WaitCursorCore.BeforeShowDialog();

                Dialog.DialogBox dialogBox;
                // The owner is the given Window, or else the nearest Window above a given element.
                // Failing both, it is the main window from mainWindowHandleProvider, which also
                // covers a null owner or any other object.
                if (owner is Window window)
                {
                    dialogBox = new Dialog.DialogBox(window);
                }
                else
                {
                    if (owner is FrameworkElement fElement)
                    {
                        var windowOwner = VisualTreeHelpers.FindAncestor<Window>(fElement);
                        if (windowOwner != null)
                        {
                            dialogBox = new Dialog.DialogBox(windowOwner);
                        }
                        else
                        {
                            dialogBox = new Dialog.DialogBox(this.mainWindowHandleProvider);
                        }
                    }
                    else
                    {                     
                        dialogBox = new Dialog.DialogBox(this.mainWindowHandleProvider);                      
                    }
                }

                return dialogBox.Show(message, title, possibleResults, messageType, defaultResult);
            }
            finally
            {
                WaitCursorCore.AfterShowDialog();
            }
        }
        
        public void AddMessage(string message, MessageType messageType)
        {
            if (!sessionWithGui.WithGUI)
            {
                return;
            }

            // Only the text goes into the published payload.
            ShowInformation showInformation = new ShowInformation() {Information = message};
            this.eventAggregator.GetEvent<ShowInformationEvent>().Publish(showInformation);
        }

        public void ClearMessage()
        {
            if (!sessionWithGui.WithGUI)
            {
                return;
            }
            // Clearing is done by publishing an empty text.
            AddMessage("", MessageType.None);
        }

        public MessageResult ShowValidationResultInfo(string generalMessage, ValidationResult validationResult,
            string title = null, string actionOK = "", string actionCancel = "",
            MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.OK)
        {
            ValidationResultsBoxViewModel vm =
                container.Resolve<ValidationResultsBoxViewModel>();
            // Maps the message type to the dialog's severity: Error and None become Error, Warning
            // stays Warning, and Information and Question become Information.
            switch (messageType)
            {
                case MessageType.Error:
                case MessageType.None:
                    vm.GeneralSeverity = ErrorSeverity.Error;
                    break;
                case MessageType.Warning:
                    vm.GeneralSeverity = ErrorSeverity.Warning;
                    break;
                case MessageType.Information:
                case MessageType.Question:
                    vm.GeneralSeverity = ErrorSeverity.Information;
                    break;
            }
            vm.GeneralValidationMessage = generalMessage;
            vm.ErrorsToDisplay = validationResult;
            vm.ActionOK = actionOK;
            vm.ActionCancel = actionCancel;
            // The view is resolved separately and given the configured view model as DataContext
            // before it is shown.
            var view = container.Resolve<ValidationResultsBoxView>();
            view.DataContext = vm;
            
            // A blank or whitespace title falls back to a fixed default caption.
            bool? dialogResult = this.shellNavigator.ShowDialog(view, string.IsNullOrWhiteSpace(title) ? "Informacje" : title, WindowLayoutType.Customer);
            // True from the dialog maps to OK, and false maps to Cancel.
            return dialogResult.Value ? MessageResult.OK : MessageResult.Cancel;
        }
    }
}
