using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis IORec na potrzeby NX
    /// </summary>
    public interface IIORecService
    {
        /// <summary>
        /// Zmodyfikowana metoda pozwalająca na przesłanie pełnego dokumentu (nagłówek + pozycje)
        /// </summary>
        /// <param name="document">Zmodyfikowany dokument obcy <see cref="SaleDocument"/></param>
        /// <param name="operationArgs">Informacja na jaki operacji wykonywany jest <see cref="ExecuteOperationArgs"/></param>
        /// <param name="nOptimization">
        /// Przeznaczenie właściwej wartość:
        /// 1 - FK, 
        /// 2 - Import POS,
        /// Pozostałe 3, 4, 5 - zarezerwowane przez PL,
        /// 100+ - zarezerwowane przez Sage
        /// </param>
        /// <returns>Id zapisanego dokumentu</returns>
        int Save_SaleDocument(SaleDocument document, ExecuteOperationArgs operationArgs, int nOptimization = 0);

        /// <summary>
        /// Modyfikacja metody Save dla dokumentu zamowienia obcego
        /// </summary>
        /// <param name="document">Zmodyfikowany dokument obcy <see cref="SaleDocument"/></param>
        /// <param name="operationArgs">Informacja na jaki operacji wykonywany jest <see cref="ExecuteOperationArgs"/></param>
        /// <param name="nOptimization">
        /// Przeznaczenie właściwej wartość:
        /// 1 - FK, 
        /// 2 - Import POS,
        /// Pozostałe 3, 4, 5 - zarezerwowane przez PL,
        /// 100+ - zarezerwowane przez Sage
        /// </param>
        /// <returns>Id zapisanego dokumentu</returns>
        int Save_ForeignOrderDocument(ForeignOrderDocument document, ExecuteOperationArgs operationArgs, int nOptimization = 0);

        /// <summary>
        /// Zmodyfikowana metoda pozwalająca na przesłanie pełnego dokumentu (nagłówek + pozycje) do bufora dokumentów
        /// </summary>
        /// <param name="document">Zmodyfikowany dokument obcy <see cref="SaleDocument"/></param>
        /// <returns>Id zapisanego dokumentu</returns>
        int Save_SaleDocumentBuffor(SaleDocument document);

        /// <summary>
        /// Zmodyfikowana metoda pozwalająca na przesłanie pełnego dokumentu (nagłówek + pozycje) do bufora dokumentów z dostępem do niestandardowych pól
        /// Metoda zwraca Id dodanego dokumentu lub błąd.
        /// </summary>
        /// <param name="document">Zmodyfikowany dokument obcy <see cref="SaleDocument"/></param>
        /// <returns>Id zapisanego dokumentu</returns>
        int Save_SaleDocumentBufforCustomFields(SaleDocument document);
    }
}
