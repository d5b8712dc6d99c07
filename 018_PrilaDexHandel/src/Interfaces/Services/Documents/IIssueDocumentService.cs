using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis do wystawiania (dodawania) dokumentów w zależności od ich rodzaju
    /// </summary>
    public interface IIssueDocumentService
    {
        /// <summary>
        /// Wystawia (dodaje) dokument sprzedażowy lub magazynowy
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="displayDialog">Czy pokazywać komunikaty</param>
        /// <param name="nOptimization">Optymalizacja</param>
        /// <returns>
        /// item1 - wynik wystawienia (true - paragon wystawiony poprawnie; false - paragon nie wystawiony),
        /// item2 - errorCode, Id wystawionego paragonu lub Id dokumentu tego paragonu.
        /// </returns>
        (bool result, string message) IssueDocument<T>(T doc, bool displayDialog, int nOptimization)
            where T : BaseDocument;
    }
}
