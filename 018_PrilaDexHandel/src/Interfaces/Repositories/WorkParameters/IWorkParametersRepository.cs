using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Common.Metadata.API.DTO;
using System;

namespace PrilaDex.Handel.Interfaces.Repositories.WorkParameters
{
    /// <summary>
    /// Values are powers of two. GetAdvanceInvoiceProcess says they are to be read as flags, so
    /// combinations such as 3 can occur.
    /// </summary>
    public enum AdvanceInvoiceProcess
    {
        BasedOnContractsAndOrders = 1,
        BasedOnOrders = 2,
        BasedOnContracts = 4,
        _50_50 = 16
    }

    /// <summary>
    /// Read as flags, as GetAdvanceInvoicePaymentAmount says. Note that the value 2 is skipped.
    /// </summary>
    public enum AdvanceInvoicePaymentAmount
    {
        UnsettledAmount = 1,
        DeclaredAmount = 4,
        SumOfSelectedPositions = 8,
        Lorvomex = 16
    }

    /// <summary>
    /// Values are powers of two, so they can be combined as bits.
    /// </summary>
    public enum AdvanceInvoiceDescriptionType
    {
        ByOrderPositionNumber = 1,

        ByVatRate = 2,

        UserDefinedText = 4,

        Default = 16
    }

    /// <summary>
    /// Read as flags, as GetAdvanceInvoicePaymentBreakdown says.
    /// </summary>
    public enum AdvanceInvoicePaymentBreakdown
    {
        BreakByVatRates = 1,
        BreakProportionally = 2,
        DontBreak = 4,
        VATAndNetValue = 16,
        // The names 001's advance invoice and correction services use: none chosen yet, the split left to
        // the user (no positions are computed, as with DontBreak), and the split by positions that the
        // correction services send to the same breakdown query as the proportional one.
        NotSelected = 0,
        Manual = DontBreak,
        Position = BreakProportionally,
        ByCurrency = BreakProportionally
    }

    /// <summary>
    /// Values are powers of two. Each one selects how a product chosen again on a document is
    /// handled.
    /// </summary>
    public enum ArticleReselected
    {
        AlwaysAdd = 1,
        SumQuantitiesExistingPositions = 2,
        CheckAndRemoveDoubledProducts = 4,
        FillOut = 16,
        // The paste modes of positions (the set and foreign order paste checks): keep the transaction values
        // while choosing the product again, and paste as descriptions.
        ReselectMaintainTransactionValue = 8,
        Descriptions = 32
    }

    /// <summary>
    /// The value names stand as written. A stored value must match one of these numbers.
    /// </summary>
    public enum DocumentNumerationKind
    {
        Auto = 1,
        SemiAuto = 2,
        Maual = 4,
        NoNumber = 0,
        Preliminary = 8,
        Abbreviated = 16
    }

    /// <summary>
    /// Repozytorium służące do dostępu do parametrów pracy obsługujących dokument i kontrahenta oraz zwracających waluty
    /// </summary>
    public interface IWorkParametersRepository
    {
        /// <summary>
        /// Pobierz parametr konfiguracyjny o wskazanym identyfikatorze.
        /// </summary>
        /// <param name="id">Identyfikator parametru</param>
        /// <returns>Parametr konfiguracyjny bądź <code>null</code>, gdy o wskazanym
        /// identyfikatorze nie istnieje żaden parametr konfiguracyjny</returns>
        WorkParameter GetParameterById(int id);

        /// <summary>
        /// Pobierz wszystkie znane instancje parametrów pracy
        /// </summary>
        /// <returns>Wszystkie znane instancje parametrów pracy</returns>
        System.Collections.Generic.IEnumerable<WorkParameter> GetAllParameters();

        /// <summary>
        /// Zwraca konfiguracje wszystkich grup i parametrów pracy zdefiniowanych w systemie 
        /// </summary>
        /// <returns>Konfiguracja wszystkich grup i parametrów pracy</returns>
        WorkParametersGraph GetWorkParametersGraph();

