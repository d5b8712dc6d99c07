using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis obsługi korekty dokumentu Wz, skorzystaj z niego, aby zachować pełną funkcjonalność dokumentu korekty.
    /// Inne serwisy powodują utratę wartości atrybutu KorektaDokReferencja.
    /// </summary>
    public interface IInventoryDocumentCorrectionService
    {
        /// <summary>
        /// Generuje i otwiera dokument korekty, jeżeli doc jest dokumentem korygowanym. 
        /// W przeciwnym razie zwraca <see cref="CardIndexViewOpenResult"/> z IsOpened = false.
        /// </summary>
        /// <param name="doc">Dowolny dokument Wz.</param>
        /// <returns>Wynik otwarcia korekty.</returns>
        CardIndexViewOpenResult OpenCorrectionDoc(InventoryDocument doc);
    }
}
