using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// The bar above a module's view: it shows its content (the command buttons and the view's own
    /// switches) and holds the view's commands.
    /// </summary>
    public class ModuleQuickAccessBar : ContentControl
    {
        public static readonly DependencyProperty CommandsProperty =
            DependencyProperty.Register(nameof(Commands), typeof(IEnumerable), typeof(ModuleQuickAccessBar));

        public IEnumerable Commands
        {
            get { return (IEnumerable)GetValue(CommandsProperty); }
            set { SetValue(CommandsProperty, value); }
        }
    }
}