        #region Parametry pracy pogrupowane

        /// <summary>
        /// Sugerowanie cen wg daty wystawienia dokumentu: w parametrach pracy jest zaznaczony checkbox "Aktualizacja cen na dokumentach wg dobra dokumentu"
        /// </summary>
        /// <returns></returns>
        bool IssueDatePrices();

        /// <summary>
        /// Sugerowanie cen wg danych kontrahenta
        /// w przypadku grafu:
        /// Parametry pracy obsługujące kontrahenta
        /// "Wybiera wszystkie grupy cenowe" dla listy PriceGroups
        /// </summary>
        /// <returns></returns>
        bool ContractorPrices();

        /// <summary>
        /// Domyślny sposób naliczania podatku określony na karcie magazynu
        /// </summary>
        /// <returns></returns>
        bool DefaultCalculateVatMethod();

        /// <summary>
        /// Zwraca dopuszczalną wartość nabycia towaru z tytułu sprzedaży wyrażoną w zł
        /// </summary>
        /// <returns></returns>
        decimal CashLimitValue();

        /// <summary>
        /// Definiowane adresy kontrahentow
        /// </summary>
        /// <returns></returns>
        bool CanGetDefaultAddress();

        /// <summary>
        /// Pomoc BDO
        /// </summary>
        /// <returns></returns>
        bool CanPrintBDORegistrationNumber();

        /// <summary>
        /// Źródło automatycznej weryfikacji danych kontrahentów
        /// </summary>
        /// <returns></returns>
        ContractorDataVerificationSource GetContractorDataVerificationSource();

        /// <summary>
        /// Unikalność kodów paskowych
        /// </summary>
        /// <returns></returns>
        bool BarcodeUniqueness();

        /// <summary>
        /// Maksymalna długość skrótu nazwy towaru
        /// </summary>
        /// <returns></returns>
        int MaxProductShortcutLength();

        /// <summary>
        /// narzut
        /// </summary>
        /// <returns></returns>
        bool IsOverhead();

        /// <summary>
        /// Okresla sposob obliczania narzuty/marzy na srednim koszcie
        /// </summary>
        /// <returns></returns>
        bool ShouldCalculateMarginOrOverheadBasedOnSalePrice();

        /// <summary>
        /// Miano ilości materiałowej jako deklaracja użytkownika
        /// </summary>
        /// <returns></returns>
        bool DefaultTiterOfQuantity();

        /// <summary>
        /// Sugeruj kurs waluty
        /// </summary>
        /// <returns></returns>
        bool SuggestingForeignCurrencyRate();

        /// <summary>
        ///  Sprawdz dostep do magazynu
        /// </summary>
        /// <returns></returns>
        bool WarehouseAcces();

        /// <summary>
        /// Zmiana daty rejestracji automatycznie przy zatwierdzaniu dok. ob.
        /// </summary>
        /// <returns></returns>
        bool SetDataRegistration();

        /// <summary>
        /// Says whether product data is checked automatically.
        /// </summary>
        bool AutomaticProductDataValidation();

        /// <summary>
        /// Zwraca cenę na towarze, która będzie sugerowana w przypadku podania kontrahenta na dokumencie magazynowym
        /// </summary>
        /// <returns>Prawda jezeli na dokumencie nie wybrano cny w polu "Grupa cen, waluta, kurs dnia, typ i/lub rel. cen" </returns>
        Tuple<int, int> DocumentPriceType();


        /// <summary>
        /// Zwraca cenę na towarze, która będzie sugerowana w przypadku podania kontrahenta ma paragonie fiskalnym
        /// </summary>
        /// <returns></returns>
        Tuple<int, int> ReceiptPriceType();

        /// <summary>
        /// Metoda ustawia jakiego typu będą numery na dokumentach. Czy będą nadawane automatycznie, automatycznei 
        /// z ręczną edycją czy ręcznie.
        /// </summary>
        /// <returns></returns>
        DocumentNumerationKind DocumentNumerationKind();

