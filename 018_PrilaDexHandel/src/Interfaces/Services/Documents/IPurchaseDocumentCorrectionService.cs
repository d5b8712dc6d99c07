using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis obsługi korekty dokumentu Poz, skorzystaj z niego, aby zachować pełną funkcjonalność 
    /// dokumentu korekty. Inne serwisy powodują utratę 
    /// wartości atrybutu KorektaDokReferencja.
    /// </summary>
    public interface IPurchaseDocumentCorrectionService
    {
        /// <summary>
        /// Generuje i otwiera dokument korekty, jeżeli doc jest dokumentem korygowanym. 
        /// W przeciwnym razie zwraca <see cref="CardIndexViewOpenResult"/> z IsOpened = false.
        /// </summary>
        /// <param name="docId">Id dowolnego dokumentu Poz.</param>
        /// <returns>Wynik otwarcia korekty.</returns>
        CardIndexViewOpenResult OpenCorrectionDoc(int docId);
    }
}
