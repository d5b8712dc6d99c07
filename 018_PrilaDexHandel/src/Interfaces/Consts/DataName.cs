namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Nazwy elementów słownika danych
    /// </summary>
    public static class DataName
    {
        /// <summary>
        /// Kontrahent
        /// </summary>
        public const string Contractor = "Contractor";

        /// <summary>
        /// Data dictionary element names; these strings are lookup keys, so renaming a value breaks
        /// existing references.
        /// </summary>
        public const string Product = "Product";

        /// <summary>
        /// Key for the price types element.
        /// </summary>
        public const string PriceTypes = "PriceTypes";

        /// <summary>
        /// Key for the warehouse stocks element.
        /// </summary>
        public const string WarehouseStocks = "WarehouseStocks";

        /// <summary>
        /// Cena zakupu
        /// </summary>
        public const string BuyPriceTag = "BuyPrice";

        /// <summary>
        /// Keys for the base document element and its trade and sale variants.
        /// </summary>
        public const string BaseDocument = "BaseDocument";

        public const string TradeBaseDocument = "TradeBaseDocument";

        public const string SaleBaseDocument = "SaleBaseDocument";

        /// <summary>
        /// Dokument sprzedaży
        /// </summary>
        public const string SaleDocument = "SaleDocument";

        /// <summary>
        /// Pozycja dokumentu sprzedaży
        /// </summary>
        public const string SalePosition = "SalePosition";

        /// <summary>
        /// Key for the base position detail element.
        /// </summary>
        public const string BasePositionDetail = "BasePositionDetail";

        /// <summary>
        /// Dokument zamówienia wewnętrznego.
        /// </summary>
        public const string OwnOrdersDocument = "OwnOrdersDocument";

        /// <summary>
        /// Dokument zamówienia zagranicznego.
        /// </summary>
        public const string ForeignOrderDocument = "ForeignOrderDocument";

        /// <summary>
        /// Pozycja dokumentu zamówienia zagranicznego.
        /// </summary>
        public const string ForeignOrderPosition = "ForeignOrderPosition";

        /// <summary>
        /// Dokument na inventory
        /// </summary>
        public const string InventoryDocument = "InventoryDocument";

        /// <summary>
        /// Pozycja na dokumencie inventory
        /// </summary>
        public const string InventoryPosition = "InventoryPosition";

		/// <summary>
		/// Lista towarów. Zbiór rozszerzony.
		/// </summary>
		public const string ProductsShort2 = "ProductsShort2";

        /// <summary>
        /// Key for the release state element.
        /// </summary>
        public const string ReleaseState = "ReleaseState";

        /// <summary>
        /// Keys for the advance invoice parameter elements.
        /// </summary>
        public const string AdvanceInvoiceParameters = "AdvanceInvoiceParameters";

        public const string AdvanceInvoiceParametersBase = "AdvanceInvoiceParametersBase";

        public const string AdvanceInvoiceCorrectionParameters = "AdvanceInvoiceCorrectionParameters";

        /// <summary>
        /// Key for the foreign order versions element.
        /// </summary>
        public const string ForeignOrderVersions = "ForeignOrderVersions";

        public const string AdvanceInvoiceSettlement = "AdvanceInvoiceSettlement";

        /// <summary>
        /// Key for the create invoice template element.
        /// </summary>
        public const string CreateInvoiceTemplate = "CreateInvoiceTemplate";

        /// <summary>
        /// Dostawa
        /// </summary>
        public const string Delivery = "Delivery";

        /// <summary>
        /// Metadane dla rezerwacji dla ProductDelivery.
        /// </summary>
        public const string ReservationDelivery = "ReservationDelivery";

        /// <summary>
        /// Metadane dla Zdjęcia z magazynu.
        /// </summary>
        public const string ReleaseDelivery = "ReleaseDelivery";

        /// <summary>
        /// Keys for delivery-related elements.
        /// </summary>
        public const string ProductDelivery = "ProductDelivery";

        public const string PositionDeliveryDetail = "PositionDeliveryDetail";

        /// <summary>
        /// Keys for purchase documents and their positions.
        /// </summary>
        public const string PurchaseDocument = "PurchaseDocument";

        public const string PurchasePosition = "PurchasePosition";

        /// <summary>Dokument ofertowania.</summary>
        public const string OfferDocument = "OfferDocument";

        /// <summary>Pozycja dokumentu ofertowania.</summary>
        public const string OfferPosition = "OfferPosition";

        /// <summary>
        /// Keys for product packages and price history.
        /// </summary>
        public const string ProductPackages = "ProductPackages";
        public const string PriceHistory = "PriceHistory";

        /// <summary>Zbiór danych dla powiązanych podmiotów dla eArchiwizacji KSeF.</summary>
        public const string KsefRelatedParties = "KsefRelatedParties";
    }
}
