/*
 * Supplies Polish messages for managing the "other parties" of a KSeF document. It covers a limit
 * message with remaining slots, confirmation prompts for adding an inactive contractor or contact
 * person, and fixed texts for deletion, branches and a disabled setting. Multi-line texts use \r\n
 * as the line break.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    public static class KsefRelatedPartiesMessages
    {
        /// <summary>
        /// MaxOtherParties(10, 3) gives two lines: one with the maximum of 10 and one saying that 3
        /// more parties can be added.
        /// </summary>
        public static string MaxOtherParties(int maxCount, int remainingSlots)
        {
            return $"Maksymalna liczba podmiotów innych: {maxCount}.\r\nLiczba możliwych podmiotów do dodania: {remainingSlots}.";
        }
        
        public static string ContractorIsInactive(string contractorName, string contractorShortcut)
        {
            // The name and shortcut are trimmed and compared without regard to case. When they
            // match, only the name is shown so that it is not repeated. "ABC" and "abc " give
            // "\"ABC\"", while "ABC Sp." and "ABC" give "\"ABC Sp.\" (ABC)". Two nulls also count
            // as equal.
            var contractorIdentifier = string.Equals(contractorName?.Trim(), contractorShortcut?.Trim(), System.StringComparison.OrdinalIgnoreCase)
                ? $"\"{contractorName}\""
                : $"\"{contractorName}\" ({contractorShortcut})";
            return $"Kontrahent {contractorIdentifier} jest nieaktywny.\r\nCzy na pewno chcesz go dodać?";
        }

        public static string ContactPersonIsInactive(string personName)
        {
            return $"Kontakt do osoby \"{personName}\" jest nieaktywny.\r\nCzy na pewno chcesz go dodać?";
        }

        public static string NoItemsSelectedForDeletion = "Nie zaznaczono podmiotów do usunięcia";
        public static string ConfirmDeleteSelectedItems = "Czy na pewno chcesz usunąć zaznaczone podmioty inne z dokumentu?";
        /// <summary>
        /// This text states that only a receiver from the contractor register has KSeF branches.
        /// </summary>
        public static string IntidentialReceiverCanontHaveBranches = "Tylko odbiorca kartotekowy posiada oddziały KSeF";
        public static string SettingAdditionalInformationIsNotSetToOpenWindow = "Możliwość wprowadzania informacji dodatkowych KSeF jest wyłączona w ustawieniach programu.";
    }
}
