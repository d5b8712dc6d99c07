/*
 * Describes a pluggable product view: its header text, the WPF control to display and the partial
 * view model behind it.
 */
using System.Windows.Controls;
using PrilaDex.Handel.Core.Interfaces.ViewModels.Products;

namespace PrilaDex.Handel.Core.Interfaces.Plugins.Products
{
    public interface IProductViewPlugin
    {
        string Header { get; }
        Control View { get; }
        IProductPartialViewModel ViewModel { get; }
    }
}
