/*
 * Declares one UI operation hook that manages activity for a document, given
 * ExecuteUIOperationArgs.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IContractorIdNipNameActivity
    {
        void ManageActivity(ExecuteUIOperationArgs args, BaseDocument doc);
    }
}
