/*
 * Shows a confirmation message built from title, warning, statement and checkbox texts and returns
 * the user's answer.
 */
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.App.Interfaces.Enums
{
    public interface IShowMessageToConfirm
    {
        MessageResult ShowMessage(string titleText, string warningText, string statementText, string chboxText);
    }
}
