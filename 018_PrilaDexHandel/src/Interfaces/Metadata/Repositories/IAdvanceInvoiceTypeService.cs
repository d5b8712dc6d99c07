namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    /// <summary>
    /// Works out the advance invoice type from the foreign order.
    /// </summary>
    public interface IAdvanceInvoiceTypeService
    {
        /// <summary>
        /// Metoda wyliczania typu faktury zaliczkowej na podstawie typu zamówienia zagranicznego. Tylko dla faktury zaliczkowej
        /// </summary>
        string GetAdvanceInvoiceTypeFromForeignOrderType(int documentId, short baseType, bool getFinal);
    }
}
