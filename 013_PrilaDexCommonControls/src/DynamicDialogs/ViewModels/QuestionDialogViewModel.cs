/*
 * Builds a question dialog that returns bool?: OK yields true and Anuluj yields false, and both
 * buttons close the dialog.
 */
using System.Collections.ObjectModel;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Buttons;
using PrilaDex.Common.Controls.DynamicDialogs.Definitions.Messages;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;

namespace PrilaDex.Common.Controls.DynamicDialogs.ViewModels
{
    public class QuestionDialogViewModel : DialogDefinitionViewModel<bool?>
    {
        public QuestionDialogViewModel(string title, string question, string additionalInfo = null)
        {
            Title = title;

            MessagePanel = new MessageDefinition(MessageType.Question, question);
            // Anuluj, not OK, is marked as the default button, while OK carries the primary style.
            ActionsPanel = new ObservableCollection<IActionElementDefinition>
            {
                new ButtonDefinition("OK")
                    .OnClick(x => true)
                    .CloseAfterClick(true)
                    .SetStyle(DialogButtonStyle.Primary),
                new ButtonDefinition("Anuluj")
                    .OnClick(x => false)
                    .SetDefault(true)
                    .CloseAfterClick(true)
            };

            // Extra text goes into the dynamic panel only when it is not null; otherwise that
            // panel is left unset.
            if (additionalInfo != null)
            {
                DynamicActionsPanel = new ObservableCollection<IActionElementDefinition>
                {
                    new AdditionalMessageDefinition(additionalInfo)
                };
            }
        }
    }
}
