/*
 * Declares id lookups for a document: its original document id, and its corrected document id,
 * which may be null.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IBaseDocumentHelperService
    {
        int GetOriginalDocumentId(BaseDocument doc);

        int? GetCorrectedDocumentId(BaseDocument doc);
    }
}
