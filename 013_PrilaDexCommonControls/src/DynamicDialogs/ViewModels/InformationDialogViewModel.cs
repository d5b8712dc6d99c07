/*
 * Builds the view model for a plain information dialog: a title, an information message and a
 * single OK button that is the default, uses the primary style and closes the dialog.
 */
using System.Collections.ObjectModel;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Buttons;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Messages;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;

namespace PrilaDex.Common.Controls.DynamicDialogs.ViewModels
{
    public class InformationDialogViewModel : DialogDefinitionViewModel
    {
        public InformationDialogViewModel(string title, string message, string additionalInfo = null, bool showAdditionalInfoExpander = false)
        {
            Title = title;

            MessagePanel = new MessageDefinition(MessageType.Information, message);
            ActionsPanel = new ObservableCollection<IActionElementDefinition>
            {
                new ButtonDefinition("OK")
                    .SetDefault(true)
                    .CloseAfterClick(true)
                    .SetStyle(DialogButtonStyle.Primary)
            };

            // The additional-info panel is created only for non-null text. The expander visibility
            // is set separately, whether or not that panel exists.
            if (additionalInfo != null)
            {
                DynamicActionsPanel = new ObservableCollection<IActionElementDefinition>
                {
                    new AdditionalMessageDefinition(additionalInfo)
                };
            }

            IsExpanderVisible = showAdditionalInfoExpander;
        }
    }
}
