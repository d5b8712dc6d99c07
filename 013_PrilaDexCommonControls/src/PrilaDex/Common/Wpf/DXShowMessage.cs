namespace PrilaDex.Common.Wpf
{
    using DevExpress.Xpf.Core;
    using Prism.Events;
    using PrilaDex.App.Interfaces;
    using PrilaDex.App.Interfaces.Enums;
    using PrilaDex.App.Interfaces.Events;
    using PrilaDex.Common.ApplicationLayer.ViewModels;
    using PrilaDex.Common.Controls.Views;
    using PrilaDex.Common.Interfaces;
    using PrilaDex.Common.Interfaces.Validation;
    using ValidationResult = PrilaDex.Common.Interfaces.Validation.ValidationResult;
    using PrilaDex.Common.Tools;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Unity;

    /// <summary>
    /// Provides a method to show a WPF message box.
    /// </summary>
    public class DXShowMessage : IShowMessage
    {
        private IEventAggregator eventAggregator;
        private ISessionWithGUI sessionWithGUI;
        private readonly IShellNavigator shellNavigator;
        private readonly IUnityContainer container;

        /// <summary>
        /// All four dependencies are kept for the instance's lifetime; sessionWithGUI decides
        /// whether anything is shown at all.
        /// </summary>
        public DXShowMessage(IEventAggregator eventAggregator, ISessionWithGUI sessionWithGUI,
            IShellNavigator shellNavigator, IUnityContainer container)
        {
            this.eventAggregator = eventAggregator;
            this.sessionWithGUI = sessionWithGUI;
            this.shellNavigator = shellNavigator;
            this.container = container;
        }

        /// <summary>
        /// Shows information.
        /// </summary>
        /// <param name="message">Message to show.</param>
        /// <param name="owner">Owner of the message box.</param>
        /// <returns>Result of the message.</returns>
        public MessageResult ShowMessage(string message, object owner = null)
        {
            return ShowMessage(message, PrilaDex.Common.Controls.Properties.Resources.Message, owner);
        }

        /// <summary>
        /// Shows error message.
        /// </summary>
        /// <param name="message">Message to show.</param>
        /// <param name="owner">Owner of the message box.</param>
        /// <returns>Result of the message.</returns>
        public MessageResult ShowError(string message, object owner = null)
        {
            return ShowError(message, PrilaDex.Common.Controls.Properties.Resources.Error, owner);
        }

        /// <summary>
        /// Shows warning message.
        /// </summary>
        /// <param name="message">Message to show.</param>
        /// <param name="owner">Owner of the message box.</param>
        /// <returns>Result of the message.</returns>
        public MessageResult ShowWarning(string message, object owner = null)
        {
            return ShowWarning(message, PrilaDex.Common.Controls.Properties.Resources.Warning, owner);
        }

        /// <summary>
        /// Shows question.
        /// </summary>
        /// <param name="message">Message to show.</param>
        /// <param name="owner">Owner of the message box.</param>
        /// <returns>Result of the message.</returns>
        public MessageResult ShowQuestion(string message, object owner = null)
        {
            return ShowQuestion(message, PrilaDex.Common.Controls.Properties.Resources.Question, owner);
        }

        /// <summary>
        /// Shows information.
        /// </summary>
        /// <param name="message">Message to show.</param>
        /// <param name="title">Title of the message box.</param>
        /// <param name="owner">Owner of the message box.</param>
        /// <returns>Result of the message.</returns>
        public MessageResult ShowMessage(string message, string title, object owner = null)
        {
            return ShowMessage(message, title, PossibleResults.OK, MessageType.Information, MessageResult.OK, owner);
        }

        /// <summary>
        /// Shows error message.
        /// </summary>
        /// <param name="message">Message to show.</param>
        /// <param name="title">Title of the message box.</param>
        /// <param name="owner">Owner of the message box.</param>
        /// <returns>Result of the message.</returns>
        public MessageResult ShowError(string message, string title, object owner = null)
        {
            return ShowMessage(message, title, PossibleResults.OK, MessageType.Error, MessageResult.OK, owner);
        }

        /// <summary>
        /// Shows warning message.
        /// </summary>
        /// <param name="message">Message to show.</param>
        /// <param name="title">Title of the message box.</param>
        /// <param name="owner">Owner of the message box.</param>
        /// <returns>Result of the message.</returns>
        public MessageResult ShowWarning(string message, string title, object owner = null)
        {
            return ShowMessage(message, title, PossibleResults.OK, MessageType.Warning, MessageResult.OK, owner);
        }

        /// <summary>
        /// Shows question.
        /// </summary>
        /// <param name="message">Message to show.</param>
        /// <param name="title">Title of the message box.</param>
        /// <param name="owner">Owner of the message box.</param>
        /// <returns>Result of the message.</returns>
        public MessageResult ShowQuestion(string message, string title, object owner = null)
        {
            // Questions offer Yes/No but the default result stays OK, which is not one of the
            // offered buttons.
            return ShowMessage(message, title, PossibleResults.YesNo, MessageType.Question, MessageResult.OK, owner);
        }

        /// <summary>
        /// Shows message.
        /// </summary>
        /// <param name="message">Message to show.</param>
        /// <param name="title">Title of the message box.</param>
        /// <param name="possibleResults">Possible results.</param>
        /// <param name="messageType">Message box type.</param>
        /// <param name="defaultResult">Default result.</param>
        /// <param name="owner">Owner of the message box.</param>
        /// <returns>Result of the message.</returns>
        public MessageResult ShowMessage(string message, string title = null, PossibleResults possibleResults = PossibleResults.OK,
            MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.OK, object owner = null)
        {
            // Without a GUI session or a running WPF application there is nothing to show, so None
            // is returned and no dialog opens.
            if (!sessionWithGUI.WithGUI || Application.Current == null)
            {
                return MessageResult.None;
            }

            // DXMessageBox must be shown on the UI thread, so a call from another thread is queued
            // to the dispatcher and this method runs again there.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                var tmp = Application.Current.Dispatcher.BeginInvoke(
                    new Func<MessageResult>(
                        () => ShowMessage(message, title, possibleResults, messageType, defaultResult, owner)),
                    System.Windows.Threading.DispatcherPriority.Background, null);
                // Wait blocks the calling thread until the dialog closes, so the caller still
                // receives the user's answer synchronously.
                tmp.Wait();

                // Result is object-typed on DispatcherOperation and holds the MessageResult
                // returned by the re-entrant call.
                return (MessageResult)tmp.Result;
            }

            try
            {
                // BeforeShowDialog and AfterShowDialog are paired in try/finally so the wait
                // cursor state is restored even if the dialog throws.
                WaitCursorCore.BeforeShowDialog();

                // An owner is used only when it is a FrameworkElement; any other owner value is
                // ignored and the box shows unowned.
                return owner is FrameworkElement ?
                    DXMessageBox.Show(owner as FrameworkElement, message, title, possibleResults.ToMessageBoxButton(), messageType.ToMessageBoxImage(), defaultResult.ToMessageBoxResult()).ToMessageResult() :
                    DXMessageBox.Show(message, title, possibleResults.ToMessageBoxButton(), messageType.ToMessageBoxImage(), defaultResult.ToMessageBoxResult()).ToMessageResult();
            }
            finally
            {
                WaitCursorCore.AfterShowDialog();
            }
        }

        /// <summary>
        /// Publishes the text on ShowInformationEvent for whoever displays status messages;
        /// messageType is not passed on.
        /// </summary>
        public void AddMessage(string message, MessageType messageType)
        {
            if (!sessionWithGUI.WithGUI)
            {
                return;
            }

            var infos = new PrilaDex.App.Interfaces.ShowInformation.ShowInformation { Information = message };
            eventAggregator.GetEvent<ShowInformationEvent>().Publish(infos);
        }

        public void ClearMessage()
        {
            if (!sessionWithGUI.WithGUI)
            {
                return;
            }

            // Clearing is done by publishing an empty message through the same event.
            AddMessage("", MessageType.None);
        }

        /// <summary>
        /// Shows error message in an independent window instead of a modal dialog window. Returns true in case of success.
        /// </summary>
        /// <param name="generalMessage">Message to show.</param>
        /// <param name="validationResult">Ready binding validation result to show.</param>
        /// <param name="title">Title of the message box.</param>
        /// <param name="actionOK">Text for the OK button.</param>
        /// <param name="actionCancel">Text for the Cancel button.</param>
        /// <param name="messageType">The message type determining the color behind the OK/Cancel buttons.</param>
        /// <param name="defaultResult">Default result.</param>
        public MessageResult ShowValidationResultInfo(string generalMessage, ValidationResult validationResult, 
            string title = null, string actionOK = "", string actionCancel = "", 
            MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.OK)
        {
            // The view model and view are resolved from the container, so each call gets whatever
            // lifetime their registrations give them.
            ValidationResultsBoxViewModel vm = container.Resolve<ValidationResultsBoxViewModel>();

            // None is treated as an error and Question as information; values outside these cases
            // leave GeneralSeverity at the view model's default.
            switch (messageType)
            {
                case MessageType.None:
                case MessageType.Error: { vm.GeneralSeverity = Common.Wpf.Validation.ErrorInformation.ErrorSeverity.Error; break; }
                case MessageType.Warning: { vm.GeneralSeverity = Common.Wpf.Validation.ErrorInformation.ErrorSeverity.Warning; break; }
                case MessageType.Question:
                case MessageType.Information: { vm.GeneralSeverity = Common.Wpf.Validation.ErrorInformation.ErrorSeverity.Information; break; }
            }

            vm.GeneralValidationMessage = generalMessage;
            vm.ErrorsToDisplay = validationResult;
            vm.ActionOK = actionOK;
            vm.ActionCancel = actionCancel;

            ValidationResultsBoxView view = container.Resolve<ValidationResultsBoxView>();
            view.DataContext = vm;

            // A blank or whitespace title falls back to "Informacje". Only a true dialog result
            // maps to OK; false or null both give Cancel.
            if (shellNavigator.ShowDialog(view, String.IsNullOrWhiteSpace(title)? "Informacje" : title, 
                WindowLayoutType.PopupDialogWindowAllScreen) == true)
            {
                return MessageResult.OK;
            }

            return MessageResult.Cancel;
        }
    }
}
