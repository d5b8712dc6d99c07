/*
 * Declares a check whether a named operation should be blocked for documents decreed in FK.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IDocumentsInFkProtectionServiceWithGui
    {
        bool ShouldProtectDecreedDocumentsInFK(BaseDocument doc, string operationName);
    }
}
