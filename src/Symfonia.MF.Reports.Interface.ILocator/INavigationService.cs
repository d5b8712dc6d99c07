using System.Threading.Tasks;
using System.Windows.Input;
using Symfonia.MF.Reports.Common.Navigation;
using Symfonia.MF.Reports.Models.DialogBox;
using Symfonia.MF.Reports.Models.Utils;

namespace Symfonia.MF.Reports.Interface.ILocator
{
    /// <summary>Sets the screen the terminal shows and goes back from it.</summary>
    public interface INavigationService
    {
        NavigationDataTemplate SelectedView { get; set; }

        ICommand SetViewCommand { get; set; }

        ICommand HomeCommand { get; set; }

        ICommand ReturnCommand { get; set; }

        /// <summary>
        /// Shows the selection screen, optionally with a message over it, and gives the chosen item
        /// (null when the worker goes back without a choice).
        /// </summary>
        Task<T> ShowSelectionView<T>(SelectionParam selectionParam, bool waitForResult = true, bool calculateColumnsRowsFromResolution = true, DialogParams onLoadMessage = null) where T : class;
    }
}
