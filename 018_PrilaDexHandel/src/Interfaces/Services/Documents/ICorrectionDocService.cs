namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System.Collections.Generic;
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    /// <summary>
    /// Serwis dokumentow korygujących
    /// </summary>
    public interface ICorrectionDocService
    {
        /// <summary>
        /// Otwiera dokument korekty
        /// </summary>
        /// <param name="args">Argumenty operacji</param>
        /// <returns>Rezultat operacji</returns>
        OperationResult OpenCorrectionDoc(ExecuteOperationArgs args);

        /// <summary>
        /// Sprawdza czy istnieją dokumenty powiązane z dokumentem o podanym ID zatwierdzone w buforze
        /// </summary>
        /// <param name="docId">Id dokumentu</param>
        /// <returns>Wartość logiczna określająca czy dokumenty zostały zatwierdzone</returns>
        bool HasRelatedPublishedDocsInBuffer(int docId);

        /// <summary>
        /// Dodaje korektę pozycji wiersza w walucie
        /// </summary>
        /// <param name="doc">Dokument korygujący</param>
        /// <param name="positons">Wiersze pozycji referencyjnych</param>
        /// <param name="oldCurrencyRate">Kurs waluty skorygowanego dokumentu</param>
        /// <param name="args">Argumenty operacji</param>
        /// <returns>Rezultat operacji</returns>
        OperationResult AddCurrencyCorrectionPositions(SaleDocument doc, IList<SalePositionLight> positons, decimal oldCurrencyRate, ExecuteOperationArgs args);

        /// <summary>
        /// Tworzy korektę pozycji na podstawie wartości wiersza pozycji
        /// </summary>
        /// <param name="doc">Dokument korygujący</param>
        /// <param name="selectedPosition">Wybrana pozcyca dokumentu</param>
        /// <param name="offset">Korekta wartości pozycji</param>
        /// <returns>Utworzony wiersz korekty</returns>
        SalePositionLight CreateCorrectionPosition(SaleDocument doc, SalePositionLight selectedPosition, int offset = 0);

        /// <summary>
        /// Sprawdza czy zostały wykonane korekty dla wiersza waluty w dokumencie
        /// </summary>
        /// <param name="originalDocId">Id dokumentu korygowanego</param>
        /// <param name="exchangeRate">Wartość kursu waluty dokumentu</param>
        /// <returns>Prawda jeżeli korekta kursu walut została dodana</returns>
        bool IsCurrencyRateCorrected(int originalDocId, decimal exchangeRate);

        /// <summary>
        /// Pobiera wartość procentową stawki VAT dla pozycji waluty w dokumencie o zadanym ID
        /// </summary>
        /// <param name="documentId">Dokument źródłowy</param>
        /// <returns>Wartość w procentach</returns>
        decimal GetDocumentCurrencyVATRate(int documentId);
    }
}
