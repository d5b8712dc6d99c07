using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Price and value calculations for the positions of a warehouse document, plus the footer
    /// totals of that document.
    /// </summary>
    public interface IInventoryPositionCalculationService
    {
        /// <summary>
        /// Takes the document as well as the position, so the value can depend on settings held by
        /// the document.
        /// </summary>
        void RecalculateValue(InventoryDocument doc, InventoryPosition pos);

        /// <summary>
        /// Works the other way round from RecalculateValue: the price is derived from the current
        /// value.
        /// </summary>
        void RecalculatePrice(InventoryDocument doc, InventoryPosition pos);

        /// <summary>
        /// Sets the starting price of a position from the document context.
        /// </summary>
        void InitPrice(InventoryDocument doc, InventoryPosition pos);

        /// <summary>
        /// Works from the position alone, with no document passed in.
        /// </summary>
        void CalculateValue(InventoryPosition pos);

        /// <summary>
        /// Refreshes the document footer; call it after position changes so the totals match the
        /// positions.
        /// </summary>
        void UpdateInventoryDocumentFooter(InventoryDocument doc);

        /// <summary>
        /// Przelicza cenę i wartość pozycji na podstawie podanego dokumentu i pozycji.
        /// </summary>
        /// <param name="doc">Dokument zawierajacy pozycje</param>
        /// <param name="pos">Pozycja do przeliczenia</param>
        void CalculatePriceAndValue(InventoryDocument doc, InventoryPosition pos);

        /// <summary>
        /// Przelicza cenę jednostkową przy zmianie ilości w różnych jednostkach miary uwzględniająć waluty.
        /// </summary>
        /// <param name="pos">Aktualnie edytowana pozycja.</param>
        /// <param name="newConversionUoM">Nowa wartość ilości względem jednostki miary wiodącej.</param>
        /// <param name="previouslyConversionUoM">Poprzednia wartość ilości względem jednostki miary wiodącej.</param>
        void CalculatePriceAfterUnitOfMeasurementChanged(InventoryPosition pos, decimal newConversionUoM, decimal? previouslyConversionUoM = null);
    }
}
