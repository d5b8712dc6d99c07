/*
 * Builds Polish user messages for inventory documents, either as constants or as methods and
 * getter properties that insert a position number, document number, login, quantity or cost into a
 * template. The private CannotSplitDelivery prefix is shared by four split-delivery texts, so they
 * all open with the same sentence. Each call returns a freshly built string, and no member keeps
 * state.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    public static class InventoryDocumentMessages
    {
        public const string CannotPerformOperationWarehouseIsNotDefined = "Nie można wykonać operacji dla dokumentu magazynowego. Magazyn jest nieokreślony.";
        public const string CannotRemoveCorrectedPosition = "Nie można usunąć skorygowanej pozycji.";
        public const string DeliveredQuantityCannotBeLowerThanReleased = "Ilość przyjmowana nie może być mniejsza od ilości wydanej.";
        /// <summary>
        /// This is private, so only this class can use it as a prefix;
        /// SplitDeliveryDeliveriesWithNumbersInGivenRangeAlreadyExist does not use it and opens
        /// with its own sentence.
        /// </summary>
        private const string CannotSplitDelivery = "Nie można podzielić dostawy.";

        /// <summary>
        /// lp is inserted verbatim, so a null lp leaves the position number empty in the text
        /// rather than throwing.
        /// </summary>
        public static string GetMarginServiceMessage(string lp)
        {
            return $"Na dokumencie magazynowym nie mogą występować jednocześnie pozycje z towarami uwzględnianymi i nieuwzględnianymi w obrocie magazynowym (usługi marża). Pozycja nr {lp} zawiera towar z inną wartością tego parametru niż wcześniejsze pozycje.";
        }

        public static string DenyUnlistedPos(string lp)
        {
            return $@"Brak kodu towaru w  pozycji nr {lp}.";
        }

        public static string GetProductIsServiceMessage(string productShortcut)
        {
            return $"Element o kodzie '{productShortcut}' jest usługą.";
        }

        public static string ProductIsNotArticleOnPosition(string lp)
        {
            return $"Towar z pozycji {lp} nie jest artykułem.";
        }

        /// <summary>
        /// name is placed inside quotes before the position number; a null name leaves an empty
        /// pair of quotes.
        /// </summary>
        public static string ProductFromPositionNotInInventory(string name, string lp)
        {
            return $"W magazynie brak towaru '{name }' w ilości z pozycji nr {lp}.";
        }

        public static string SaveIssuedDocumentError()
        {
            return "Operacja 'Zapisz' została przerwana.";
        }

        /// <summary>
        /// cost is formatted with two decimals in the current culture, so 12.5 becomes 12.50, or
        /// 12,50 where the comma is the decimal separator.
        /// </summary>
        public static string PositionValueGreaterThanCost(string lp, decimal cost)
        {
            return
                $"Wartość w pozycji nr {lp} nie może przekroczyć {cost:0.00} zł. Suma wartości pozycji dokumentów magazynowych nie może być większa od kosztu zakupu skojarzonej pozycji handlowej.";
        }

        /// <summary>
        /// The two sentences are joined with Environment.NewLine, which is \r\n on Windows and \n
        /// elsewhere.
        /// </summary>
        public static string IssueInternalInvoiceLockError(string documentNumber)
        {
            return "Nie można wystawić dokumentu 'faktura wewnętrzna'." +
                   System.Environment.NewLine +
                   $"Powiązany z nim dokument {documentNumber} jest edytowany przez innego użytkownika.";
        }

        public static string ShouldEditHasCorrection(string documentNumber)
        {
            return $"Do dokumentu '{documentNumber}' została wystawiona korekta. Edycja pozycji jest ograniczona. Czy kontynuować?";
        }

        public static string CannotEditDocumentWithInternalInvoices(string documentNumber)
        {
            return $"Nie można edytować dokumentu '{documentNumber}'. Istnieje faktura wewnętrzna utworzona na jego podstawie.";
        }


        public static string CannotEditDocumentWithEditedReservation(string documentNumber)
        {
            return $"Nie można edytować dokumentu '{documentNumber}'. Powiązana z nim rezerwacja jest edytowana przez innego użytkownika.";
        }

        public static string PermissionToIssueNotGrantedMessage(string login)
        {
            return $"Użytkownik '{login}' nie ma prawa do wystawiania dokumentów magazynowych.";
        }

        /// <summary>
        /// The text is rebuilt from CannotSplitDelivery by interpolation each time the property is
        /// read.
        /// </summary>
        public static string SplitDeliveryQuantityShouldBeGreaterThanZero
        {
            get { return $"{CannotSplitDelivery} Ilość w dostawie powinna być większa od zera."; }
        }

        public static string SplitDeliveryIsUniqueNumeration
        {
            get { return $"{CannotSplitDelivery} Numer dostawy podlega kontroli unikalności."; }
        }

        public static string SplitDeliveryProductReleased
        {
            get { return $"{CannotSplitDelivery} Można podzielić tylko nową dostawę."; }
        }

        /// <summary>
        /// For arguments 5, 9 and 10, the message reports the range 5 to 9 and proposes 10; the
        /// sentences are split by a literal \n, not by Environment.NewLine.
        /// </summary>
        public static string SplitDeliveryDeliveriesWithNumbersInGivenRangeAlreadyExist(int firstNumberForDelivery, int lastNumberForDelivery, int suggestedFirstNumberForDelivery)
        {
            return $"Nie można utworzyć dostaw o numerach od {firstNumberForDelivery} do {lastNumberForDelivery}.\nProponowany numer pierwszej dostawy {suggestedFirstNumberForDelivery}.";
        }

        /// <summary>
        /// The quantity uses default decimal formatting, so it keeps its stored scale; for example,
        /// 0.500m prints as 0.500.
        /// </summary>
        public static string SplitDeliveryNewQuantityIsTooSmall(decimal minimalValidQuantity)
        {
            return $"{CannotSplitDelivery} Ilość na nowych dostawach byłaby mniejsza niż {minimalValidQuantity}.";
        }

        /// <summary>
        /// The #,##0.###### format groups thousands and drops trailing zeros up to six decimals, so
        /// 1234.5m prints as 1,234.5 in an English culture; the unit follows after a space.
        /// </summary>
        public static string CannotChangePositionRelease(decimal maxAllowedQuantity, string unitOfMeasurement)
        {
            return $"Ilość w bieżącej pozycji przekracza aktualny stan towaru w magazynie.{System.Environment.NewLine}Towar ten można wydać maksymalnie w ilości {maxAllowedQuantity:#,##0.######} {unitOfMeasurement}.";
        }

        public static string IncorrectDeliveryDateMessage(string lp)
        {
            return $"Data dostawy, którą uzupełnia pozycja nr {lp} jest późniejsza od daty dokumentu.";
        }

        public static string CannotAddRelatedTradePositions
        {
            get { return "Nie można utworzyć nowej pozycji. Wszystkie pozycje z dokumentu handlowego związanego z bieżącym dokumentem zostały już rozliczone."; }
        }

        /// <summary>
        /// tradeQuantity uses default decimal formatting; the text states the valid range as
        /// greater than 0 and no more than this quantity.
        /// </summary>
        public static string IncorrectPositionRemainingQuantity(decimal tradeQuantity)
        {
            return $"Ilość musi być większa od 0 i nie większa od dostępnej ilości handlowej {tradeQuantity}";
        }

        public static string IncorrectPositionsRemainingCount
        {
            get { return "Należy zaznaczyć co najmniej jedną pozycję z powiązanego dokumentu handlowego."; }
        }

        public static string NoCancelInventoryDocumentPermission(string userLogin)
        {
            return $"Użytkownik '{userLogin}' nie ma prawa do anulowania dokumentów magazynowych.";
        }
        
        public static string CannotCancelDocumentWithInternalInvoice(string documentName, string documentNumber)
        {
            return $"Nie można anulować dokumentu '{documentName} {documentNumber}'. Istnieje faktura wewnętrzna utworzona na jego podstawie.";
        }

        public static string NoPermissionForEditingIssuedInventoryDocument(string user)
        {
            return $"Użytkownik '{user}' nie ma prawa do edycji wystawionego dokumentu magazynowego.";
        }
    }
}
