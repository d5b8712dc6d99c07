/*
 * Builds a summary dialog with an information message, an OK button that closes it, a Skopiuj do
 * schowka button that leaves it open, and a list of typed summary lines. Lines can be passed to
 * the constructor or added later with the fluent AddSummaryInformation methods. Each call appends
 * a SummaryInformationDefinition to SummaryPanel and returns the same view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PrilaDex.Common.Controls.DynamicDialogs.Common;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Buttons;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Messages;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Summary;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;

namespace PrilaDex.Common.Controls.DynamicDialogs.ViewModels
{
    public class SummaryDialogViewModel : DialogDefinitionViewModel
    {
        public SummaryDialogViewModel(string title, string message)
            : this(title, message, null)
        {
        }

        public SummaryDialogViewModel(string title, string message, System.Collections.Generic.IEnumerable<SummaryInformation> summaryPanelElements)
        {
            Title = title;

            MessagePanel = new MessageDefinition(MessageType.Information, message);
            ActionsPanel = new ObservableCollection<IActionElementDefinition>
            {
                new ButtonDefinition("OK")
                    .SetDefault(true)
                    .CloseAfterClick(true)
                    .SetStyle(DialogButtonStyle.Primary),
                new ButtonDefinition("Skopiuj do schowka")
                    .CloseAfterClick(false)
            };

            // The panel must exist before AddSummaryInformations runs, because every add writes
            // into it.
            SummaryPanel = new ObservableCollection<IDialogElementDefinition>();
            AddSummaryInformations(summaryPanelElements);
        }

        public SummaryDialogViewModel AddSummaryInformation(MessageType type, string information)
        {
            SummaryPanel.Add(new SummaryInformationDefinition(type, information));

            return this;
        }

        public SummaryDialogViewModel AddSummaryInformation(SummaryInformation summaryInformation)
        {
            // A null item throws ArgumentNullException. Inside AddSummaryInformations this stops
            // the loop partway, and earlier items stay in the panel.
            if (summaryInformation == null) throw new ArgumentNullException("summaryInformation");

            return AddSummaryInformation(summaryInformation.Type, summaryInformation.Information);
        }

        public SummaryDialogViewModel AddSummaryInformations(IEnumerable<SummaryInformation> summaryInformations)
        {
            // A null sequence, as passed by the two-argument constructor, adds nothing.
            if (summaryInformations == null)
            {
                return this;
            }

            foreach (var summaryInformation in summaryInformations)
            {
                AddSummaryInformation(summaryInformation);
            }

            return this;
        }
    }
}
