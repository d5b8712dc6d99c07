/*
 * Defines a shared routed command that opens the message store view, with handlers for binding it.
 * Executing resolves the view through the global service locator and asks the injected shell
 * navigator to show it as a document tab, using the view's own header info.
 */
using System.Windows;
using System.Windows.Input;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Controls.Views;
using Symfonia.Common.Defs;
using Unity;

namespace PrilaDex.Common.Controls.Commands
{
    public class TextInfoBottomPanelCommands
    {

        public static RoutedCommand ShowMessageStoreView = new RoutedCommand();
        private IShellNavigator shellNavigator;

        public TextInfoBottomPanelCommands(IShellNavigator shellNavigator)
        {
            this.shellNavigator = shellNavigator;
        }

        public void ShowMessageStoreViewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var view = (MessageStoreView)FServiceLocator.Current.Resolve(typeof(MessageStoreView));
            this.shellNavigator.ShowWindow(view, view.GetHeaderInfo(), WindowLayoutType.DocumentTab, true);
        }

        public void CanExecuteShowMessageStoreView(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled; no state is checked.
            e.CanExecute = true;
        }
    }
}
