namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    /// <summary>
    /// Foreign codes on positions.
    /// </summary>
    public interface IForeignCodeService
    {
        /// <summary>
        /// Clears them for every position.
        /// </summary>
        void ClearPositionForeignCodes(BaseDocument doc);

        /// <summary>
        /// Should be checked before AddNewForeignCode is called.
        /// </summary>
        bool CanAddNewForeignCode(PurchaseDocument doc, PurchasePosition pos);

        /// <summary>
        /// Inventory variant.
        /// </summary>
        bool CanAddNewForeignCode(InventoryDocument doc, InventoryPosition pos);

        /// <summary>
        /// Metoda do uzupełnienia kodów zewnętrznych towaru, w przypadku zakupów dodatkowo wypełnione jest pole
        /// nazwy towaru obcego (jesli tak zadeklarowano w konfiguracji)
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="pos">Pozycja dokumentu</param>
        /// <returns>Prawda, jeśli nowy kod został dodany</returns>
        bool AddNewForeignCode(PurchaseDocument doc, PurchasePosition pos);

        /// <summary>
        /// Inventory variant; true when a code was added.
        /// </summary>
        bool AddNewForeignCode(InventoryDocument doc, InventoryPosition pos);
    }
}
