using PrilaDex.Handel.Interfaces.DBO.Documents;
using System;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    /// <summary>
    /// Numbering contract. GetDocAndSerieNo works out a number and series for a document from its
    /// type, numeration code, user, contractor, department, currency, buffer state and date. The
    /// optional numberInSeries defaults to 0, which a caller should treat as "no number given".
    /// IsDocumentSerie and IsDocumentNo check that a series number or document number is not
    /// already used by another document of the same TypeOfDocument. They take the document's own Id
    /// so that it can be excluded from the comparison. Run these checks before saving a manually
    /// entered number, because numbering is unique only within one document family.
    /// </summary>
    public interface IDocumentNumberRepository
    {
        /// <summary>
        /// Zwraca numer i seri dla dokumentu
        /// </summary>
        /// <param name="documentId">Id dokumentu</param>
        /// <param name="documentTypeId">Id typy dokumentu</param>
        /// <param name="documentNumerationCode">Kod numeracj dokumentu</param>
        /// <param name="userId">Id użytkownika</param>
        /// <param name="contractorId">Id kontrahenta</param>
        /// <param name="departmentId">Id oddziału</param>
        /// <param name="currency">Waluta</param>
        /// <param name="isInBuffer">Czy w brufoerze</param>
        /// <param name="date">Data</param>
        /// <param name="tableId">Id tabeli dokumentu</param>
        /// <param name="numberInSeries">Numer w seri dokumentu</param>
		GetDocAndSerieNoResult GetDocAndSerieNo(int documentId,
                                                int documentTypeId,
                                                string documentNumerationCode,
                                                int userId,
                                                int contractorId,
                                                int departmentId,
                                                string currency,
                                                bool isInBuffer,
                                                System.DateTime? date,
                                                int tableId,
                                                int numberInSeries = 0);

        /// <summary>
        /// Zwraca czy numer seri jest obecny w innych dokumentach
        /// </summary>
        /// <param name="Id">Id dokumentu</param>
        /// <param name="seria">Kod seri</param>
        /// <param name="seriaDzial">Id działu seri</param>
        /// <param name="okres">Id okresu seri</param>
        /// <param name="seriaNr">Numer seri</param>
        /// <param name="typeOfDocument">Danych typ dokumentu</param>
        /// <returns>Czy numer seri jest obecny</returns>
		IsDocumentSerieResult IsDocumentSerie(int Id, string seria, int seriaDzial, int okres, int seriaNr, TypeOfDocument typeOfDocument);

        /// <summary>
        /// Zwraca czy numer dokumentu jest obecny w innych dokumentach
        /// </summary>
        /// <param name="Id">Id dokumentu</param>
        /// <param name="docNo">Numer dokumentu</param>
        /// <param name="typeOfDocument">Danych typ dokumentu</param>
        /// <returns>Czy numer dokumentu jest obecny</returns>
		IsDocumentNoResult IsDocumentNo(int Id, string docNo, TypeOfDocument typeOfDocument);
	}
}
