/*
 * Collects a dialog description into a single view model and passes it to the provider when
 * CreateDialog is called. Main buttons go into ActionsPanel, while additional text, extra buttons
 * and progress bars share DynamicActionsPanel in the order the methods are called, and summary
 * rows go into SummaryPanel. Title and message are single values that later calls overwrite. The
 * builder keeps one view model for its whole life, so every CreateDialog call passes that same
 * instance, including anything added after an earlier call.
 */
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Buttons;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Messages;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Progress;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Summary;
using PrilaDex.Common.Controls.DynamicDialogs.ViewModels;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;
using System;
using System.Collections.ObjectModel;

namespace PrilaDex.Common.Controls.DynamicDialogs.Common
{
    internal class DynamicDialogBuilder : IDynamicDialogBuilder
    {
        private readonly DialogDefinitionViewModel<IDialogButton> viewModel;
        private readonly IDynamicDialogProvider provider;

        public DynamicDialogBuilder(IDynamicDialogProvider provider)
        {
            this.provider = provider;

            // The three collections exist from the start so every Add method can append directly;
            // Title and MessagePanel stay unset until their setters run.
            viewModel = new DialogDefinitionViewModel<IDialogButton>
            {
                DynamicActionsPanel = new ObservableCollection<IActionElementDefinition>(),
                ActionsPanel = new ObservableCollection<IActionElementDefinition>(),
                SummaryPanel = new ObservableCollection<IDialogElementDefinition>()
            };
        }

        public IDynamicDialogBuilder SetTitle(string title)
        {
            viewModel.Title = title;
            return this;
        }

        public IDynamicDialogBuilder SetMessage(MessageType type, string message)
        {
            // Replaces any earlier message, whichever overload set it.
            viewModel.MessagePanel = new MessageDefinition(type, message);
            return this;
        }

        public IDynamicDialogBuilder SetMessage(MessageType type, MessageWithHyperLink message)
        {
            viewModel.MessagePanel = new MessageWithHyperLinkDefinition(type, message);
            return this;
        }

        public IDynamicDialogBuilder AddButtons(params DialogButton[] buttons)
        {
            foreach (var button in buttons)
            {
                // Each DialogButton is converted in argument order; an empty argument list adds
                // nothing.
                viewModel.ActionsPanel.Add(button.GenerateButtonDefinition());
            }

            return this;
        }

        public IDynamicDialogBuilder AddAdditionalInfo(string additionalInfo)
        {
            // The text is used as a composite format pattern with no arguments, so braces must be
            // doubled: a text such as "{0}" fails the format check and throws FormatException.
            viewModel.DynamicActionsPanel.Add(new AdditionalMessageDefinition(additionalInfo));

            return this;
        }

        public IDynamicDialogBuilder AddAdditionalButtons(params DialogButton[] buttons)
        {
            foreach (var button in buttons)
            {
                viewModel.DynamicActionsPanel.Add(button.GenerateButtonDefinition());
            }

            return this;
        }

        public IDynamicDialogBuilder AddProgressBar(IProgressChangeRequested progressChangeRequested)
        {
            // A null callback keeps the defaults: the dialog closes when progress finishes, with a
            // zero minimum open time.
            return AddProgressBar(progressChangeRequested, null);
        }

        public IDynamicDialogBuilder AddProgressBar(IProgressChangeRequested progressChangeRequested, Action<IProgressBarConfiguration> configuration)
        {
            var progressBarConfiguration = new ProgressBarConfiguration();
            // The callback edits a configuration that already holds defaults, so it only needs to
            // change what differs.
            configuration?.Invoke(progressBarConfiguration);

            viewModel.DynamicActionsPanel.Add(new ProgressBarDefinition(progressChangeRequested).Configure(progressBarConfiguration));
            
            return this;
        }

        public IDynamicDialogBuilder AddSummaryInformation(MessageType type, string message)
        {
            return AddSummaryInformations(new SummaryInformation(type, message));
        }

        public IDynamicDialogBuilder AddSummaryInformations(params SummaryInformation[] summaryInformations)
        {
            foreach (var summaryInformation in summaryInformations)
            {
                viewModel.SummaryPanel.Add(new SummaryInformationDefinition(summaryInformation));
            }

            return this;
        }

        public IDynamicDialog<IDialogButton> CreateDialog()
        {
            return provider.CreateDialog(viewModel);
        }       
    }
}
