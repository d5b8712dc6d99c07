/*
 * Holds one shared routed command used to request closing a tab page.
 */
using System.Windows.Input;

namespace PrilaDex.Common.Controls.Commands
{
    public class TabControlCommands
    {
        public static RoutedCommand CloseTabpage = new RoutedCommand();
    }
}
