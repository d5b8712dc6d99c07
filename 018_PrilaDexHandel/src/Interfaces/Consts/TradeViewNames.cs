namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Nazwy widoków wykorzystywane do prezentacji modeli w interface 
    /// </summary>
    public static class TradeViewNames
    {
        #region Spisy

        /// <summary>
        /// Nazwa widoku karty kontrahenta
        /// </summary>
        public const string ContractorCardIndex = "Kontrahenci";
        /// <summary>
        /// Nazwa widoku karty towaru
        /// </summary>
        public const string ProductCardIndex = "Towary";
        /// <summary>
        /// Nazwa widoku karty zamówienia obcego
        /// </summary>
        public const string ForeignOrderCardIndex = "Zamówienia obce";
        /// <summary>
        /// Nazwa widoku karty zamówienia własnego
        /// </summary>
        public const string OwnOrderCardIndex = "Zamówienia własne";
        /// <summary>
        /// Nazwa widoku karty zakupu
        /// </summary>
        public const string PurchaseCardIndex = "Zakup";
        /// <summary>
        /// Nazwa widoku pozycji dokumentów zakupu
        /// </summary>
        public const string PurchasePositionsCardIndex = "Zakup - pozycje";

        /// <summary>
        /// Nazwa widoku karty sprzedaży
        /// </summary>
        public const string SaleCardIndex = "Sprzedaż";
        /// <summary>
        /// Nazwa widoku karty magazynu
        /// </summary>
        public const string InventoryCardIndex = "Magazyn";
        /// <summary>
        /// Nazwa widoku karty rezerwacji produktu
        /// </summary>
        public const string ReservationCardIndex = "Rezerwacje";
        /// <summary>
        /// Card index view for deliveries. Like the other card index values, this is a Polish
        /// display name that also serves as the stored view key, so changing the text makes
        /// previously saved layouts unreachable.
        /// </summary>
        public const string DeliveryCardIndex = "Dostawy";
        /// <summary>
        /// Nazwa widoku karty płatności
        /// </summary>
        public const string PaymentCardIndex = "Płatności";
        /// <summary>
        /// Card index view for periodic sale reports.
        /// </summary>
        public const string PeriodicSaleReportsCardIndex = "Raporty okresowe";
        /// <summary>
        /// Nazwa widoku karty nieprawidłowo zmigrowanych dokumentów
        /// </summary>
        public const string IncorrectlyMigratedDocumentsCardIndex = "Błędne dokumenty z Symfonia 2.0";

        /// <summary>
        /// Nazwa widoku karty listów przewozowych
        /// </summary>
        public const string WaybillsCardIndex = "Listy przewozowe";
        /// <summary>
        /// Nazwa widoku karty intrastat
        /// </summary>
        public const string IntrastatCardIndex = "Intrastat";

        /// <summary>
        /// Widok zbiorczy pozycji dokumentów sprzedaży
        /// </summary>
        public const string SalePostionsDocumentsCardIndex = "Sprzedaż - pozycje";
        /// <summary>
        /// Widok zbiorczy pozycji dokumentów magazynu
        /// </summary>
        public const string InventoryDocumentsPositionsCardIndexView = "Magazyn - pozycje";
        /// <summary>
        /// Widok zbiorczy pozycji dokumentów obcego zamówienia
        /// </summary>
        public const string ForeignOrderPostionsDocumentsCardIndex = "Zamówienia obce - pozycje";
        /// <summary>
        /// Widok zbiorczy pozycji dokumentów własnego zamówienia
        /// </summary>
        public const string OwnOrderPostionsDocumentsCardIndex = "Zamówienia własne - pozycje";
        /// <summary>
        /// Widok karty ofert
        /// </summary>
        public const string OffersCardIndex = "Oferty";
        /// <summary>
        /// Further card index names. Each doubles as a persisted key, so the exact text, including
        /// its spaces and diacritics, must not change.
        /// </summary>
        public const string PricesListCardIndex = "Cenniki";

        public const string VindicationCardIndex = "Windykacja";

        public const string SaleInvoiceTemplateCardIndex = "Propozycje faktur cyklicznych do wystawienia";

        public const string TemplateInvoiceCardIndex = "Wzorce faktur cyklicznych";

        public const string KSeFSendingHistory = "Historia wysyłki";

        /// <summary>
        /// Unlike the other view names this key is not Polish text, so it does not follow the
        /// display-name pattern.
        /// </summary>
        public const string HmOffersCardIndex = "HmOffers";

        public const string ChangeHistoryCardIndex = "Historia zmian";
        /// <summary>
        /// Widok karty oddziałów KSeF
        /// </summary>
        public const string KSeFDepartmentsCardIndex = "Oddziały KSeF";
        #endregion  

        // Proste widoki 'bez spisu' używane do obslugi SaveView
        #region Widoki bez spisu

        /// <summary>
        /// Widok "bez spisu" Kontrahent
        /// </summary>
        public const string ContractorDetails = "Kontrahent";
        /// <summary>
        /// Widok "bez spisu" Towar
        /// </summary>
        public const string ProductDetails = "Towar";

        // Kody widoków używane do zapisu układu widoku oraz ustawień linii widoku.

        /// <summary>
        /// Kod widoku dokumentu sprzedaży
        /// </summary>
        public const string SaleDocument = "Dokument sprzedaży";
        /// <summary>
        /// Kod widoku dokumnetu zakupu
        /// </summary>
        public const string PurchaseDocument = "Dokument zakupu";
        /// <summary>
        /// Kod widoku dokumnetu obcego zamówienia
        /// </summary>
        public const string ForeignOrderDocument = "Zamówienie obce";
        /// <summary>
        /// Kod widoku dokumnetu własnego zamówienia
        /// </summary>
        public const string OwnOrderDocument = "Zamówienie własne";
        /// <summary>
        /// Kod widoku dokumnetu magazynu
        /// </summary>
        public const string InventoryDocument = "Dokument magazynowy";
        /// <summary>
        /// Kod widoku dokumnetu rezerwacji
        /// </summary>
        public const string ReservationDocument = "Rezerwacja";
        /// <summary>
        /// Kod widoku dokumnetu dostawy
        /// </summary>
        public const string DeliveryDocument = "Dokument dostawy";
        /// <summary>
        /// Kod widoku dokumnetu płatności
        /// </summary>
        public const string PaymentDocument = "Dokument płatności";
        /// <summary>
        /// Import kursów walut
        /// </summary>
        public const string ImportExchangeRates = "Import kursów walutowych";
        /// <summary>
        /// Kod widoku dokumentu listu przewozowego
        /// </summary>
        public const string WaybillDocument = "List przewozowy";
        /// <summary>
        /// Kod widoku rejestru realizacji zamówień
        /// </summary>
        public const string ReleaseState = "Stan realizacji";
        /// <summary>
        /// Kod widoku grupy cen towaru
        /// </summary>
        public const string PricesDetails = "Cennik";
        /// <summary>
        /// Kod widoku wersji zamówienia obcego
        /// </summary>
        public const string ForeignOrderVersions = "Wersje zamówienia obcego";

        /// <summary>
        /// Key for the offer document view, used for saving its layout and line settings in the
        /// same way as the other document view codes.
        /// </summary>
        public const string OfferDocument = "Oferta";

        #endregion
    }
}
