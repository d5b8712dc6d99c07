using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    /// <summary>
    /// Texts for purchase documents: foreign numbers and dates, bank account checks, JPK_V7
    /// attributes and position values.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class PurchaseDocumentMessages
    {
        #region Const

        /// <summary>
        /// Nieokreślona data dokumentu obcego.
        /// </summary>
        public const string MissingForeignDocumentDate = "Nieokreślona data dokumentu obcego.";

        /// <summary>
        /// Brak numeru obcego dokumentu.
        /// </summary>
        public const string MissingForeignDocumentNumber = "Brak numeru obcego dokumentu.";

        /// <summary>
        /// Duplikat obcego numeru.
        /// </summary>
        public const string ThisContractorJustHaveDocumentWithTheSameForeignNumber = "Dla kontrahenta dokumentu istnieje już dokument zakupu o takim samym numerze obcym.";

        /// <summary>
        /// Data wpływu jest późniejsza niż data wprowadzenia.
        /// </summary>
        public const string ReceivedDateIsLaterThanIssueDate = "Data wpływu dokumentu jest późniejsza od daty wprowadzenia dokumentu.";

        /// <summary>
        /// Data wpływu jest wcześniejszy niż data obcego dok.
        /// </summary>
        public const string ReceivedDateIsEarlierThanForeignDocumentDate = "Data wpływu dokumentu jest wcześniejsza od daty dokumentu obcego.";

        /// <summary>
        /// Nieokreślona data wpływu.
        /// </summary>
        public const string MisisngReceivedDate = "Nieokreślona data wpływu.";

        /// <summary>
        /// Data zakupu jest późniejsza niż data obcego dokumentu.
        /// </summary>
        public const string PurchaseDateIsLaterThanForeignDocumentDate = "Data zakupu jest późniejsza od daty dokumentu obcego.";

        /// <summary>
        /// Data wprowadzenia jest wcześniejsza od daty obcego numeru.
        /// </summary>
        public const string IssueDateIsEarlierThanForeignDocumentDate = "Data wprowadzenia dokumentu jest wcześniejsza od daty dokumentu obcego.";

        /// <summary>
        /// Rachunek bankowy nie jest wypełniony.
        /// </summary>
        public const string ContractorBankAccountIsEmpty = "Rachunek bankowy kontrahenta nie jest wypełniony.";

        /// <summary>
        /// Niepomyślna weryfikacja wskazanego rachunku bankowego.
        /// </summary>
        public const string BankAccountNotVerified = "Wskazany rachunek bankowy kontrahenta został niepomyślnie zweryfikowany w rejestrze podatników VAT.";

        /// <summary>
        /// Znacznik metody kasowej nie jest zaznaczony.
        /// </summary>
        public const string JpkV7MkAttrNotChecked = "Atrybut JPK_V7: 'MK – metoda kasowa' nie został oznaczony.";

        /// <summary>
        /// Znacznik VAT_RR nie jest zaznaczony.
        /// </summary>
        public const string JpkV7VatRRAttrNotChecked = "Atrybut JPK_V7: 'VAT_RR - Faktura RR' nie został oznaczony.";

        /// <summary>
        /// Nie wybrano rachunku bnakowego
        /// </summary>
        public const string NoBankAccountChosen = "Nie wybrano rachunku bankowego na dokumencie.";

        /// <summary>
        /// 'Sprawdzanie rachunku nie powiodło się
        /// </summary>
        public const string BankAccountCheckFailure = "Sprawdzanie rachunku nie powiodło się.";

        /// <summary>
        /// 'Rachunek poprawnie zweryfikowany
        /// </summary>
        public const string BankAccountVerified = "Rachunek poprawnie zweryfikowany z rejestrem podatników.";

        /// <summary>
        /// Nieokreślona data płatności.
        /// </summary>
        public const string UndefinedPaymentDeadline = "Nieokreślona data płatności.";

        /// <summary>
        /// Kraj kontrahenta nie może być pusty.
        /// </summary>
        public const string ContractorCountryCanNotBeEmpty = "Kraj kontrahenta nie może być pusty.";

        /// <summary>
        /// Dok. fakturuje dostawy z różnych miesięcy.
        /// </summary>
        public const string RelatedDocumentsFromDifferentMonths = "Dokument fakturuje dostawy z różnych miesięcy.";
        #endregion

        #region Method

        /// <summary>
        /// 'Stawka podatku VAT w pozycji o kodzie '{0}' (nr {0}) jest różna od stawek VAT we wcześniejszych pozycjach
        /// </summary>
        public static string PositionHasDifferentVatRateThanOthers(string positionCode, string positionListPosition)
        {
            // The code and the ordinal come in as text; the ordinal is shown in brackets after
            // "nr".
            return
                "Stawka podatku VAT w pozycji o kodzie '" + positionCode + "' (nr " + positionListPosition +
                ") jest różna od stawek VAT we wcześniejszych pozycjach.";
        }

        /// <summary>
        /// Nieprawidłowa stawka podatku VAT w pozycji nr X dla dokumentu o charakterze Faktura.
        /// </summary>
        public static string PositionHasInvalidVatRate(string positionListPosition)
        {
            // Worded only for documents of the invoice kind.
            return
                "Nieprawidłowa stawka podatku VAT w pozycji nr " + positionListPosition + " dla dokumentu o charakterze Faktura.";
        }

        /// <summary>
        /// 'Wartość towaru w pozycji nr '' nie jest większa od zera.
        /// </summary>
        public static string ProductValueLessOrEqualZero(string lp)
        {
            return "Wartość towaru w pozycji nr " + lp + " nie jest większa od zera.";
        }

        /// <summary>
        /// 'Cena towaru w pozycji nr '' nie jest większa od zera.
        /// </summary>
        public static string ProductPriceLessOrEqualZero(string lp)
        {
            return "Cena towaru w pozycji nr " + lp + " nie jest większa od zera.";
        }

        /// <summary>
        /// Data wystawienia/wprowadzenia dok. jest różna od dzisiejszej.
        /// </summary>
        public static string DateDocumentIsDifferentFromTodayDate(bool isIssued = true)
        {
            // By default it speaks of the issue date; false switches it to the entry date.
            return "Data " + (isIssued ? "wystawienia" : "wprowadzenia") + " dokumentu jest różna od dzisiejszej.";
        }

        /// <summary>
        /// Data wystawienia/wprowadzenia jest późniejsza od terminu płatności.
        /// </summary>
        public static string IssueDateIsLaterThanPaymentDeadline(bool isIssued = false)
        {
            // Here the default is the entry date, the opposite of the method above.
            return $@"Data {(isIssued ? "wystawienia" : "wprowadzenia")} dokumentu jest późniejsza od terminu płatności.";
        }

        /// <summary>
        /// 'Niepoprawny format kodu pocztowego kontrahenta.
        /// </summary>
        public static string InvalidPostalCode(bool isSupplier)
        {
            // Only the noun changes: true names the supplier, false the contractor.
            return "Niepoprawny format kodu pocztowego " + (isSupplier ? "dostawcy" : "kontrahenta") + ".";
        }

        /// <summary>
        /// CostSmallerThanInvetoryValueSum
        /// </summary>
        public static string CostSmallerThanInvetoryValueSum(string lp, decimal cost,
            string productCode)
        {
            // Cost is always shown with two decimals, so 12.5 becomes "12.50" in current culture
            // format.
            return "Koszt zakupu towaru o kodzie '" + productCode + "' w pozycji nr " + lp + " nie może być mniejszy niż " +
                   cost.ToString("0.00") +
                   " PLN (suma wartości rozliczanych pozycji magazynowych).";
        }

        /// <summary>
        /// ValueIsDifferentThanInventoryPosValues
        /// </summary>
        public static string ValueIsDifferentThanInventoryPosValues(string lp)
        {
            return "Wartość towaru w pozycji nr " + lp + " jest różna od sumy wartości pozycji magazynowych rozliczających daną pozycję.";
        }

        /// <summary>
        /// CostMustBeGraterThanInventorySum
        /// </summary>
        public static string CostMustBeGraterThanInventorySum(string lp, decimal inventoryValueSum)
        {
            // The format "0.##" drops trailing zeros, so 12.50 shows as "12.5" and 12.00 as "12".
            return "Koszt zakupu w pozycji nr " + lp + " nie może być mniejszy niż " +
                   inventoryValueSum.ToString("0.##") +
                   " PLN, czyli sumy wartości pozycji magazynowych rozliczających daną pozycję handlową.";
        }

        /// <summary>
        /// CostMustBeGraterThanZero
        /// </summary>
        public static string CostMustBeGraterThanZero(string lp)
        {
            return "Koszt zakupu w pozycji nr " + lp + " nie może być mniejszy niż 0 PLN.";
        }

        /// <summary>
        /// PositionHasEmptyVatRegisterError
        /// </summary>
        public static string PositionHasEmptyVatRegisterError(string lp)
        {
            return "Niewypełniony rejestr VAT w pozycji nr " + lp + ".";
        }

        /// <summary>
        /// 'Nie można 'operacja' dokumentu'numer dokumentu'. Dokument posiada identyfikator KSeF
        /// </summary>
        public static string DocImportedFromKsef(string operationName, string documentNumber)
        {
            // Operation is placed after "Nie można", so it has to be a Polish infinitive verb.
            return "Nie można " + operationName + " dokumentu '" + documentNumber + "'. Dokument posiada identyfikator KSeF.";
        }

        /// <summary>
        /// 'Nie można 'operacja' dokumentu'numer dokumentu'. Dokument posiada identyfikator KSeF. Kontynuować?
        /// </summary>
        public static string DocImportedFromKsefQuestion(string operationName, string documentNumber)
        {
            // Same text as above with a question added, so the user can still choose to continue.
            return "Nie można " + operationName + " dokumentu '" + documentNumber + "'. Dokument posiada identyfikator KSeF. Kontynuować?";
        }
        #endregion
    }
}
