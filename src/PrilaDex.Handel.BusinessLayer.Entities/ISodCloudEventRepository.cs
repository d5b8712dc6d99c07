// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>Stores the cloud archive events of documents (017 SodCloudEventRepository).</summary>
    public interface ISodCloudEventRepository
    {
        void AddSodCloudEvent(SodCloudEvent sodCloudEvent);
    }
}
