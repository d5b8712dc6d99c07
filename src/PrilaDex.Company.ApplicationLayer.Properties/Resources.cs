/*
 * Fixed Polish texts for the company module's pages and messages. Each property returns the same
 * literal on every call and reads no localised resource.
 */
namespace PrilaDex.Company.ApplicationLayer.Properties
{
    /// <summary>Texts of the company module's pages and messages (company data, bank accounts, cloud settings).</summary>
    public static class Resources
    {
        public static string AddRangeErrorMessage => "Nie można dodać zakresu danych firmy.";

        /// <summary>
        /// Shown after the company key check succeeds.
        /// </summary>
        public static string ArchCompanyIdValidationSuccessfulMessage => "Klucz firmy został zweryfikowany.";

        public static string BankAccountWindowHeader => "Rachunek bankowy";

        public static string CanNotModifyCompanyDataWhenDemoLicence => "Danych firmy nie można zmieniać na licencji demonstracyjnej.";

        public static string CompanyBankInfoWindowHeader => "Wybierz rachunek bankowy firmy";

        public static string DataCorrectnessValidationLabel => "Poprawność danych";

        public static string ErrorLabel => "Błąd";

        /// <summary>
        /// A general prompt to correct the form; it names no field.
        /// </summary>
        public static string FillFormErrorMssg => "Uzupełnij poprawnie formularz.";

        public static string InformationLabel => "Informacja";

        public static string InvalidCompanyErrorMessage => "Dane firmy są niepoprawne.";

        /// <summary>{0}: the home currency's code.</summary>
        public static string InvalidCurrencyRelativeVatAccountFormatErrorMessage => "Rachunek VAT może być prowadzony tylko w walucie {0}.";

        public static string InvalidNipMessage => "Nieprawidłowy NIP.";

        /// <summary>
        /// Worded as a yes/no question that asks whether to save the bank account despite possibly
        /// wrong data.
        /// </summary>
        public static string TheBankAccountDetailsMayBeIncorrectQuestion => "Dane rachunku bankowego mogą być niepoprawne. Czy zapisać mimo to?";
    }
}
