/*
 * Keeps the Polish user messages for card-index actions: fixed texts as constants and
 * parameterised ones as static methods that splice in a type word, a count or a document code. The
 * class is excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.Interfaces.Consts
{
    [ExcludeFromCodeCoverage]
    public static class CardIndexMessages
    {
        // actions
        public const string NoItemSelectedMessage = "Nie wybrano żadnego elementu.";
        public const string SendingProductsSuccesMessage =
            "Pomyślnie wysłano towary. Po przetworzeniu rozpocznie się import towarów w Lorvomex eDokumenty.";

        public static string SendingErrorMessage(string type) => "Nie udało się wysłać " + type + ".";

        /// <summary>
        /// For count 3 the result starts "Pomyślnie wysłano 3 faktur."; the count is inserted as a
        /// plain number.
        /// </summary>
        public static string SendingInvoicesSuccesMessage(int count) =>
            string.Format("Pomyślnie wysłano {0} faktur. Po przetworzeniu rozpocznie się import faktur w Lorvomex eDokumenty.", count);


        /// <summary>
        /// The code is concatenated without quotes; a null code becomes empty text, leaving two
        /// spaces after "Dokument".
        /// </summary>
        public static string DocumentIsInBuffer(string documentCode) => "Dokument " + documentCode + " jest w buforze.";
        public static string DocumentIsCancelled(string documentCode) => "Dokument " + documentCode + " jest anulowany.";
        public static string DocumentIsIncorrectType(string documentCode) => "Dokument " + documentCode + " jest typu, który nie podlega wysyłce do Lorvomex eDokumenty.";
    }
}
