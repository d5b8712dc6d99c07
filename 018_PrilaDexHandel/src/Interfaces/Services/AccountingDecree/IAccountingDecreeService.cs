namespace PrilaDex.Handel.Interfaces.Services.AccountingDecree
{
    using PrilaDex.Handel.Interfaces.DTO.AccountingDecree;

    /// <summary>
    /// Each method returns the accounting entries for one document kind; the document id must
    /// belong to that kind, since the id space is not shared.
    /// </summary>
    public interface IAccountingDecreeService
    {
        /// <summary>
        /// Dzialanie skrotowe na sprzedazy - Przejdz do dekretu
        /// </summary>
        /// <param name="id">Id dokumentu</param>
        System.Collections.Generic.List<AccountingEntryDTO> GetEntriesForSaleDocument(int id);

        /// <summary>
        /// Dzialanie skrotowe na zakupie - Przejdz do dekretu
        /// </summary>
        /// <param name="id">Id dokumentu</param>
        System.Collections.Generic.List<AccountingEntryDTO> GetEntriesForPurchaseDocument(int id);

        /// <summary>
        /// Dzialanie skrotowe na inwentaryzacjach - Przejdz do dekretu
        /// </summary>
        /// <param name="id">Id dokumentu</param>
        System.Collections.Generic.List<AccountingEntryDTO> GetEntriesForInventoryDocument(int id);
    }
}
