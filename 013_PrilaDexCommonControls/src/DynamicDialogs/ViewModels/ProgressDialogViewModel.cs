/*
 * Builds a progress dialog view model around a ProgressBarDefinition. Callers push percentages
 * through IProgress<int>.Report and subscribe to ProgressChanged, and both are forwarded to the
 * definition. The optional configuration callback fills a ProgressBarConfiguration, which is
 * applied before the bar is placed in the dynamic panel. A single Przerwij button, marked default
 * and cancel, closes the dialog and reports the process as interrupted.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using PrilaDex.Common.Controls.DynamicDialogs.Common;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Buttons;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Messages;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Progress;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;
using ProgressChangedEventHandler = PrilaDex.Common.Interfaces.DynamicDialogs.ProgressChangedEventHandler;

namespace PrilaDex.Common.Controls.DynamicDialogs.ViewModels
{
    public class ProgressDialogViewModel : DialogDefinitionViewModel<bool?>, IProgress<int>, INotifyProgressChanged
    {
        private readonly ButtonDefinition breakButton;
        private readonly ProgressBarDefinition progressDefinition;

        public ProgressDialogViewModel(string title, string message, Action<IProgressBarConfiguration> configuration)
            : this(null, title, message, configuration)
        {
        }

        public ProgressDialogViewModel(IProgressChangeRequested progressChangeRequested, string title, string message, Action<IProgressBarConfiguration> configuration)
        {
            Title = title;

            MessagePanel = new MessageDefinition(MessageType.Information, message);
            // The click lambda runs only after construction, by which time progressDefinition is
            // assigned. The null-conditional call guards any earlier invocation.
            breakButton = new ButtonDefinition("Przerwij")
                .SetDefault(true)
                .CloseAfterClick(true)
                .SetCancel(true)
                .OnClick(x => progressDefinition?.RaiseProgressInterupted())
                .SetStyle(DialogButtonStyle.Primary);

            ActionsPanel = new ObservableCollection<IActionElementDefinition>
            {
                breakButton
            };

            // A null callback leaves the configuration's defaults in place.
            var configurationElement = new ProgressBarConfiguration();
            configuration?.Invoke(configurationElement);

            progressDefinition = new ProgressBarDefinition(progressChangeRequested)
                .Configure(configurationElement);

            DynamicActionsPanel = new ObservableCollection<IActionElementDefinition>
            {
                progressDefinition
            };
        }

        /// <summary>
        /// Handlers are attached directly to the definition's event, so they receive the definition
        /// as the sender.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged
        {
            add { progressDefinition.ProgressChanged += value; }
            remove { progressDefinition.ProgressChanged -= value; }
        }
        /// <summary>
        /// As in SetProgressValue, values are clamped to 0–100 and ignored once the process has
        /// ended.
        /// </summary>
        public void Report(int value)
        {
            progressDefinition.SetProgressValue(value);
        }
    }
}
