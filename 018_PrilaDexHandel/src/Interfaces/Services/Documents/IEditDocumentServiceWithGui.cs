/*
 * Declares document editing that returns a success flag and an error string.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IEditDocumentServiceWithGui
    {
        (bool ActionSucceeded, string Error) EditDocument(BaseDocument doc);
    }
}
