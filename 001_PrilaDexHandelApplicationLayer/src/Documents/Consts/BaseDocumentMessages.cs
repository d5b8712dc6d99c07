using System;
using System.Diagnostics.CodeAnalysis;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    /// <summary>
    /// Holds the user-facing texts for sale and correction documents; fixed texts are constants,
    /// texts that need document, position or user details are built by the methods below.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class BaseDocumentMessages
    {
        #region Const

        /// <summary>
        /// Faktura
        /// </summary>
        private const string FV = "Faktura";

        /// <summary>
        /// Paragon
        /// </summary>
        private const string PAR = "Paragon";

        /// <summary>
        /// Data wystawienia dokumentu jest różna od dzisiejszej.
        /// </summary>
        public const string DateDocumentIsDifferentFromTodayDate = "Data wystawienia dokumentu jest różna od dzisiejszej.";

        /// <summary>
        /// Nieokreślony schemat księgowania dokumentu.
        /// </summary>
        public const string UnspecifiedDocumentAccountingPattern = "Nieokreślony schemat księgowania dokumentu.";

        /// <summary>
        /// Niepoprawny format kodu pocztowego kontrahenta.
        /// </summary>
        public const string IncorrectContractorPostalCodeFormat = "Niepoprawny format kodu pocztowego kontrahenta.";

        /// <summary>
        /// Niepoprawny format kodu pocztowego odbiorcy.
        /// </summary>
        public const string IncorrectReceiverPostalCodeFormat = "Niepoprawny format kodu pocztowego odbiorcy.";

        /// <summary>
        /// Brak kontrahenta dokumentu.
        /// </summary>
        public const string NoContractor = "Brak kontrahenta dokumentu.";

        /// <summary>
        /// Faktura z nipem do paragonu bez nip
        /// </summary>
        public const string InvoiceWithNipReceiptWithout = "Paragon wystawiono na kontrahenta bez NIP. Faktura do paragonu może zawierać tylko dane kontrahenta bez NIP.";

        /// <summary>
        /// Faktura z nipem do paragonu z nipem ale o innej wartości
        /// </summary>
        public const string InvoiceWithDifferentNipThanReceipt = "NIP na paragonie oraz na fakturze musi być zgodny.";

        /// <summary>
        /// Nie można skorygować żadnego z dokumentów magazynowych. Potencjalne przyczyny to brak praw do odpowiednich magazynów, pozostawanie dokumentów w buforze, lub brak korekty odpowiednich pozycji towarowych.
        /// </summary>
        public const string CannotPublishCorrectionDocument = "Nie można skorygować żadnego z dokumentów magazynowych. Potencjalne przyczyny to brak praw do odpowiednich magazynów, pozostawanie dokumentów w buforze, lub brak korekty odpowiednich pozycji towarowych.";

        /// <summary>
        /// Brak przyczyny korekty na dokumencie.
        /// </summary>
        public const string NoCorrectionCause = "Brak przyczyny korekty.";

        /// <summary>
        /// Brak skorygowane pozycje w dokumencie korekty
        /// </summary>
        public const string NoCorrectionPos = "Brak pozycji skorygowanych w dokumencie korekty.";

        /// <summary>
        /// Data sprzedazy dokumentu jest wcześniejsza niż dokumentu korygowanego.
        /// </summary>
        public const string CorrectionSaleDateTooEarly = "Data sprzedaży dokumentu jest wcześniejsza niż data operacji dokumentu korygowanego lub wystawionej wcześniej korekty.";

        /// <summary>
        /// Data wystawienia dokumentu jest wcześniejsza niż dokumentu korygowanego.
        /// </summary>
        public const string CorrectionIssueDateTooEarly = "Data wystawienia dokumentu jest wcześniejsza niż data wystawienia dokumentu korygowanego lub wystawionej wcześniej korekty.";

        /// <summary>
        /// Dokument korygowany ma parę w buforze.
        /// </summary>
        public const string HasRelatedPublishedDocsInBuffer = "Dokument korygowany lub jego korekta posiada skojarzony dokument magazynowy w buforze. Po wystawieniu bieżącego dokumentu wystawienie dokumentu magazynowego może okazać się niemożliwe.";

        /// <summary>
        /// Nie określono pola na dokumencie korygującym.
        /// </summary>
        public const string EmptyReceiptNumber = "Numer fiskalny korygowanego paragonu nie został określony.";

        /// <summary>
        /// Nie określono pola na dokumencie korygującym.
        /// </summary>
        public const string EmptyUniqueCashoxNumber = "Nie został podany unikatowy numer urządzenia fiskalnego.";

        /// <summary>
        /// W kartotece istnieją dokumenty z późniejszą datą wystawienia.
        /// </summary>
        public const string ThereAreDocumentsWithALaterIssueDate = "W kartotece istnieją dokumenty z późniejszą datą wystawienia.";

        /// <summary>
        /// W kartotece istnieją dokumenty z późniejszą datą wprowadzenia.
        /// </summary>
        public const string ThereAreDocumentsWithALaterEntryDate = "W kartotece istnieją dokumenty z późniejszą datą wprowadzenia.";

        /// <summary>
        /// Dokument rezerwuje towar w magazynach, do których użytkownik nie ma praw. Towar z tych rezerwacji zostanie wydany z bieżącego magazynu.
        /// </summary>
        public const string ThereAreReservationsInWarehousesToWhichTheUserHasNoRights = "Dokument rezerwuje towar w magazynach, do których użytkownik nie ma praw.\nTowar z tych rezerwacji zostanie wydany z bieżącego magazynu.";

        /// <summary>
        /// Brak uprawnień do rejestru płatności zdefiniowanego w warunkach sprzedaży wybranego kontrahenta lub rejestr jest nieaktywny
        /// </summary>
        public const string PaymentRegisterNoRightContractor = "Brak uprawnień do rejestru płatności zdefiniowanego w warunkach sprzedaży wybranego kontrahenta lub rejestr jest nieaktywny.";

        /// <summary>
        /// Brak uprawnień do rejestru płatności zdefiniowanego w typie dokumentu lub rejestr jest nieaktywny
        /// </summary>
        public const string PaymentRegisterNoRightDocumentKind = "Brak uprawnień do rejestru płatności zdefiniowanego w rodzaju dokumentów sprzedaży lub rejestr jest nieaktywny.";

        /// <summary>
        /// Brak uprawnień do rejestru płatności zdefiniowanego jako domyślny dla użytkownika lub rejestr jest nieaktywny
        /// </summary>
        public const string PaymentRegisterNoRightUser = "Brak uprawnień do rejestru płatności zdefiniowanego jako domyślny dla użytkownika lub rejestr jest nieaktywny.";

        /// <summary>
        /// Brak uprawnień do rejestru płatności zdefiniowanego jako domyślny dla działu handlowego lub rejestr jest nieaktywny
        /// </summary>
        public const string PaymentRegisterNoRightDepartment = "Brak uprawnień do rejestru płatności zdefiniowanego jako domyślny dla działu handlowego lub rejestr jest nieaktywny.";

        /// <summary>
        /// Brak uprawnień do rejestru płatności wybranego działu handlowego lub rejestr jest nieaktywny
        /// </summary>
        public const string PaymentRegisterNoRightSelectedDepartment = "Brak uprawnień do rejestru płatności wybranego działu handlowego lub rejestr jest nieaktywny.";

        /// <summary>
        /// Jeden z atrybutów JPK_V7: \'MR_T lub MR_UZ\' dla faktur marża powinien być zaznaczony
        /// </summary>
        public const string IncorrectJPK_V7AtributesForMarginInvoice = "Jeden z atrybutów JPK_V7: 'MR_T lub MR_UZ' dla faktur marża powinien być zaznaczony.";

        /// <summary>
        /// Kontrahent kartotekowy nie jest zarejestrowany w systemie VIES.
        /// </summary>
        public const string ContractorNotInVies = "Kontrahent kartotekowy nie jest zarejestrowany w systemie VIES.";

        /// <summary>
        /// W ustawieniach Firma nie jest zarejestrowana w systemie VIES.
        /// </summary>
        public const string CompanyNotInVies = "W ustawieniach Firma nie jest zarejestrowana w systemie VIES.";

        /// <summary>
        /// Komunikat z bledem,wyswietlany w momencie gdy zaznaczono element nie będący komplktem.
        /// </summary>
        public const string SelectedNotAnySet = "Nie zaznaczono żadnego kompletu, do którego można dodać pozycję.";

        /// <summary>
        /// Proba dodania pozycji kompletowej do pozycji nie będacej kompletem
        /// </summary>
        public const string PositionIsNotSet = "Nie można dodać pozycji kompletu do elementu, który nie jest kompletem.";

        /// <summary>
        /// Zaznaczono wiecj niz jeden komplet do którego dodawane są nowe pozycje
        /// </summary>
        public const string SelectedMoreThanOneSet = "Zaznaczono więcej niż jeden komplet.";

        /// <summary>
        /// Blokada wyświetlana przy próbie dodania elementu kompletu do dokumentu typu korekta.
        /// </summary>
        public const string CanNotAddSetToCorrect = "Do korekt nie można dodawać elementów kompletu.";

        /// <summary>
        /// Blokada wyświetlana przy próbie dodania kompletu niekartotekowego do dokumentu typu korekta.
        /// </summary>
        public const string CannotAddNonCatalogSetsToCorrections = "Do korekt nie można dodawać kompletów niekartotekowych";

        /// <summary>
        /// Infomacja wyświetlana przy próbie dodania elementu niekartotekowego do dokumentu typu korekta lub MM, LM, RW, PZ
        /// </summary>
        public const string NonCatalogInfo = "Elementy niekartotekowe zostaną pominięte dla tego typu dokumentu";

        /// <summary>
        /// Infomacja wyświetlana przy próbie dodania nagłówka kompletu niekartotekowego do dokumentu typu korekta lub zwykły nie MM, LM, RW, PZ
        /// </summary>
        public const string NonCatalogSetHeaderInfo = "Nagłówki kompletów niekartotekowych zostaną pominięte dla tego typu dokumentu";

        /// <summary>
        /// gdy nie można edytować wybranego kompletu
        /// </summary>
        public const string NoEditSetError = "Komplet nie podlega edycji";

        /// <summary>
        /// No contractor set wdt: "Kontrahent kartotekowy powinien mieć określoną nazwę, kraj oraz poprawny numer VAT-UE (w polu NIP)."
        /// </summary>
        public const string NoContractorSetWdt = "Kontrahent kartotekowy powinien mieć określoną nazwę, kraj oraz poprawny numer VAT-UE (w polu NIP).";

        /// <summary>
        /// Recalculate prices after exchange rate change:
        /// </summary>
        public const string RecalculatePricesAfterExchangeRateChange = "Zmiana kursu na korekcie spowoduje automatyczne skorygowanie wszystkich pozycji oraz przeprowadzenie na nich kalkulacji ceny złotówkowej po nowym kursie.\nCzy kontynuować?";

        /// <summary>
        /// Some positions are corrected error message
        /// </summary>
        public const string SomePositionsAreCorrected = "Nie można skorygować kursu na dokumencie: pozycje na dokumencie zostały już skorygowane.";

        /// <summary>
        /// New positions in correction document
        /// </summary>
        public const string NewPositionsInCorrectioDocument = "Nie można skorygować kursu na dokumencie: na dokumencie zostały dodane nowe pozycje.";

        /// <summary>
        /// Product not exists after copying position
        /// </summary>
        public const string ProductNotExists = "Towar ze skopiowanej pozycji nie istnieje lub został usunięty.";

        /// <summary>
        /// Blad komunikat gdy powinien byc znak MPP zaznaczony
        /// </summary>
        public const string ShouldBeSplitPayment = "Na dokumencie znajdują się towary oznaczone jako MPP oraz przekroczono limit gotówkowy.\nZnacznik dla dokumentu 'MPP' powinien być zaznaczony.";

        /// <summary>
        /// Blad komunikat gdy nie powinien byc znak MPP zaznaczony
        /// </summary>
        public const string ShouldNotBeSplitPayment = "Na dokumencie brak towarów oznaczonych jako MPP lub nie przekroczono limitu gotówkowego.\nZnacznik dla dokumentu 'MPP' powinien być odznaczony.";

        /// <summary>
        /// Komunikat o blednej pozycji, gdy data zmodyfikowania na wiekszej wersji niz obecnie otwartej
        /// </summary>
        public const string AdvanceInvoiceRelatedToForeignOrderVersion = "Zamówienie powiązane zostało zmienione. Edycja dokumentu nie jest możliwa.";

        /// <summary>
        /// Used docuemnt status
        /// </summary>
        public const string IsUsed = "Użyta";

        /// <summary>
        /// Unused document status
        /// </summary>
        public const string IsNotUsed = "Nieużyta";

        /// <summary>
        /// Asked before removing a position tied to an advanced foreign order, since the advances
        /// on it can no longer be settled once it is gone.
        /// </summary>
        public const string ConfirmRemovingRelatedToForeignOrderPosition = "Usuwasz pozycję powiązaną z zaliczkowanym Zamówieniem Obcym. Po jej usunięciu nie będzie już możliwe rozliczenie tych zaliczek. Aby to zrobić konieczne będzie wystawienie kolejnej faktury sprzedaży.\nCzy jesteś pewien, że chcesz usunąć tą pozycję?";

        /// <summary>
        /// Components of a product set can only be removed together with the whole set, never one
        /// at a time.
        /// </summary>
        public const string NotPossibleToDeleteElementOfSet = "Usuwanie pojedynczych składowych kompletu nie jest możliwe.";

        /// <summary>
        /// Refuses removal of a position that a sale invoice has already settled.
        /// </summary>
        public const string DenyRemovingDocumentPositionAdvanceInvoice = "Nie można usunąć pozycji rozliczonej fakturą sprzedaży";

        /// <summary>
        /// Question shown before cancelling an invoice that still has settlements of advances
        /// attached.
        /// </summary>
        public const string ConfirmCancellingSettledDocument = "Istnieją rozliczenia zaliczek do faktury, którą chcesz anulować.\nCzy na pewno?";

        /// <summary>
        /// The KSeF number and the KSeF date must be entered together; one without the other is
        /// rejected.
        /// </summary>
        public const string CheckSetNumberKSefAndDateIssueKSeF = "Należy wpisać zarówno numer KSeF jak i datę KSeF.";

        public const string InvalidProductId = "Błędny identyfikator towaru.";

        /// <summary>
        /// Positions used on an advance invoice stay until that advance invoice is corrected.
        /// </summary>
        public const string ForeignOrderPositionsHaveAdvanceInvoiceValue = "Nie można usuwać pozycji użytych na zaliczce. Proszę najpierw skorygować zaliczkę.";

        /// <summary>
        /// This and the next three texts apply to a set whose quantity is already fully settled,
        /// which blocks removal, additions, discount changes and pasted items.
        /// </summary>
        public const string CantRemoveStockElementOfSet = "Brak możliwości usuwania elementów kompletu całkowicie rozliczonego ilościowo.";

        public const string CantAddSetPositionToStockSet = "Brak możliwości dodawania elementów do kompletu całkowicie rozliczonego ilościowo.";

        public const string CantAddDiscountToStockSet = "Brak możliwości zmiany rabatu dla kompletu całkowicie rozliczonego ilościowo.";

        public const string CantAddItemsFromClipboard = "Brak możliwości zmiany ilości oraz dodania pozycji do kompletu całkowicie rozliczonego ilościowo.";

        /// <summary>
        /// Shown when an operation is tried on a document that has already been issued.
        /// </summary>
        public const string OperationNotAllowedForIssuedDocument = "Operacja jest niedostępna dla dokumentu wystawionego.";

        /// <summary>
        /// Shown when an operation is tried outside edit mode.
        /// </summary>
        public const string OperationRequiresEditMode = "Operacja dostępna jest tylko w trybie edycyjnym.";
        /// <summary>
        /// Creating a foreign order is offered only from an offer.
        /// </summary>
        public const string OperationCreateForeignOrderDocument = "Operacja dostępna jest tylko dla oferty.";

        /// <summary>
        /// Shown when no transformation is defined to turn an offer into a foreign order.
        /// </summary>
        public const string MissingTransformationForForeignOrderFromOffer = "Brak zdefiniowanej transformaty do utworzenia zamówienia obcego z oferty.";

        public const string MissingAssociatedDocumentType = "Brak skojarzonego typu dokumentu.";

        /// <summary>
        /// Reported when the edit lock could not be released from every related document, so some
        /// may stay locked.
        /// </summary>
        public const string CannotUnlockAllRelatedDocument = "Nie udało się zdjąć blokady edycji z wszystkich powiązanych dokumentów.";

        /// <summary>
        /// This and the next two are field labels for the contractor, buyer and seller tax number,
        /// used in place of the bare word.
        /// </summary>
        public const string ContractorNIP = "NIP kontrahenta";

        public const string BuyerNIP = "NIP odbiorcy";

        public const string SellerNIP = "NIP dostawcy";

        /// <summary>
        /// Shown when an operation needs a selected row and none is active.
        /// </summary>
        public const string NoActiveRow = "Brak aktywnego wiersza";

        #endregion

        #region Methods

        /// <summary>
        /// 'Data' nie jest zaimplementowana metoda 'Operacja'
        /// </summary>
        public static string OperationNotImplementedMessage(string operationName, string dataXPath)
        {
            // Both names are inserted as given, so a null operation or path leaves empty quotes in
            // the text.
            return $"Operacja '{operationName}' dla danych '{dataXPath}' nie jest zaimplementowana";
        }
        /// <summary>
        /// Nie można edytować dokumentu '{0}-{0}'. Dokument ten został anulowany.
        /// </summary>
        public static string CannotEditDocumentIsCanceled(string documentName, string documentNumber)
        {
            // Name and number are joined with a space inside one pair of quotes, so "FS" and
            // "12/2024" appear as 'FS 12/2024'; the editing texts below follow the same pattern.
            return "Nie można edytować dokumentu '" + documentName + " " + documentNumber + "'. Dokument ten został anulowany.";
        }

        /// <summary>
        /// Nie można edytować dokumentu '{0}-{0}'. Dokument ten został skorygowany.
        /// </summary>
        public static string CannotEditDocumentIsCorrected(string documentName, string documentNumber)
        {
            return "Nie można edytować dokumentu '" + documentName + " " + documentNumber + "'. Dokument ten został skorygowany.";
        }

        /// <summary>
        /// Nie można edytować dokumentu '{0}-{0}'. Dokument ten posiada korektę w buforze.
        /// </summary>
        public static string CannotEditDocumentHasCorrectionInBuffer(string documentName, string documentNumber)
        {
            return "Nie można edytować dokumentu '" + documentName + " " + documentNumber + "'. Dokument ten posiada korektę w buforze.";
        }

        /// <summary>
        /// Nie można edytować dokumentu '{0}-{0}'. Został zaimportowany z oddziału.
        /// </summary>
        public static string CannotEditDocumentImportedFromDepartment(string documentName, string documentNumber)
        {
            return "Nie można edytować dokumentu '" + documentName + " " + documentNumber + "'. Został zaimportowany z oddziału.";
        }

        /// <summary>
        /// Nie można utworzyć zamówienia z oferty '{0}-{0}'. Dokument ten jest pobrany do edycji.
        /// </summary>
        public static string CannotEditDocumentLocked(string documentName, string documentNumber)
        {
            // Although named for editing, this text speaks of creating an order from an offer that
            // another user has open for editing.
            return "Nie można utworzyć zamówienia z oferty '" + documentName + " " + documentNumber + "'. Dokument ten jest pobrany do edycji.";
        }

        /// <summary>
        /// Operacja '{0}' została przerwana.
        /// </summary>
        public static string OperationWasInterrupted(string operationName)
        {
            return "Operacja '" + operationName + "' została przerwana.";
        }

        /// <summary>
        /// Pozycja {0} - Zakres obowiązywania użytej stawki VAT '{0}' niezgodny z datą sprzedaży.
        /// </summary>
        public static string VatRateRangeNotConsistentWithDateOfSale(string ordinalNumber, string rateValue)
        {
            // Both values come in as text, so the caller decides how the ordinal and the rate are
            // formatted.
            return "Pozycja " + ordinalNumber + " - Zakres obowiązywania użytej stawki VAT '" + rateValue + "' niezgodny z datą sprzedaży.";
        }

        /// <summary>
        /// W pozycji nr {0} oznaczono znacznik odwrotnego obciążenia. Stawka VAT powinna być \"Nie podlega\".
        /// </summary>
        public static string WrongVatRateForOO(string ordinalNumber)
        {
            // A position marked as reverse charge must use the "Nie podlega" VAT rate.
            return "W pozycji nr " + ordinalNumber + " oznaczono znacznik odwrotnego obciążenia. Stawka VAT powinna być \"Nie podlega\".";
        }

        /// <summary>
        /// Towar o kodzie '{0}' jest zestawem lub kompletem nieposiadającym żadnych elementów. Nie można użyć takiego towaru.
        /// </summary>
        public static string SetWithoutElements(string productName)
        {
            return "Towar o kodzie '" + productName + "' jest zestawem lub kompletem nieposiadającym żadnych elementów. Nie można użyć takiego towaru.";
        }

        /// <summary>
        /// Nie można zaktualizować kompletu, ponieważ co najmniej jedna z jego pozycji jest powiązana z pozycją na innym dokumencie.
        /// </summary>
        public static string SetElementsPositionsWithRelatedPositions(string productName)
        {
            // Lists the set by name; an update is blocked while any of its positions is linked to
            // a position on another document.
            return $"Nie można zaktualizować kompletu '{productName}', ponieważ co najmniej jedna z jego pozycji jest powiązana z pozycją na innym dokumencie.";
        }

        /// <summary>
        /// Towar w pozycji nr {0} nie jest towarem z kartoteki. Dokument fiskalny nie może zawierać towarów niezarejestrowanych.
        /// </summary>
        public static string FiscalDocumentMustNotContainUnregisteredItems(string ordinalNumber)
        {
            return "Towar w pozycji nr " + ordinalNumber + " nie jest towarem z kartoteki. Dokument fiskalny nie może zawierać towarów niezarejestrowanych.";
        }

        /// <summary>
        /// Cena towaru w pozycji nr {0} jest mniejsza od ceny bazowej.
        /// </summary>
        public static string PriceItemIsLessThanBasePrice(string ordinalNumber)
        {
            return "Cena towaru w pozycji nr " + ordinalNumber + " jest mniejsza od ceny bazowej.";
        }

        /// <summary>
        /// Paragon '{0}' bez wypełnionego NIPu. Po zafiskalizowaniu nie będzie możliwe wystawienie faktury do paragonu.
        /// </summary>
        public static string ReceiptWithoutNip(string docNumber)
        {
            // A receipt fiscalized without a tax number cannot later get an invoice, so this warns
            // before fiscalization.
            return "Paragon '" + docNumber + "' bez wypełnionego NIPu. Po zafiskalizowaniu nie będzie możliwe wystawienie faktury do paragonu.";
        }

        /// <summary>
        /// Należy ustawić serię 'raport okresowy' w typie dokumentu lub dziale.
        /// </summary>
        public static string NoPeriodicCodeOrSeries(bool forSeries, bool forCorrections)
        {
            // Each flag adds one word: with both set the text asks for "serię 'raport okresowy dla
            // korekt'", with neither only for "'raport okresowy'".
            return $"Należy ustawić {(forSeries ? "serię " : "")}'raport okresowy{(forCorrections ? " dla korekt" : "")}' w typie dokumentu lub dziale.";
        }

        /// <summary>
        /// Podatek VAT korekty został obliczony jako różnica między dokumentem poprawnym a oryginalnym.
        /// Wartość tego podatku różni się od wartości obliczonej tak jak dla typowego dokumentu VAT.
        /// </summary>
        public static string DifferenceInVatValue(string difference)
        {
            // The difference comes in as text and is always labelled PLN, whatever the document
            // currency.
            return "Podatek VAT korekty został obliczony jako różnica między dokumentem poprawnym a oryginalnym.\nWartość tego podatku różni się od wartości obliczonej tak jak dla typowego dokumentu VAT.\nRóżnica wynosi '" + difference + "' PLN.";
        }

        /// <summary>
        /// Towar o kodzie '{0}' jest typu nieaktywny.
        /// </summary>
        public static string ProductNotActive(string shortcut)
        {
            return "Towar o kodzie '" + shortcut + "' jest typu nieaktywny.";
        }

        /// <summary>
        /// Komunikat wyświetlany, gdy typ dokumentu o podanym charakterze nie jest aktywny.
        /// </summary>
        public static string DocTypeNotDefined(string character)
        {
            return $@"Dokument typu {character} nie jest aktywny.";
        }

        /// <summary>
        /// Brak aktywnego typu o charakterze faktura/paragon
        /// </summary>
        public static string DocumentNotActive(DocumentTypeEnum docType)
        {
            // Any type other than Invoice is named as a receipt, so a new enum value would show
            // "Paragon" here.
            return $@"Brak aktywnego typu o charakterze {(docType == DocumentTypeEnum.Invoice ? FV : PAR)}";
        }

        /// <summary>
        /// Brak uprawnień do typu o charakterze faktura/paragon
        /// </summary>
        public static string NoDocumentPermission(DocumentTypeEnum docType)
        {
            // Same choice as above: only Invoice gives "Faktura", every other type gives
            // "Paragon".
            return $@"Brak uprawnień do typu o charakterze {(docType == DocumentTypeEnum.Invoice ? FV : PAR)}";
        }

        /// <summary>
        /// Brak aktywnego typu o skrócie
        /// </summary>
        public static string NoDocumentType(string typeShorcut)
        {
            return "Brak aktywnego typu o skrócie '" + typeShorcut + "'";
        }

        /// <summary>
        /// Brak wypełnionego rejestru VAT w pozycji nr
        /// </summary>
        public static string EmptyVatRegister(string ordinalNumber)
        {
            return "Brak wypełnionego rejestru VAT w pozycji nr " + ordinalNumber + ".";
        }

        /// <summary>
        /// Wartość zaliczek w pozycji '{0}': '{1}', nie może być mniejsza od rozliczonej częsci zaliczek w tej pozycji: '{2}'.
        /// </summary>
        public static string ForeignOrderPositionDivisionPostionAdvanceInvoiceAmountGreaterThanSettlementAmount(int ordinalNumber, decimal advanceInvoiceAmount, decimal settlementAmount)
        {
            // The decimals are formatted with the current culture, so the decimal separator
            // follows the thread settings.
            return
                $"Wartość zaliczek w pozycji {ordinalNumber}: {advanceInvoiceAmount}, nie może być mniejsza od rozliczonej części zaliczek w tej pozycji: {settlementAmount}.";
        }

        /// <summary>
        /// Wartość zaliczek w pozycji '{0}': '{1}', nie może być większa od wartości brutto tej pozycji: '{2}'.
        /// </summary>
        public static string ForeignOrderPositionDivisionPostionAmountGreaterThanAdvanceInvoiceAmount(int ordinalNumber, decimal advanceInvoiceAmount, decimal amount)
        {
            return
                $"Wartość zaliczek w pozycji {ordinalNumber}: {advanceInvoiceAmount}, nie może być większa od wartości brutto tej pozycji: {amount}.";
        }

        /// <summary>
        /// Suma wartości '{0}' pozycji po podziale: '{1}' nie jest zgodna z wartością '{2}' dzielonej pozycji: '{3} '
        /// </summary>
        public static string ForeignOrderPositionDivisionValueSumInconsistency(decimal positionValue, decimal positionsValueSum, string gross)
        {
            // The gross label is used twice, once for the positions after splitting and once for
            // the split position.
            return
                $"Suma wartości {gross} pozycji po podziale: {positionsValueSum} nie jest zgodna z wartością {gross} dzielonej pozycji: {positionValue}";
        }

        /// <summary>
        /// Wartość w pozycji '{0}': '{1}', musi być większa od zera.
        /// </summary>
        public static string ForeignOrderPositionDivisionPostionAmountNotGreaterThanZero(int ordinalNumber, decimal amount)
        {
            return
                $"Wartość w pozycji {ordinalNumber}: {amount}, musi być większa od zera.";
        }

        /// <summary>
        /// Wartość dokumentu '{0}' niezgodna z zadeklarowaną kwotą zaliczki '{1} {2}'
        /// </summary>
        public static string AdvanceInvoiceIncorrectAmount(string docNumber, decimal amount, string currency)
        {
            // Amount uses the current culture format and is shown before the currency code, as in
            // "(100,00 PLN)".
            return $@"Wartość dokumentu {docNumber} niezgodna z zadeklarowaną kwotą zaliczki ({amount} {currency})";
        }

        /// <summary>
        /// Type of invoice is not assigned in the foreign order (kind: {kind}).
        /// </summary>
        public static string AdvanceInvoiceTypeNotAssigned(string kind, string docName, string docNumber)
        {
            // The kind text appears twice, in the header and in the reason, so it should be a word
            // that fits both places.
            return (
                "Nie można utworzyć faktury " + kind + " do dokumentu \n" +
                "'" + docName + " " + docNumber + "'.\n" +
                "W typie zamówienia obcego nie został ustawiony typ faktury " + kind + ".");

        }

        /// <summary>
        /// Corrected document type is not assigned in the advance invoice.
        /// </summary>
        public static string AdvanceInvoiceCorrectionTypeNotAssigned(string docName, string docNumber)
        {
            return (
                "Nie można utworzyć korekty faktury zaliczkowej do dokumentu \n" +
                "'" + docName + " " + docNumber + "'.\n" +
                "W typie faktury zaliczkowej nie został ustawiony typ korekty faktury zaliczkowej.");

        }

        /// <summary>
        /// Register is not assigned in the advance invoice.
        /// </summary>
        public static string AdvanceInvoiceTypeRegisterMissing(string docName, string docNumber)
        {
            return (
                "Nie można utworzyć faktury zaliczkowej do dokumentu \n" +
                "'" + docName + " " + docNumber + "'.\n" +
                "W typie faktury zaliczkowej nie został przypisany rejestr sprzedaży.");

        }

        /// <summary>
        /// Register is not assigned in the corrected advance invoice.
        /// </summary>
        public static string AdvanceInvoiceCorrectionTypeRegisterMissing(string docName, string docNumber)
        {
            return (
                "Nie można utworzyć korekty faktury zaliczkowej do dokumentu \n" +
                "'" + docName + " " + docNumber + "'.\n" +
                "W typie korekty faktury zaliczkowej nie został przypisany rejestr sprzedaży.");

        }

        /// <summary>
        /// Gross value is greater than settlement amount.
        /// </summary>
        public static string AdvanceInvoicePositionValueGreaterThanSettlementAmount(string ordinalNumber)
        {
            return (
                "Wartość brutto w pozycji nr " + ordinalNumber +
                " jest większa niż kwota do rozliczenia.");

        }

        /// <summary>
        /// Gross value is less than settled amount.
        /// </summary>
        public static string AdvanceInvoicePositionValueLessThanSettledAmount(string ordinalNumber, decimal settledAmount, string currency)
        {
            return $"Wartość brutto w pozycji nr {ordinalNumber} jest mniejsza niż kwota rozliczona ({settledAmount} {currency}).";
        }

        /// <summary>
        /// The activity is placed after "Nie można", so it has to be a Polish infinitive such as an
        /// edit or cancel verb; only one related document per order and its advances may sit in the
        /// buffer.
        /// </summary>
        public static string ForeignOrderRelatedDcumentInBuffer(string activity, string docName, string docNumber, string invoiceShortcut)
        {
            return string.Format(
                "Nie można {0} dokumentu '{1} {2}'.\nDo zamówienia lub jego zaliczek może istnieć tylko jeden skojarzony dokument w buforze. Obecnie w buforze istnieje dokument o kodzie '{3}'.",
                activity, docName, docNumber, invoiceShortcut);
        }

        /// <summary>
        /// Nie odnaleziono kodu paskowego '{0}'.
        /// </summary>
        public static string InvalidBarcode(string barcode)
        {
            // A null barcode gives empty quotes instead of failing the concatenation.
            return "Nie odnaleziono kodu paskowego '" + (barcode ?? string.Empty) + "'.";
        }

        /// <summary>
        /// Towar o kodzie '...' jest typu nieaktywny.
        /// </summary>
        public static string InvalidInactiveProduct(string product)
        {
            return "Towar o kodzie '" + product + "' jest typu nieaktywny.";
        }

        /// <summary>
        /// Brak możliwości zmiany jednostki w pozycji dokumentu. Czy dodać towar '' w jednostce domyślnej?
        /// </summary>
        public static string InvalidProductUnitOfMeassure(string product)
        {
            return "Brak możliwości zmiany jednostki w pozycji dokumentu. Czy dodać towar '" + product + "' w jednostce domyślnej?";
        }

        /// <summary>
        /// Wartości wymiarów muszą być wypełnione. Pola nie mogą być puste.
        /// </summary>
        public static string PositionMandatoryDimensionErrorMessage => "Wartości wymiarów muszą być wypełnione. Pola nie mogą być puste.";

        /// <summary>
        /// Dodatkowa informacja analityczna zawiera błędy.
        /// </summary>
        public static string PositionDimensionOtherMessage => "Dodatkowa informacja analityczna zawiera błędy.";

        /// <summary>
        /// Brak wymiarów analitycznych dla pozycji {0} wymaganych do wystawienia dokumentu.
        /// </summary>
        public static string PositionMandatoryDimensionMissingMessage(string lp)
        {
            // The ordinal comes in as text and is placed after "nr".
            return $"Brak wymiarów analitycznych dla pozycji nr {lp} wymaganych do wystawienia dokumentu.";
        }

        /// <summary>
        /// CannotCancelCorrectedDocument.
        /// </summary>
        public static string CannotCancelCorrectedDocument(string documentName, string documentNumber)
        {
            return "Nie można anulować dokumentu '" + documentName + " " + documentNumber + "'. Dokument ten został skorygowany.";
        }

        /// <summary>
        /// 'Użytkownik' nie ma prawa do anulowania dokumentów handlowych.
        /// </summary>
        public static string NoCancelTradeDocumentPermission(string userLogin)
        {
            return "Użytkownik '" + userLogin + "' nie ma prawa do anulowania dokumentów handlowych.";
        }

        /// <summary>
        /// Użytkownik {0} nie ma prawa do ręcznej zmiany numeru dokumentu.
        /// </summary>
        public static string NoChangeDocumentNumberPermission(string userLogin)
        {
            return $@"Użytkownik {userLogin} nie ma prawa do ręcznej zmiany numeru dokumentu.";
        }

        /// <summary>
        /// 'Nie można utworzyć dokumentu magazynowego. Prawdopodobnie na dokumencie (nazwa dokumentu) "
        ///                   + "(numer dokumentu) i jego korektach nie ma pozycji z towarami typu 'artykuł', dla których "
        ///                   + "można by utworzyć poprawny dokument przyjęcia.\nPozycje tego typu, o ile istnieją, "
        ///                   + "mogły zostać skorygowane na ilość mniejszą, niż już rozliczona przez dokumenty magazynowe.'
        /// </summary>
        public static string CannotCreateInventoryDocumentAllPositionsAlreadySettled(string documentName, string documentNumber)
        {
            // Explains that article positions may already have been corrected below the quantity
            // settled by warehouse documents, which is why no receipt can be built.
            return "Nie można utworzyć dokumentu magazynowego.\nPrawdopodobnie na dokumencie '" + documentName + " " +
                   documentNumber +
                   "' i jego korektach nie ma pozycji z towarami typu 'artykuł', dla których można by utworzyć poprawny dokument przyjęcia.\nPozycje tego typu, o ile istnieją, mogły zostać skorygowane na ilość mniejszą, niż już rozliczona przez dokumenty magazynowe."; ;
        }

        /// <summary>
        /// Nie znaleziono definicji transformaty przekształcającej A w B.
        /// </summary>
        public static string TransformDefinitionNotFound(string source, string target)
        {
            return $"Nie znaleziono definicji transformaty przekształcającej {source} w {target}.";
        }

        /// <summary>
        /// Type of associated document is not assigned in the document.
        /// </summary>
        public static string MissingAssociatedDocumentTypeForDoc(string docNumber)
        {
            return
                "Nie można wykonać operacji dla dokumentu \n" +
                "'" + docNumber + "'.\n" +
                "Dla typu dokumentu nie został ustawiony typ dokumentu skojarzonego.";
        }

        /// <summary>
        /// Transofrmata '{0}' ma bledna definicje
        /// </summary>
        public static string IncorectTransformation(string name)
        {
            return $"Transformata '{name}' ma błędną definicję.";
        }


        /// <summary>
        /// 'Użytkownik x' nie ma uprawnień do przeglądania.
        /// </summary>
        public static string GetPreviewPermissionFailedMessage(string user)
        {
            return "Użytkownik '" + user + "' nie ma prawa przeglądania danych.";
        }

        /// <summary>
        /// 'Użytkownik x' nie ma uprawnień do edytowania.
        /// </summary>
        public static string GetEditPermissionFailedMessage(string user)
        {
            return "Użytkownik '" + user + "' nie ma prawa do edycji danych.";
        }

        /// <summary>
        /// 'Użytkownik x' nie ma uprawnień do tworzenia.
        /// </summary>
        public static string GetCreatePermissionFailedMessage(string user)
        {
            return "Użytkownik '" + user + "' nie ma prawa do tworzenia nowych danych.";
        }

        /// <summary>
        /// ''{0}'' o identyfikatorze ''{1}'' nie istnieje.
        /// </summary>
        public static string GetMissingEntityMessage(string name, int id)
        {
            // The id is formatted with the current culture.
            return string.Format("'{0}' o identyfikatorze '{1}' nie istnieje.", name, id);
        }

        /// <summary>
        /// 'Typ ...' nie jest wspierany.
        /// </summary>
        public static string GetUnsupportedDataMessage(string dataName)
        {
            return "Typ '" + dataName + "' nie jest wspierany.";
        }
        /// <summary>
        /// 'Użytkownik x' nie ma uprawnień do grupy kontrahenta.
        /// </summary>
        public static string GetContractorGroupPermissionFailedMessage(string user)
        {
            return "Użytkownik '" + user + "' nie ma uprawnień do grupy kontrahenta.";
        }

        /// <summary>
        /// 'Użytkownik x' nie ma uprawnień do typu dokumentu.
        /// </summary>
        public static string GetDocumentTypePermissionFailedMessage(string user)
        {
            return "Użytkownik '" + user + "' nie ma uprawnień do typu dokumentu.";
        }

        /// <summary>
        /// 'Użytkownik x' nie ma uprawnień do działu.
        /// </summary>
        public static string GetDepartmentPermissionFailedMessage(string user)
        {
            return "Użytkownik '" + user + "' nie ma uprawnień do działu.";
        }

        /// <summary>
        /// Pole kontrahenta nie jest uzupełnione
        /// </summary>
        public static string ContractorNotAssigned()
        {
            // Built by a method even though it takes no input, so every call gives the same text.
            return "Pole kontrahenta nie jest uzupełnione.";
        }

        /// <summary>
        /// 'Nie można edytować dokumentu '{0}'. Powiązany z nim dokument jest edytowany przez innego użytkownika.
        /// </summary>
        public static string CannotEditDocumentWithEditedRelatedDocument(string documentNumber)
        {
            return "Nie można edytować dokumentu '" + documentNumber + "'. Powiązany z nim dokument jest edytowany przez innego użytkownika.";
        }

        /// <summary>
        /// 'Nie można utworzyć dokumentu korygującego
        /// Typ dokumentu '{0}' nie posiada zdefiniowanego typu dokumentu korygującego.
        /// </summary>
        public static string CorrectionTypeNotSet(string documentType)
        {
            return "Nie można utworzyć dokumentu korygującego.\nTyp dokumentu '" + documentType + "' nie posiada zdefiniowanego typu dokumentu korygującego.";
        }

        /// <summary>
        /// TheNewPositionNumberCanNotBeSmallerThanOne
        /// </summary>
        public static string PositionNumberCanNotBeSmallerThanOne = "Numer nowej pozycji nie może być mniejszy niż 1.";

        /// <summary>
        /// PositionNumberIsGreaterThanRowCount
        /// </summary>
        public static string OutOfTheListPositionNumber = "Podany numer nowej pozycji nie może być większy niż ilość pozycji w tabeli.";

        /// <summary>
        /// TheDocHasBeenIssued
        /// </summary>
        public static string TheDocHasBeenIssued = "Dokument został już wystawiony.";
        /// <summary>
        /// Built once when the type is first used, with the line break of the current platform; it
        /// warns that a manually changed number is replaced by the next number in the series when
        /// the document is issued.
        /// </summary>
        public static string AutomaticDocumentNumerationConfigWarningMessage =
            $"Program ustawiony jest w AUTOMATYCZNYM trybie zarządzania numeracją wystawianych dokumentów. {Environment.NewLine}" +
            $"Ręczna zmiana numeru bieżącego dokumentu NIE PRZYNIESIE EFEKTU, ponieważ " +
            $"przy wystawianiu tego dokumentu program automatycznie wygeneruje kolejny " +
            $"numer w podanej serii, ignorując zmiany dokonane przez użytkownika.";
        #endregion
    }
}
