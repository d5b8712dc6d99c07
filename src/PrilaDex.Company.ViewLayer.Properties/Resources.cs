/*
 * Gives the dialog titles as fixed Polish strings from get-only properties, with no resource
 * lookup.
 */
namespace PrilaDex.Company.ViewLayer.Properties
{
    /// <summary>Titles of the company module's dialogs.</summary>
    public static class Resources
    {
        public static string AddRangeDialogHeader => "Nowy zakres danych firmy";

        public static string BankAccountSelectionViewTitle => "Rachunki bankowe firmy";

        public static string CurrenciesDialogHeader => "Waluty";

        public static string DataValidationLabel => "Sprawdzenie danych";
    }
}
