/*
 * Holds Polish messages for trade documents: settlement status, currency, a payment update notice,
 * and a missing buyer or seller and their tax numbers. Methods insert a document number, user,
 * operation name or currency into texts about editing locks, permissions, changes to related
 * documents, currency mismatch, and documents exported or sent for KSeF. Each call builds its
 * string anew, and nothing here is stored or changed.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    public static class TradeBaseDocumentMessages
    {
        public const string DocumentIsSettledRefreshToUpdateStatus = "Dokument rozliczony magazynowo. Odśwież dokument, aby zobaczyć aktualny status.";
        public const string NoDocumentCurrency = "Błędnie określona lub nieokreślona waluta dokumentu.";
        public const string NoAutoPaymentsUpdate = "Podczas edycji wystawionego dokumentu program nie uaktualnia automatycznie płatności.\nProszę sprawdzić czy stan rozrachunków dokumentu jest prawidłowy.";
        public const string ForeignOrderHasNoDefinitionOfReleaseDocument= "Nie można utworzyć dokumentu magazynowego.\nWskaż dokument wydania w definicji typu zamówienia obcego.";
        public const string NoBuyerContractor = "Brak nabywcy dokumentu.";
        public const string NoSellerContractor = "Brak sprzedawcy dokumentu.";
        /// <summary>
        /// The two NIP texts mark the tax number as a recommended field rather than a missing one,
        /// unlike the two contractor messages above them.
        /// </summary>
        public const string NoBuyerContractorNIP = "NIP nabywcy: Pole jest zalecane";
        public const string NoSellerContractorNIP = "NIP sprzedawcy: Pole jest zalecane";
        /// <summary>
        /// The \n is surrounded by spaces, so the second sentence starts on a new line with a
        /// leading space.
        /// </summary>
        public static string InvoiceIsEditedByAnotherUser(string documentNumber)
        {
            return $"Nie można wykorzystać dokumentu Faktura: {documentNumber}. \n Dokument edytowany jest przez innego użytkownika.";
        }
        public static string NoPermissionForEditingIssuedDocument(string user)
        {
            return $"Użytkownik '{user}' nie ma prawa do edycji wystawionego dokumentu handlowego.";
        }

        public static string NoPermissionForCorrectingDocument(string user)
        {
            return $"Użytkownik '{user}' nie ma prawa do korygowania dokumentu.";
        }

        /// <summary>
        /// personType is inserted exactly as given, so the caller supplies the word in the form the
        /// sentence needs.
        /// </summary>
        public static string ChangeReceiverOrSupplierInRelatedDocumentsQuestion(string personType)
        {
            return $"Zmiana {personType} dokumentu spowoduje również jego zmianę w dokumentach magazynowych i zamówieniach powiązanych bezpośrednio lub pośrednio z bieżącym dokumentem handlowym. Kontynuować?";
        }

        public static string MismatchedCurrencyWarning(string documentCurrency, string registerCurrency)
        {
            return $"Waluta określona na dokumencie ({documentCurrency}) jest niezgodna z walutą wymaganą dla rejestru pieniężnego ({registerCurrency}).";
        }

        /// <summary>
        /// operationName follows "Nie można" directly, so the caller passes a verb such as
        /// "edytować"; the document name and number share one pair of quotes.
        /// </summary>
        public static string DocExportedToKsef(string operationName, string documentName, string documentNumber)
        {
            return $"Nie można {operationName} dokumentu '{documentName} {documentNumber}'. Dokument ten został wyeksportowany do pliku KSeF.";
        }

        /// <summary>
        /// The Question variants drop the operation name and end with a prompt to continue instead
        /// of a refusal.
        /// </summary>
        public static string DocExportedToKsefQuestion(string documentName, string documentNumber)
        {
            return $"Dokument '{documentName} {documentNumber}' został wyeksportowany do pliku KSeF. Kontynuować?";
        }

        /// <summary>
        /// This has the same shape as DocExportedToKsef but covers a document sent to a module
        /// instead of one exported to a file.
        /// </summary>
        public static string DocSendToKsef(string operationName, string documentName, string documentNumber)
        {
            return $"Nie można {operationName} dokumentu '{documentName} {documentNumber}'. Dokument ten został wysłany do modułu Lorvomex KSeF.";
        }

        public static string DocSendToKsefQuestion(string documentName, string documentNumber)
        {
            return $"Dokument '{documentName} {documentNumber}' został wysłany do modułu Lorvomex KSeF. Kontynuować?";
        }

        /// <summary>
        /// Takes no arguments and returns the same text on each call.
        /// </summary>
        public static string DocExportedToExternalPlatform()
        {
            return "Nie można edytować dokumentu. Dokument pochodzi z systemu zewnętrznego.";
        }

        public static string DocExportedToExternalPlatformQuestion()
        {
            return "Dokument pochodzi z systemu zewnętrznego. Czy na pewno chcesz go edytować?";
        }

        public static string NoTaxCategoryInPosition(string ordinalNumber)
        {
            return $"Niewypełniona kategoria podatkowa w pozycji nr {ordinalNumber}.";
        }

        /// <summary>
        /// The getter returns a fixed literal on each read.
        /// </summary>
        public static string ValueMustBeGreaterThanZero
        {
            get { return "Wartość całkowita dokumentu musi być większa od zera."; }
        }
    }
}