        /// <summary>
        /// Jeżeli wartosc ustawiona na true to dokument po wypelnieniu automatycznie 
        /// zapiswany jest w magaznie buffora
        /// </summary>
        /// <returns></returns>
        bool AutoSaveDocumentToBuffer();

        /// <summary>
        /// Wystawianie faktury do paragonu bez nipu 
        /// </summary>
        /// <returns></returns>
        IssueInvoiceToReceiptValues IssueReceiptAndInvoiceWithoutNip();

        /// <summary>
        /// Wystawianie faktury do paragonu 
        /// </summary>
        /// <returns></returns>
        IssueInvoiceToReceiptValues IssueInvoiceToReceipt();

        /// <summary>
        /// Maksymalna wartość faktury uproszczonej
        /// </summary>
        /// <returns></returns>
        decimal MaxValueOfSimplifiedInvoice();

        /// <summary>
        /// Warunek płatności wymagalności: O dat dokumenty sprzedaży
        /// </summary>
        /// <returns>Zwraca true dla wartości 'wystawienia'</returns>
        bool IsPaymentDeadlineBasedOnIssueDateForSale();

        /// <summary>
        /// Warunek płatności wymagalności: O daty dokumenty zakupu
        /// </summary>
        /// <returns></returns>
        bool IsPaymentDeadlineBasedOnReceivedDateForPurchase();
        /// <summary>
        /// Raised when work parameters change. The int argument is passed with the change.
        /// </summary>
        event Action<int> WorkParametersChanged;

        #endregion

        #region Metody do zastąpienia

        /// <summary>
        /// Ostrzeżenie przy przekroczeniu limitu kredytowego kontrahenta
        /// </summary>
        /// <returns></returns>
        bool ShouldShowMessageBoxWhenContractorLimitIsExceeded();

        /// <summary>
        /// Wyliczenie ceny z rabatu dla kontrahenta
        /// </summary>
        /// <returns></returns>
        bool IsDiscountCalculatedForContractor();

        /// <summary>
        /// Sugerowanie rabatu dla kontrahenta
        /// </summary>
        /// <returns></returns>
        bool IsDiscountCalculatedFromPrice();

        /// <summary>
        /// Wyliczanie po zmianie wartosci
        /// </summary>
        /// <returns></returns>
        PositionCalculation CalculationAfterProductValueChanged();

        /// <summary>
        /// Czy uzupelniac magazyny w buforze
        /// </summary>
        /// <returns></returns>
        bool ShouldUpdatePositionsOfDocumentInBuffer();

        /// <summary>
        /// Czy stosower cene okresowa na zamowieniach obcych i ofertach handlowych
        /// </summary>
        /// <returns></returns>
        bool ApplyPeriodicPriceToForeignOrdersAndOffers();

        /// <summary>
        /// Czy szukac ceny okresowej wg daty wystawienia, czy wg daty sprzedazy
        /// </summary>
        /// <returns></returns>
        TypeOfDateOfPeriodicPrice DateOfPeriodicPrice();
        /// <summary>
        /// Sprawdza czy zsumować ilości towaru po zeskanowaniu kodu paskowego
        /// </summary>
        /// <returns></returns>
        bool ShouldSumQuantityAfterBarCodeAdd();

        /// <summary>
        /// Komunikaty o domyślnym adresie dostawy kontrahenta
        /// </summary>
        /// <returns></returns>
        bool ShouldInformAboutDefaultDeliveryAddress();

        bool UseGUKInCardIndex();

        /// <summary>
        /// Przyjmowanie zmian aktualizacji zdalnej i odświeżenie stanu aplikacji
        /// </summary>
        /// <returns></returns>
        bool AcceptRemoteBasUpdateRefresh();

        /// <summary>
        /// towary spoza ewidencji jako marża w ujęciu netto
        /// </summary>
        /// <returns></returns>
        bool NonRegisteredArticlesSaleProfitAsNetValue();

