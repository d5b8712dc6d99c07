using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis służący integracji NEXO z systemami zewnętrznymi
    /// </summary>
    public interface IPurchaseDocumentIORecService
    {
        /// <summary>
        /// Metoda służąca do wprowadzenia do <see cref="PurchaseDocument"/> w systemie NEXO.
        /// </summary>
        /// <param name="purchaseDocument">Wprowadzany dokument zakupu</param>
        /// <param name="nOptimization">
        /// Przeznaczenie właściwej wartość:
        /// 1 - FK, 
        /// 2 - Import POS,
        /// Pozostałe 3, 4, 5 - zarezerwowane przez PL,
        /// 100+ - zarezerwowane przez Sage
        /// </param>
        /// <returns>Id wprowadzonego dokumentu - w przypadku wystąpienia błędu zwracana jest ujemna liczba określająca jego typ.</returns>
        int Save(PurchaseDocument purchaseDocument, int nOptimization = 0);
    }
}
