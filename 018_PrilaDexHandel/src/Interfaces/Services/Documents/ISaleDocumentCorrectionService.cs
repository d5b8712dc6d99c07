using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Opening corrections and building currency correction lines for sale documents.
    /// </summary>
    public interface ISaleDocumentCorrectionService
    {
        OperationResult OpenCorrectionDoc(ExecuteOperationArgs args);
        bool HasRelatedPublishedDocsInBuffer(int docId);
        /// <summary>
        /// oldCurrencyRate is the rate before the change, so corrections can be computed against
        /// it.
        /// </summary>
        OperationResult AddCurrencyCorrectionPositions(SaleDocument doc, IList<SalePositionLight> positons, decimal oldCurrencyRate, ExecuteOperationArgs args);
        /// <summary>
        /// offset is passed as given and shifts the new correction position relative to the
        /// selected position.
        /// </summary>
        SalePositionLight CreateCorrectionPosition(SaleDocument doc, SalePositionLight selectedPosition, int offset = 0);

        /// <summary>
        /// Sprawdza czy dla zadanego dokumentu istnieją takie korekty walutowe w których kurs korekty jest taki sam jak obecny kurs waluty
        /// </summary>
        /// <param name="originalDocId">Id sprawdzanego dokumentu</param>
        /// <param name="exchangeRate">Kurs waluty</param>
        bool IsCurrencyRateCorrected(int originalDocId, decimal exchangeRate);

        /// <summary>
        /// Oblicza stawkę VAT korekty waluty na podstawie stawki VAT w walucie dokumentu
        /// </summary>
        /// <param name="documentId">Id dokumentu korekty</param>
        /// <returns>Stawka VAT waluty</returns>
        decimal GetDocumentCurrencyVATRate(int documentId);

        /// <summary>
        /// Oblicza stawkę zaliczki CIT/PIT w walucie na podstawie stawki CIT/PIT w walucie dokumentu
        /// </summary>
        /// <param name="documentId">Id dokumentu korekty</param>
        /// <returns>Stawka zaliczki CIT/PIT w walucie</returns>
        decimal GetDocumentCurrencyCITPITRate(int documentId);
    }
}
