namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Stałe przechowujące nazwy pól z danych pozycji dokumentów
    /// </summary>
    public static class FieldName
    {
        #region Pola cash

        /// <summary>
        /// Produkt
        /// </summary>
        public const string Product = "Product";

        /// <summary>
        /// Elementy zestawu
        /// </summary>
        public const string SetElements = "SetElements";

        /// <summary>
        /// Element zestawu pozycji dokumentu handlowego
        /// </summary>
        public const string SetElement = "SetElement";

        /// <summary>
        /// Identyfikator produktu
        /// </summary>
        public const string ProductId = "ProductId";

        /// <summary>
        /// Identyfikator produktu, którego ten produkt jest elementem
        /// </summary>
        public const string ProductPartId = "ProductPartId";

        /// <summary>
        /// Ilość produktu w docelowym opakowaniu
        /// </summary>
        public const string Amount = "Amount";

        /// <summary>
        /// Symbol docelowego opakowania
        /// </summary>
        public const string UnitOfMeasure = "UnitOfMeasure";

        /// <summary>
        /// Identyfikator
        /// </summary>
        public const string Id = "Id";

        /// <summary>
        /// Guid
        /// </summary>
        public const string Guid = "Guid";

        /// <summary>
        /// Skrót
        /// </summary>
        public const string Shortcut = "Shortcut";

        /// <summary>
        /// Opis
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// Key for the id of the product package chosen on a position; it pairs with
        /// ProductPackages, which holds the packages that can be chosen.
        /// </summary>
        public const string PackageId = "PackageId";

        /// <summary>
        /// Kolekcja opakowań produktu
        /// </summary>
        public const string ProductPackages = "ProductPackages";

        /// <summary>
        /// Kolekcja pozycji dokumentu handlowego
        /// </summary>
        public const string DocumentPositions = "DocumentPositions";

        /// <summary>
        /// Keys for collections and nested data held on a trade document. The values are compared
        /// as plain strings, so renaming one breaks every lookup that uses the old text.
        /// </summary>
        public const string ContractorData = "ContractorData";
        public const string VatRates = "VatRates";
        public const string RelatedElements = "RelatedElements";
        public const string RefundableDeposits = "RefundableDeposits";
        public const string Attachments = "Attachments";

        /// <summary>
        /// Keys that name parts of the document editor layout, not data fields.
        /// </summary>
        public const string TabSection = "TabSection";
        public const string PositionsTab = "PositionsTab";

        /// <summary>
        /// Keys that tell the position kinds apart, one for each document family. They must stay
        /// distinct because the value is the only thing that separates one kind from another.
        /// </summary>
        public const string SalePosition = "SalePosition";
        public const string InventoryPosition = "InventoryPosition";
        public const string ForeignOrderPosition = "ForeignOrderPosition";
        public const string BasePosition = "BasePosition";
        public const string PurchasePosition = "PurchasePosition";
        public const string OfferPosition = "OfferPosition";

        /// <summary>
        /// Zwrotny depozyt
        /// </summary>
        public const string RefundableDeposit = "RefundableDeposit";

        /// <summary>
        /// Opakowanie produktu
        /// </summary>
        public const string ProductPackage = "ProductPackage";

        /// <summary>
        /// Rabat
        /// </summary>
        public const string Discount = "Discount";

        /// <summary>
        /// Rodzaj rabatu
        /// </summary>
        public const string DiscountKind = "DiscountKind";

        /// <summary>
        /// Sposób rozchodowania
        /// </summary>
        public const string InventoryDocumentIssueMode = "InventoryDocumentIssueMode";

        /// <summary>
        /// Liczba jednostek zakupu
        /// </summary>
        public const string Count = "Count";

        /// <summary>
        /// Liczba jednostek magazynowych
        /// </summary>
        public const string Quantity = "Quantity";

        /// <summary>
        /// Id noda osadzonego w drzewie
        /// </summary>
        public const string NodeId = "NodeId";

        /// <summary>
        /// Identyfikator nadrzędnego produktu
        /// </summary>
        public const string ParentId = "ParentId";
        /// <summary>
        /// Key for the part of a position's quantity that is held by a reservation.
        /// </summary>
        public const string ReservedQuantity = "ReservedQuantity";

        /// <summary>
        /// Kod pozycji
        /// </summary>
        public const string BarCode = "BarCode";

        /// <summary>
        /// Keys used when a foreign order position is split. The count key holds how many items
        /// remain once the split is done.
        /// </summary>
        public const string  ForeignOrderPositionDivision = "ForeignOrderPositionDivision";

        public const string NumberOfItemsAfterSplit = "NumberOfItemsAfterSplit";

        /// <summary>
        /// Pole wykorzystywane wyłącznie w hm do migracji dokumentów zapisanych na Symfonia2.0
        /// </summary>
        public const string GuidKsef = nameof(GuidKsef);
        /// <summary>
        /// Kod dokumentu (form code) wykorzystywane wyłącznie w hm do migracji dokumentów zapisanych na Symfonia 2.0 
        /// </summary>
        public const string Code = nameof(Code);
        /// <summary>
        /// Numer KSeF wykorzystywane wyłącznie w hm do migracji dokumentów zapisanych na Symfonia 2.0
        /// </summary>
        public const string NumberKsef = nameof(NumberKsef);
        #endregion
    }
}
