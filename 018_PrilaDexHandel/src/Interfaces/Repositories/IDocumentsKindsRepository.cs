using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    /// <summary>
    /// Repozytorium rodzajów dokumentów
    /// </summary>
    public interface IDocumentsKindsRepository
    {
        /// <summary>
        /// Zwraca rodzaj dokumentu sprzedaży po Id
        /// </summary>
        /// <param name="Id">Id rodzaju dokumentu sprzedaży</param>
        /// <returns>Rodzaj dokumentu sprzedaży</returns>
        SaleDocumentKind GetDocumentKindForSaleDocument(int Id);
        /// <summary>
        /// Zwraca rodzaj zamówienia obcego po Id
        /// </summary>
        /// <param name="Id">Id rodzaju zamówienia obcego</param>
        /// <returns>Rodzaj zamówienia obcego</returns>
        ForeignOrderDocumentKind GetDocumentKindForOrderDocument(int Id);
        /// <summary>
        /// Zwraca rodzaj dokumentu magazynowego po Id
        /// </summary>
        /// <param name="Id">Id rodzaju dokumentu magazynowego</param>
        /// <returns>Rodzaj dokumentu magazynowego</returns>
        InventoryDocumentKind GetDocumentKindForInventoryDocument(int Id);
        /// <summary>
        /// Zwraca rodzaj dokumentu zakupu
        /// </summary>
        /// <param name="Id">Id rodzaju dokumentu zakupu</param>
        /// <returns>Rodzaj dokumentu zakupu</returns>
        PurchaseDocumentKind GetDocumentKindForPurchaseDocument(int Id);
    }
}
