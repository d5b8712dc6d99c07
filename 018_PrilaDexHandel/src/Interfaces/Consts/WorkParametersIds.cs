namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Statyczna klasa zawierąjąca stałe parametrów pracy w HM.
    /// </summary>
    public static class WorkParametersIds
    {
        /// <summary>
        /// Domyślny sposób przeliczania VAT podczas zapisu dokumentu. Możliwe dwie wartości 0 - Wszystkie pozycje 1 - Tylko te pozycje, które nie były wczytane
        /// </summary>
        public const int DefaultCalculateVatMethodParameterId = 1050;

        /// <summary>
        /// Wiele cen. Określa sposób wyboru ceny kontrahenta przy zakładaniu dokumentu oraz wymianie kontrahenta.
        /// </summary>
        public const int ContractorPrices = 1207;

        /// <summary>
        /// Naliczanie rabatu w pozycji dokumentu. Określa sposób obliczenia rabatu przy ustawianiu głównego towaru z listy
        /// </summary>
        public const int DiscountCountingInDocumentPositionParameterId = 1208;

        /// <summary>
        /// Wyliczanie terminu płatności (for sale documents)
        /// </summary>
        public const int SaleDocumentPaymentDeadlineCalculating = 1130;

        /// <summary>
        /// Wyliczanie terminu płatności (for purchase documents)
        /// </summary>
        public const int PurchaseDocumentPaymentDeadlineCalculating = 1173;

        /// <summary>
        /// Naliczanie metody rozrachunków
        /// </summary>
        public const int RegisterMethodCalculating = 1188;

        /// <summary>
        /// Metoda naliczania rabatu
        /// </summary>
        public const int DiscountCalculatingMetod = 1189;

        /// <summary>
        /// Domyślny typ ceny i rodzaj 
        /// </summary>
        public const int DefaultDocumentPriceTypeIdAndKind = 1100;


        /// <summary>
        /// Domyślna cena i rodzaj dla rachunków.
        /// </summary>
        public const int DefaultBillPriceIdAndKind = 1165;

        /// <summary>
        /// ZM. Zezwolenie na zmianę miary na pozycji
        /// </summary>
        public const int ChangeUnitOfMeasurementOnPosition = 1167;

        /// <summary>
        /// Zezwolenie na wystawianie wcześniejszych dokumentów
        /// </summary>
        public const int AllowIssuingOfEarlierDocuments = 1200;

        /// <summary>
        /// Zezwolenie na zmianę miary na pozycji towarów usługowych
        /// </summary>
        public const int ChangeUnitOfMeasurementOnServicePosition = 1206;

        /// <summary>
        /// Określa czy w panelu płatności na dokumentach handlowych mają być widoczne również przyciski przelew/inne/kasa.
        /// </summary>
        public const int ShowClassicPayments = 1287;
        /// <summary>
        /// Limit kwoty na rachunku gotówkowym(paragonie)
        /// </summary>
        public const int CashLimit = 1245;
        /// <summary>
        /// Ustawiona wartość parametru określa domyślny adres kontrahenta, aaktywne są dwie wartości parametru: 0 - domyślny adres kontrahenta, 1 - domyślny adres dostawy
        /// </summary>
        public const int DefaultDeliveryAddress = 2363;
        /// <summary>
        /// Dane rejestracyjne kontrahenta
        /// </summary>
        public const int ContractorDataVerificationSource = 1246;
        /// <summary>
        /// Maksymalna długość symbolu kontrahenta
        /// </summary>
        public const int MaxContractorShortcutLength = 1116;
        /// <summary>
        /// Zabezpieczenie dokumentów objętych zajęciem komorniczym.
        /// </summary>
        public const int ConfiscatedDocumentsProtection = 1112;
        /// <summary>
        /// Ostrzeżenie o fiskalizacji faktury zaliczkowej
        /// </summary>
        public const int AdvanceInvoiceFiscalizationWarning = 1248;
        /// <summary>
        /// Zabezpieczenie dokumentów zadekretowanych w FK
        /// </summary>
        public const int DecreedDocumentsInFKProtection = 1113;
        /// <summary>
        /// Możliwość edytowania wystawionego dokumentu
        /// </summary>
        public const int IssuedDocumentEditingPossibility = 1010;
        /// <summary>
        /// Numer rejestrowy BDO
        /// </summary>
        public const int BDORegistrationNumber = 2450;
        /// <summary>
        /// Marża od ceny czy narzut na cenie
        /// </summary>
        public const int MarginOrOverhead = 1169;
        /// <summary>
        /// Maksymalna długość symbolu towaru
        /// </summary>
        public const int MaxProductShortcutLength = 1117;
        /// <summary>
        /// Wyliczanie marży od ceny sprzedaży
        /// </summary>
        public const int CalculateMarginBasedOnSalePrice = 1170;
        /// <summary>
        /// Unikalność kodów pozycji (można będzie dodać tylko jeden towar do dokumentu)
        /// </summary>
        public const int BarcodeUniqueness = 1205;
        /// <summary>
        /// Domyślna wartość ilościowa miana (opakowania) na pozycji.
        /// </summary>
        public const int DefaultTiterOfQuantity = 1235;
        /// <summary>
        /// Podpowiadanie kursu waluty obcej
        /// </summary>
        public const int SuggestingForeignCurrencyRate = 1240;
        /// <summary>
        /// Dostęp do magazynów
        /// </summary>
        public const int WarehouseAcces = 2349;
        /// <summary>
        /// Czy po zatwierdzeniu dokumentu nastąpi lokalny zapis danych
        /// </summary>
        public const int SetDataRegistrationn = 1184;
        /// <summary>
        /// Automatyczna weryfikacja danych towaru
        /// </summary>
        public const int AutomaticProductDataValidation = 1103;
        /// <summary>
        /// Typ ceny paragonu
        /// </summary>
        public const int ReceiptPriceType = 1165;
        /// <summary>
        /// Typ ceny dokumentu
        /// </summary>
        public const int DocumentPriceType = 1100;
        /// <summary>
        /// Sposób numeracji dokumentów
        /// </summary>
        public const int DocumentNumerationKind = 1070;
        /// <summary>
        /// Zezwolenie na zmianę stawki VAT na pozycji
        /// </summary>
        public const int VatRateChangePermission = 1183;

        /// <summary>
        /// Sprawdzanie zdublowanych towarów
        /// </summary>
        public const int DoubleProductInfo = 1210;

        /// <summary>
        /// Has the same id, 2363, as DefaultDeliveryAddress, so both names read the same work
        /// parameter.
        /// </summary>
        public const int ContractorDefaultAddressInfo = 2363;

        /// <summary>
        /// Przeliczenie po zmianie wartości towaru
        /// </summary>
        public const int CalculationAfterProductValueChanged = 1185;
        /// <summary>
        /// Aktualizacja dokumentu podczas wprowadzania jako bufor
        /// </summary>
        public const int UpdateDocumentWhileEnteringInBuffer = 2454;
        /// <summary>
        /// Używanie Gtu dostępne z kartoteki
        /// </summary>
        public const int UseGukInCardindex = 2455;
        /// <summary>
        /// Wystawianie paragonu i faktury uproszczonej bez NIP
        /// </summary>
        public const int IssueReceiptAndInvoiceWithoutNip = 1241;
        /// <summary>
        /// Ids of the work parameters that control issuing an invoice to a receipt and the maximum
        /// value of a simplified invoice.
        /// </summary>
        public const int IssueInvoiceToReceipt = 1289;
        public const int MaxValueOfSimplifiedInvoice = 1288;
        /// <summary>
        /// Rodzaj komunikatu podczas przekroczenia limitu kontrahenta
        /// </summary>
        public const int TypeOfMessageWhenContractorLimitIsExceeded = 1111;
        /// <summary>
        /// Dodawanie towarów po kodzie EAN
        /// </summary>
        public const int AddProductsByBarCode = 2332;

        /// <summary>
        /// Sposób wyświatlania sprzedaży w spisie (dokumenty - pozycje)
        /// </summary>
        public const int SaleDocumentVisibilityType = 1281;

        /// <summary>
        /// Widoczność zamówień obcych w spisie (dokumenty - pozycje)
        /// </summary>
        public const int ForeignOrderVisibilityType = 1282;

        /// <summary>
        /// Sposób wyświatlania dokumentów magazynowych w spisie (dokumenty - pozycje)
        /// </summary>
        public const int InventoryDocumentVisibilityType = 1283;

        /// <summary>
        /// Sposób wyświatlania zakupu w spisie (dokumenty - pozycje)
        /// </summary>
        public const int PurchaseDocumentVisibilityType = 1284;

        /// <summary>
        /// Sposób przeliczania vatu podczas korekty
        /// </summary>
        public const int CorrectionTaxRecalculationType = 1135;

        /// <summary>
        /// Zmiana pozycji dokumentu w buforze
        /// </summary>
        public const int UpdatePositionsOfDocumentInBuffer = 1101;
        /// <summary>
        /// Ponowny wybór towaru. Zezwalaj na ponowny wybór towaru instniejącego w dokumencie
        /// </summary>
        public const int ArticleReselected = 1228;

        /// <summary>
        /// Data naliczenia ceny okresowej
        /// </summary>
        public const int DateOfPeriodicPrice = 1233;

        /// <summary>
        /// Rejestruj marżę do analizy niezarejestrowanych na zysk od artykułów sprzedanych i usług wykonanych
        /// </summary>
        public const int NonRegisteredArticlesSaleProfit = 1105;
        /// <summary>
        /// Aktualizuj ceny towarów na OO i Oe na podstawie OS
        /// </summary>
        public const int ApplyPeriodicPriceToForeignOrdersAndOffers = 1234;
        /// <summary>
        /// Zezwól na odświeżanie danych w Bazy danych Asystenta
        /// </summary>
        public const int AcceptRemoteBasUpdateRefresh = 2456;
        /// <summary>
        /// Faktury zaliczkowe z zamówienia obcego
        /// </summary>
        public const int AdvanceInvoiceProcess = 2460;
        /// <summary>
        /// Domyślny wpis w opisie faktury zaliczkowej
        /// </summary>
        public const int AdvanceInvoiceDescriptionType = 2461;
        /// <summary>
        /// Opis automatyczny faktury zaliczkowej
        /// </summary>
        public const int AdvanceInvoiceDefaultDescription = 2462;
        /// <summary>
        /// Parametr określa, czy kwota płatności na fakturze zaliczkowej będzie odejmowana.
        /// </summary>
        public const int AdvanceInvoicePaymentAmount = 2463; 
        /// <summary>
        /// Podział płatności na fakturze zaliczkowej
        /// </summary>
        public const int AdvanceInvoicePaymentBreakdown = 2464;
        /// <summary>
        /// Parametr określa czy dokumenty wystawiane, które spełnią wszystkie przesłane warunki dotyczące: pozycji dokumentu, płatności, 
        /// kontrahenta, rejestru ewidencji (RP, RS) powinny zostać wysłane automatycznie na KSeF.
        /// </summary>
        public const int KSeFGlobalAutoSend = 2470;

        /// <summary>
        /// Blokowanie wystawiania dokumentów z usługami marży
        /// </summary>
        public const int BlockDocumentIssueWithMarginServicePositions = 1224;

        /// <summary>
        /// Sprawdzanie ilości pozycji dokumentu z ilością dostępną w magazynie
        /// </summary>
        public const int WarehouseAdmissionQuantitiveValue = 1236;
        /// <summary>
        /// Uzaokrąglenie a precyzja cen towaru
        /// </summary>
        public const int PriceRoundingPrecision = 1168;
        /// <summary>
        /// Zezwolenie na zapis dokumentu zakupu spełniającego te same wymagania co dokument sprzedaży
        /// </summary>
        public const int TheSamePurchaseAsSaleRequirements = 1211;
        /// <summary>
        /// Zabezpieczenie zmiany statusu dla dokument sprz. z ustawionym nr KSeF 
        /// </summary>
        public const int KsefNumberStatusProtection = 2457;
        /// <summary>
        /// Pole Operacja w zakładce dokumentu Administracja    
        /// </summary>
        public const int KsefPurchaseDocImportedOperation = 2464;
        /// <summary>
        /// Numeracja automatycznie tworzonych zobowiązań
        /// </summary>
        public const int NumertionOfAutomaticallyCreatedObligations = 1182;
        /// <summary>
        /// Zabezpieczenie zmiany statusu dla dokumentów posiadających symbol w polu Numer zewnętrzny platformy 
        /// </summary>
        public const int ExternalPlatformNumberStatusProtection = 2458;
        /// <summary>
        /// Sposób tworzenia faktury
        /// </summary>
        public const int InvoiceCreationMethod = 2463;        
        /// <summary>
        /// Parametr określa czy w sytuacji, kiedy dla zamówienia obcego będzie wystawiana faktura zaliczkowa i na dokumencie faktury będzie wybrana pozycja z zamówienia obcego, 
        /// która z kolei będzie miała ilość obniżoną o ilość wystawioną w fakturze zaliczkowej, to czy wyświetli się komunikat, że ilość poniżej zera.
        /// </summary>        
        public const int InvoiceToForeignOrderProductQuantity = 1250;
        /// <summary>
        /// Procedury dla dokumentów sprzedaży
        /// </summary>
        public const int RunProceduresForSaleDocument = 1159;
        /// <summary>
        /// Procedury dla dokumentów zakupu
        /// </summary>
        public const int RunProceduresForPurchaseDocument = 1160;
        /// <summary>
        /// Procedury dla dokumentów magazynu
        /// </summary>
        public const int RunProceduresForInventoryDocument = 1161;
        /// <summary>
        /// Procedury dla dokumentów zamówień obcych
        /// </summary>
        public const int RunProceduresForForeignOrderDocument = 1216;

        /// <summary>
        /// Kopiowanie uwag ze źródłowego dokumentu (uwagi na dokumentach to nowsze opisy np. 'Opis dokumentu').
        /// </summary>
        public const int CopyDescriptionFromSourceDocument = 1204;
        /// <summary>
        /// Parametr 'Tryb aktualizacji faktur KSeF przed wysłaniem' spod kategorii 'KSeF'.
        /// </summary>
        public const int XmlKsefUpdateMode = 2481;
        /// <summary>
        /// Id of the parameter that decides whether foreign orders are created from completed
        /// offers.
        /// </summary>
        public const int ShouldCreateForeignOrdersFromCompletedOffers = 2482;
    }
}
