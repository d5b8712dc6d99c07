/*
 * Declares one call that shows a trade document's details in RDF.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IDocumentInRdfDispatcher
    {
        void ShowDocumentDetailsInRdf(TradeBaseDocument doc);
    }
}
