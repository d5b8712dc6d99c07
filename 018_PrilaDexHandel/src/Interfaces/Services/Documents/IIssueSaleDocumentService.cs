using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis do wystawiania (dodawania) dokumentów sprzedażowych
    /// </summary>
    public interface IIssueSaleDocumentService : IIssueDocumentService
    {
        /// <summary>
        /// Sprawdza, czy użytkownik ma uprawnienia do wystawienia dokumentu.
        /// </summary>
        /// <param name="payRegistryId">Id definicji rejestru</param>
        /// <returns>
        ///     item1 - wynik sprawdzenia (true - ma uprawnienia; false - nie ma uprawnień),
        ///     item2 - errorCode, Id wystawionego paragonu lub Id dokumentu tego paragonu.
        /// </returns>
        (bool result, string message) CheckPermissionsToIssueDoc(int payRegistryId);

        /// <summary>
        /// Sprawdza, czy nie ustawiono ilości większych, niż stan towaru na magazynie.
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <returns>
        ///     item1 - wynik sprawdzenia (true - czynność możliwa; false - czynność niemożliwa),
        ///     item2 - errorCode, Id wystawionego paragonu lub Id dokumentu tego paragonu.
        /// </returns>
        (bool result, string message) CheckQuantityAboveInventoryAmount(SaleDocument doc);
    }
}
