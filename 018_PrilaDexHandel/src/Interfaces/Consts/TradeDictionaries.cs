/*
 * Holds dictionary names as string constants; the class supplies fixed keys and has no state or
 * behavior. Every value is a literal that matches its identifier. Unlike TableNames, the strings
 * are not built with nameof, so renaming a constant leaves its value unchanged and the two can
 * drift apart.
 */
namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Stałe przechowujące nazwy słowników
    /// </summary>
    public static class TradeDictionaries
    {
        /// <summary>
        /// VatRates has the same text as FieldName.VatRates. They are separate literals, so
        /// changing one does not change the other.
        /// </summary>
        public const string VatRates = "VatRates";
        public const string SaleDocumentDescriptions = "SaleDocumentDescriptions";
        public const string SaleDocumentCorrectionDescriptions = "SaleDocumentCorrectionDescriptions";
        public const string ForeignOrderDocumentDescriptions = "ForeignOrderDocumentDescriptions";
        public const string InventoryDocumentDescriptions = "InventoryDocumentDescriptions";
        public const string VatRegisters = "VatRegisters";
        public const string PurchaseVatRegisters = "PurchaseVatRegisters";
        /// <summary>
        /// PurchaseVatRegistersWithRates and VatRegistersWithRates are separate keys from
        /// PurchaseVatRegisters and VatRegisters. The suffix is part of the string, so a caller
        /// must use the exact name.
        /// </summary>
        public const string PurchaseVatRegistersWithRates = "PurchaseVatRegistersWithRates";
        public const string VatRegistersWithRates = "VatRegistersWithRates";
        /// <summary>
        /// KatalogTw keeps its mixed spelling as the literal value, so any code that matches on it
        /// must use the same text.
        /// </summary>
        public const string KatalogTw = "KatalogTw";
        public const string SaleDocumentCatalog = "SaleDocumentCatalog";
        public const string InventoryDocumentCatalog = "InventoryDocumentCatalog";
        public const string ForeignOrderDocumentCatalog = "ForeignOrderDocumentCatalog";
        public const string ExchangeRates = "ExchangeRates";
        public const string ProductPostingParameter = "ProductPostingParameter";
        public const string Currency = "Currency";
        /// <summary>
        /// CurrencyWithPercent is its own key, distinct from Currency.
        /// </summary>
        public const string CurrencyWithPercent = "CurrencyWithPercent";
        public const string ProductKinds = "ProductKinds";
        public const string SaleDocumentKinds = "SaleDocumentKinds";
        public const string DocumentNumerations = "DocumentNumerations";
        public const string InventoryDocumentTypes = "InventoryDocumentTypes";
        public const string SaleDocumentTypes = "SaleDocumentTypes";
        public const string PurchaseDocumentTypes = "PurchaseDocumentTypes";
        public const string ForeignOrderDocumentTypes = "ForeignOrderDocumentTypes";
        public const string OfferDocumentTypes = "OfferDocumentTypes";
        public const string Inventories = "Inventories";
        public const string Departments = "Departments";
        public const string PaymentRegistries = "PaymentRegistries";
        public const string ForeignOrderDocumentKinds = "ForeignOrderDocumentKinds";
        public const string InventoryDocumentKinds = "InventoryDocumentKinds";
        public const string PurchaseDocumentKinds = "PurchaseDocumentKinds";
        /// <summary>
        /// OfferDocumentKinds has the same text as TableNames.OfferDocumentKinds, although there
        /// the value comes from nameof and here from a literal.
        /// </summary>
        public const string OfferDocumentKinds = "OfferDocumentKinds";
        public const string PurchaseDocumentCatalog = "PurchaseDocumentCatalog";
        public const string OfferDocumentCatalog = "OfferDocumentCatalog";
        public const string SaleAccountingPattern = "SaleAccountingPattern";
        public const string InventoryAccountingPattern = "InventoryAccountingPattern";
        public const string PurchaseAccountingPattern = "PurchaseAccountingPattern";
        public const string AddressesCatalog = "AddressesCatalog";
        public const string UnitTypes = "UnitTypes";
        public const string DeliveryTemplateKinds = "DeliveryTemplateKinds";
        public const string PriceRoundings = "PriceRoundings";
        public const string SalePriceTranslations = "SalePriceTranslations";
        public const string ProductTypes = "ProductTypes";
        public const string FiscalNameKinds = "FiscalNameKinds";
        public const string DocumentBaseTypes = "DocumentBaseTypes";
        public const string DocumentTemplates = "DocumentTemplates";
        public const string ReservationTypes = "ReservationTypes";
        public const string CorrectionTypes = "CorrectionTypes";
        public const string RegisterMethods = "RegisterMethods";
        public const string CalculateVatMethods = "CalculateVatMethods";
        public const string UnitsOfMeasure = "UnitsOfMeasure";
        /// <summary>
        /// DiscountKind matches FieldName.DiscountKind in text, but the two are kept as separate
        /// constants.
        /// </summary>
        public const string DiscountKind = "DiscountKind";
        /// <summary>
        /// DepartmentPaymentRegistries and CurrentUserPaymentRegistries are distinct keys from
        /// PaymentRegistries, each a full string on its own.
        /// </summary>
        public const string DepartmentPaymentRegistries = "DepartmentPaymentRegistries";
        public const string CurrentUserPaymentRegistries = "CurrentUserPaymentRegistries";
        public const string AdvanceInvoiceDescriptionType = "AdvanceInvoiceDescriptionType";
        public const string AdvanceInvoicePaymentAmount = "AdvanceInvoicePaymentAmount";
        public const string AdvanceInvoicePaymentBreakdown = "AdvanceInvoicePaymentBreakdown";
        public const string InventoryRegisters = "InventoryRegisters";
        public const string DeliveryPositions = "DeliveryPositions";
        public const string ForeignCodes = "ForeignCodes";
        public const string IntrastatCountries = "IntrastatCountries";
        /// <summary>
        /// InventoryDocumentIssueMode has the same text as the constant of that name in FieldName
        /// and in ResultValueKeys. All three compare equal as strings while remaining independent
        /// declarations.
        /// </summary>
        public const string InventoryDocumentIssueMode = "InventoryDocumentIssueMode";
        public const string InvoiceTemplateInterval = "InvoiceTemplateInterval";
        public const string InvoiceTemplateEmailSendingOption = "InvoiceTemplateEmailSendingOption";
        public const string RecurringInvoiceDictionary = "RecurringInvoiceDictionary";
        public const string ContractorBankAccounts = "ContractorBankAccounts";
        public const string OfferDocumentTags = "OfferDocumentTags";
        public const string OfferDocumentStatuses = "OfferDocumentStatuses";
        /// <summary>
        /// The last entry follows the same rule as the rest: its value is the identifier spelled
        /// out as a literal.
        /// </summary>
        public const string BonusCorrectionDocumentTypes = "BonusCorrectionDocumentTypes";
    }

}
