/*
 * Exposes one routed command for the online help dialog, created once and shared through its
 * getter.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands
{
    public static class ChatUICommands
    {
        private static RoutedUICommand showOnlineHelpDialog = new RoutedUICommand("Pomoc online", "ShowOnlineHelpDialog", typeof(ChatUICommands));
        public static RoutedUICommand ShowOnlineHelpDialog => showOnlineHelpDialog;
    }
}
