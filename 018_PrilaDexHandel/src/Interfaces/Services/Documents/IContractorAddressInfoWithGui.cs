/*
 * Declares one call that informs about a document's contractor address when needed.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IContractorAddressInfoWithGui
    {
        void InformIfNeeded(BaseDocument doc);
    }
}
