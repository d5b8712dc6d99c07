/*
 * Declares navigation state and actions: the current view and title, and awaitable commands for
 * home, return, setting a view and opening documentation. It also offers a generic selection view
 * that yields the chosen item as a task.
 */
using System.Threading.Tasks;
using PrilaDex.Reports.Common.AsyncCommand;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Common.Navigation;

namespace PrilaDex.Reports.Services.Interfaces.Navigation
{
    public interface INavigationService
    {
        AwaitableCommand GoToDocumentationCommand { get; set; }
        AwaitableCommand ReturnCommand { get; set; }

        NavigationDataTemplate SelectedView { get; set; }

        AwaitableCommand HomeCommand { get; set; }
        AwaitableCommand SetViewCommand { get; set; }
        string Title { get; set; }

        bool FromWorkCard { get; set; }

        /// <summary>
        /// Takes the same flag that the FromWorkCard property holds.
        /// </summary>
        void GoToDocumentation(GetDocumentationFor getDocumentationFor, bool fromWorkCard);
        /// <summary>
        /// Generic over a reference-type result, and both flags default to true when omitted.
        /// </summary>
        Task<T> ShowSelectionView<T>(SelectionParam selectionParam, bool waitForResult = true, bool calculateColumnsRowsFromResolution = true) where T : class;
    }
}
