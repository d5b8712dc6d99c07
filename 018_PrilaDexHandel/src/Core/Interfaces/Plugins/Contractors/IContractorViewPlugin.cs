/*
 * Describes a pluggable contractor view: its header text, the WPF control to display and the
 * partial view model behind it.
 */
using PrilaDex.Handel.Core.Interfaces.ViewModels.Contractors;
using System.Windows.Controls;

namespace PrilaDex.Handel.Core.Interfaces.Plugins.Contractors
{
    public interface IContractorViewPlugin
    {
        string Header { get; }
        Control View { get; }
        IContractorPartialViewModel ViewModel { get; }
    }
}
