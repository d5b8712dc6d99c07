namespace PrilaDex.Handel.Interfaces.Repositories
{
    /// <summary>
    /// Selects the document family for the numbering checks. The explicit values 0 to 4 may be
    /// stored or passed on, so do not renumber existing members.
    /// </summary>
    public enum TypeOfDocument
    {
        /// <summary>
        /// Zero is the default value, so an uninitialised TypeOfDocument means a sale document.
        /// </summary>
        SaleDocument = 0,
        ForeignOrder = 1,
        InventoryDocument = 2,
        PurchaseDocument = 3,
        OfferDocument = 4,
        /// <summary>A trade document of the DK table (sale or purchase), checked as a sale document is.</summary>
        Document = SaleDocument,
    }
}
