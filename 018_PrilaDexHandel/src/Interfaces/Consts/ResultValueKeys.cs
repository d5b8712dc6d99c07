namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Statyczna klasa z definicjami wartości dla parametrów zwrotnych.
    /// </summary>
    public static class ResultValueKeys
    {
        #region Klucze wspólne

        /// <summary>
        /// Określa, czy schowek jest pusty
        /// </summary>
        public const string IsClipboardEmpty = nameof(IsClipboardEmpty);

        #endregion

        #region HasNote
        /// <summary>
        /// Określa, czy istnieje przypisane powiadomienie
        /// </summary>
        public const string HasNote = nameof(HasNote);
        #endregion

        /// <summary>
        /// Kolekcja powiązanych pozycji zamówienia obcego
        /// </summary>
        public const string RelatedForeignOrderPositions = nameof(RelatedForeignOrderPositions);

        /// <summary>
        /// Result keys for the product line and the issue mode. InventoryDocumentIssueMode has the
        /// same text as the FieldName and TradeDictionaries constants of that name, so the three
        /// can be used interchangeably by string.
        /// </summary>
        public const string ProductLine = nameof(ProductLine);
        public const string InventoryDocumentIssueMode = "InventoryDocumentIssueMode";
        /// <summary>
        /// Określa, czy typ dokumentu jest typem dokumentu KSeF.
        /// </summary>
        public const string IsKsefDocumentType = nameof(IsKsefDocumentType);
        /// <summary>
        /// Result key carrying the department a document starts with.
        /// </summary>
        public const string InitialDepartmentId = nameof(InitialDepartmentId);
    }
}
