using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.FK.Api.CurrencyStorageModule
{
    /// <summary>The control that hosts a currency storage view; its VM is the view model of the hosted view.</summary>
    public class CurrencyStorageModulePlugin : ContentControl
    {
        public object VM => (Content as FrameworkElement)?.DataContext;
    }
}
