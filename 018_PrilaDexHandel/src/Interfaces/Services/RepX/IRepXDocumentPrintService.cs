/*
 * Prints documents and offers, reports whether printing is available and supplies a print UI
 * command for a named view.
 */
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.RepX
{
    public interface IRepXDocumentPrintService
    {
        bool IsAvailable();
        object GetPrintUICommand<T>(string viewName) where T : CardIndexCommandParam;
        bool PrintDocument(BaseDocument doc);
        /// <summary>
        /// Generic variant that prints by id, with T naming the BaseDocument type to print.
        /// </summary>
        bool PrintDocument<T>(int id) where T : BaseDocument;
        bool PrintOffer(int id, string issueBy, int? contractorId, string documentNumber);
        void PrintOffers(CardIndexCommandParam cardIndexCommandParam);
    }
}