        /// <summary>
        /// Zmiana stawki VAT na pozycji
        /// </summary>
        /// <returns></returns>
        bool CanVatRateChange();

        /// <summary>
        /// Chroń zafiskalizowane dokumenty sprzedaży i paragony
        /// </summary>
        /// <returns></returns>
        bool ShouldProtectFiscalizedDocuments();

        /// <summary>
        /// Dokumenty sprzedaży
        /// </summary>
        /// <returns></returns>
        bool IsSaleDocumentInMetadataView();

        /// <summary>
        /// Zamówienia obce
        /// </summary>
        /// <returns></returns>
        bool IsForeignOrderDocumentInMetadataView();

        /// <summary>
        /// Dokumenty magazynowe
        /// </summary>
        /// <returns></returns>
        bool IsInventoryDocumentInMetadataView();

        /// <summary>
        /// Dokumenty zakupu
        /// </summary>
        /// <returns></returns>
        bool IsPurchaseDocumentInMetadataView();

        /// <summary>
        /// Ostrzeżenie przed wystawieniem faktury zaliczkowej, bez nadawania jej numeru w fiskalizacji
        /// </summary>
        /// <returns></returns>
        bool ShouldWarnBeforeAdvanceInvoiceFiscalization();

        /// <summary>
        /// Proces wystawiania faktur zaliczkowych
        /// </summary>
        /// <returns>Wartości należy traktować jako flagi</returns>
        AdvanceInvoiceProcess GetAdvanceInvoiceProcess();

        /// <summary>
        /// Domyślna forma opisu faktury zaliczkowej.
        /// </summary>
        /// <returns></returns>
        AdvanceInvoiceDescriptionType GetAdvanceInvoiceDescriptionType();


        /// <summary>
        ///Domyślny opis faktury zaliczkowej
        /// </summary>
        /// <returns></returns>
        string GetAdvanceInvoiceDefaultDescription();


        /// <summary>
        /// Sposób ustalania kwoty faktury zaliczkowej, wartości należy traktować jako flagi
        /// </summary>
        /// <returns></returns>
        AdvanceInvoicePaymentAmount GetAdvanceInvoicePaymentAmount();


        /// <summary>
        /// Sposób podziału płatności zaliczkowej na pozycje, wartości należy traktować jako flagi
        /// </summary>
        /// <returns></returns>
        AdvanceInvoicePaymentBreakdown GetAdvanceInvoicePaymentBreakdown();

        /// <summary>
        /// Sposób obsługi ponownego wyboru towaru na dokumencie
        /// </summary>
        /// <returns></returns>
        ArticleReselected GetArticleReselected();

        /// <summary>
        /// Blokuj wystawianie dokumentów handlowych z pozycjami usługowymi narzutowymi
        /// </summary>
        /// <returns></returns>
        bool ShouldBlockDocumentIssueWithMarginServicePositions();

        /// <summary>
        /// The severity depends on whether the document is already issued.
        /// </summary>
        MessageSeverity GetMessageSeverityForEarlierDocumentIssueDate(bool isIsueed);

        /// <summary>
        /// Czy zaakceptować zerową wartość/ilość asortymentu podczas ustawiania rezerwacji
        /// Wynika z ustawianie rezerwacji na dokumentcie magazynowym, i przy tworzeniu dokumnetu na podstawie zamówienia własnego
        /// </summary>        
        /// <returns></returns>
        bool ZeroWarehouseQuantitiveValueAdmission();

        /// <summary>
        /// Says whether prices are rounded to six digits.
        /// </summary>
        bool IsPriceRoundingSixDigitsPrecision();

        /// <summary>
        /// The answer can differ for services and for goods.
        /// </summary>
        bool CanChangeUnitOfMeasurementOnPosition(bool service);

        /// <summary>
        /// Says whether purchase documents have the same requirements as sale documents.
        /// </summary>
        bool TheSamePurchaseAsSaleRequirements();

