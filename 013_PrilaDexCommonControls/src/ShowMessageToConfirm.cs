/*
 * Builds an AdditionalConfirmDialog with the given texts, passes it with the title to the injected
 * shell navigator, and returns the dialog's Result once that call returns, which is No unless the
 * dialog's Yes handler ran.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;


namespace PrilaDex.Common.Controls
{
    public class ShowMessageToConfirm : IShowMessageToConfirm
    {
        private readonly IShellNavigator shellNavigator;

        public ShowMessageToConfirm(IShellNavigator shellNavigator)
        {
            this.shellNavigator = shellNavigator;
        }

        public MessageResult ShowMessage(string titleText, string warningText, string statementText, string chboxText)
        {
            var confirm = new AdditionalConfirmDialog() 
            {
                WarningText = warningText,
                StatementText = statementText,
                CheckBoxText = chboxText
            };
            this.shellNavigator.ShowDialog(confirm, titleText);

            return confirm.Result;
        }
    }
}
