/*
 * Declares the catalogue of views the app moves between, each exposed as a navigation template. It
 * adds plain data templates for the two on-screen keyboards and a lookup by string key. Almost
 * every entry is read-only; only the two user-operations layouts, cards and grid, can be replaced
 * by callers.
 */
using System.Windows;
using Symfonia.MF.Reports.Common.Navigation;

namespace PrilaDex.Reports.Services.Interfaces.Navigation
{
    public interface IViews
    {
        /// <summary>
        /// Finds a template by string key, as an alternative to the named properties below.
        /// </summary>
        NavigationDataTemplate GetByKey(string key);

        NavigationDataTemplate StartedOperation { get; }

        /// <summary>
        /// A plain DataTemplate, not a navigation template, as is KeyBoard below.
        /// </summary>
        DataTemplate NumericKeyBoard { get; }

        DataTemplate KeyBoard { get; }

        NavigationDataTemplate Login { get; }

        NavigationDataTemplate Main { get; }

        NavigationDataTemplate GetOrder { get; }

        NavigationDataTemplate WorkCard { get; }

        /// <summary>
        /// Określa sposób wyświetlania kart operacji.
        /// </summary>
        NavigationDataTemplate CardsUserOperations { get; set; }

        /// <summary>
        /// Określa sposób wyświetlania kart operacji.
        /// </summary>
        NavigationDataTemplate GridUserOperations { get; set; }

        NavigationDataTemplate Summary { get; }

        /// <summary>
        /// The inventory issue, income and income-correction screens each have their own template.
        /// </summary>
        NavigationDataTemplate InventoryIssue { get; }
        NavigationDataTemplate InventoryIncome { get; }
        NavigationDataTemplate InventoryIncomeCorrection { get; }
        NavigationDataTemplate GetOrderBom { get; }

        /// <summary>
        /// Widok dokumentacji.
        /// </summary>
        NavigationDataTemplate Documentation { get; }
        NavigationDataTemplate GetOrderDocumentation { get; }
        NavigationDataTemplate OperationHistory { get; }
        NavigationDataTemplate AddProduct { get; }
        NavigationDataTemplate BomTable { get; }
        NavigationDataTemplate WorkCardSelection { get; }
        /// <summary>
        /// These two are selection views for picking income documents, one to correct and one to
        /// print.
        /// </summary>
        NavigationDataTemplate IncomeDocumentToCorrectSelection { get; }
        NavigationDataTemplate IncomeDocumentToPrintSelection { get; }
        NavigationDataTemplate IssueCorrection { get; }

        //Domyślny widok używany w metodach ShowSelectionView(...)
        NavigationDataTemplate SelectionView { get; }
        /// <summary>
        /// Read-only like the other screens.
        /// </summary>
        NavigationDataTemplate InventoryTrash { get; }
    }
}