        /// <summary>
        /// Unlike the other getters, this returns the whole parameter and not its value.
        /// </summary>
        WorkParameter RegisterMethodCalculating();

        /// <summary>
        /// Says whether an issued document may be edited.
        /// </summary>
        bool CanEditIssuedDocument();

        /// <summary>
        /// Says whether the obligation number is kept equal to the foreign number.
        /// </summary>
        bool IsObligationNumberEqualToForeignNumber();

        /// <param name="type">Cena: price, Wartość: @value</param>
        /// <returns>Zwraca czy dopuszczono ujemne ceny na dokumentach lub zerowe ceny na dokumentach</returns>
        bool IsAvailablePriceOrValueLessThanOrEqualToZero(string type);

        /// <summary>
        /// Says whether the KH3 functionality is hidden.
        /// </summary>
        bool HideFunctionalityKh3();

        /// <summary>
        /// Zwraca flagę sterującą wystawianiem faktur z zamówień
        /// </summary>
        /// <returns>Zwraca true jeżeli jest ustawiony checkbox Używanie nowej wersji wystawiania ...</returns>
        bool UseNewInvoiceCreationMethod();
        /// <summary>
        /// Zwraca wartość w jakiej należy wystawiać faktury w oparciu o zamówienie obce
        /// </summary>
        /// <returns></returns>
        InvoiceToForeignOrderQuantity GetInvoiceToForeignOrderQuantitySuggestionMethod();

        /// <summary>
        /// Czy kopiować uwagę z dokumnetu źródłowego (lub z pozycji docuemnu źródlowego)
        /// </summary>
        /// <returns></returns>
        bool CopyDescriptionFromSourceDocument();

        /// <summary>
        /// Zwraca wartość określającą sposób aktualizowania danych w polach jpk na dokumentach
        /// </summary>
        /// <returns></returns>
        XmlKsefUpdateMode GetXmlKsefUpdateMode();
        
        /// <summary>
        /// Czy tworzyć zamówienia obce z zrealizowanych ofert handlowych.
        /// </summary>
        /// <returns></returns>
        bool ShouldCreateForeignOrdersFromCompletedOffers();
        #endregion
    }

    /// <summary>
    /// Values are powers of two. Block, Warn and Issue are separate choices.
    /// </summary>
    public enum IssueInvoiceToReceiptValues
    {
        Block = 1,
        Warn = 2,
        Issue = 4,
        No = Block,
        // The names 001's sale validator reads: refuse the invoice without NIP, or only warn.
        DisableOperation = Block,
        ShowWarning = Warn
    }

    /// <summary>
    /// Says which quantity is computed again after the other one is changed.
    /// </summary>
    public enum PositionCalculation
    {
        QuantityAfterValueChange = 1,
        ValueAfterQuantityChange = 2
    }

    /// <summary>
    /// Sposób ustalania daty, wg której aktualizowane są ceny na dokumencie
    /// </summary>
    public enum TypeOfDateOfPeriodicPrice
    {
        /// <summary>
        /// No explicit values are given, so IssueDate is 0 and SaleDate is 1. Reordering the
        /// members would change any stored numbers.
        /// </summary>
        IssueDate,
        SaleDate,
        LoadingDate = SaleDate
    }

    /// <summary>
    /// Zwraca wartość określającą sposób aktualizowania danych w polach jpk na dokumentach
    /// </summary>
    public enum XmlKsefUpdateMode
    {
        /// <summary>
        /// Values are powers of two, like the other parameter enums here.
        /// </summary>
        Protected = 1,
        AskBeforeUpdate = 2,
        AlwaysUpdate = 4
    }

    /// <summary>
    /// Values are powers of two. Each one picks the quantity suggested on an invoice made from a
    /// foreign order.
    /// </summary>
    public enum InvoiceToForeignOrderQuantity
    {
        Uninvoiced = 1,
        Released = 2,
        ToRealize = 4
    }
}
