/*
 * Supplies a shared routed command for clearing the message store, plus execute and can-execute
 * handlers for a command binding; executing just empties the injected store.
 */
using System.Windows.Input;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Controls.Commands
{
    public class MessageStoreViewCommands
    {
        public static RoutedCommand ClearMessageStore = new RoutedCommand();

        private IMessageStore messageStore;

        public MessageStoreViewCommands(IMessageStore messageStore) 
        {
            this.messageStore = messageStore;
        }

        public void ClearMessageStoreExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.messageStore.ClearMessagesList();
        }

        public void CanExecuteClearMessageStore(object sender, CanExecuteRoutedEventArgs e)
        {
            // Clearing is always allowed, with no check of the store's state.
            e.CanExecute = true;
        }

    }
}
