/*
 * Declares the templates of the terminal's fixed screens, one read-only property for each,
 * together with a lookup that finds a screen's template by its string key.
 */
using Symfonia.MF.Reports.Common.Navigation;

namespace Symfonia.MF.Reports.Interface.ILocator
{
    /// <summary>The templates of the terminal's screens.</summary>
    public interface IViewsLocator
    {
        /// <summary>The screen of the template key.</summary>
        NavigationDataTemplate GetByKey(string key);

        /// <summary>
        /// Each property gives the template of one named screen, so callers can navigate to it
        /// without knowing its key.
        /// </summary>
        NavigationDataTemplate Login { get; }

        NavigationDataTemplate Main { get; }

        NavigationDataTemplate WorkCard { get; }

        NavigationDataTemplate Summary { get; }

        NavigationDataTemplate GetOrderBom { get; }

        NavigationDataTemplate GetOrderDocumentation { get; }

        NavigationDataTemplate Documentation { get; }

        NavigationDataTemplate InventoryIncome { get; }

        NavigationDataTemplate SelectionView { get; }

        NavigationDataTemplate SelectionOperationDCOD { get; }

        NavigationDataTemplate IncomeDocumentToPrintSelection { get; }

        NavigationDataTemplate SerialNumberToPrintSelection { get; }
    }
}
