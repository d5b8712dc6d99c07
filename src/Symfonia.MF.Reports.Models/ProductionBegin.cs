/*
 * Gives each panel setting name as a constant whose text is exactly its own identifier, through
 * nameof, so code can refer to rows of the settings table without writing the names as literals.
 */
namespace Symfonia.MF.Reports.Models
{
    /// <summary>
    /// Names of the terminal's panel settings (rows of MF.ProductionPanelSettings) that decide how work
    /// is started and reported.
    /// </summary>
    public static class ProductionBegin
    {
        /// <summary>
        /// Renaming any constant here also renames the key it stands for, so rows already stored
        /// under the old name would no longer be found through it; the identifiers have to stay as
        /// they are.
        /// </summary>
        public const string AskForProductLabelPrint = nameof(AskForProductLabelPrint);
        public const string CanSelectUnassignedMachines = nameof(CanSelectUnassignedMachines);
        public const string CanStartNewOperationWhenPrecedesorIsNotFinished = nameof(CanStartNewOperationWhenPrecedesorIsNotFinished);
        public const string PrinterSelectionEnabled = nameof(PrinterSelectionEnabled);
        public const string ShowTaskBar = nameof(ShowTaskBar);
        public const string ShowWorkerCodeOnDocuments = nameof(ShowWorkerCodeOnDocuments);
        public const string UseOleAutomationIntegration = nameof(UseOleAutomationIntegration);
        public const string WorkWithExternalKeyboard = nameof(WorkWithExternalKeyboard);
        public const string WorkWithMouse = nameof(WorkWithMouse);
        public const string AllowMultiSession = nameof(AllowMultiSession);
        public const string RequireGoodOrBadQuantity = nameof(RequireGoodOrBadQuantity);
        public const string HideGoodAndBadQuantityFields = nameof(HideGoodAndBadQuantityFields);
        public const string AutomaticLogoutAfterOperationStart = nameof(AutomaticLogoutAfterOperationStart);
        public const string RequireNotes = nameof(RequireNotes);
        public const string MultipleOperationsInParallel = nameof(MultipleOperationsInParallel);
    }
}
