/*
 * Stores a document's features.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IDocumentFeatureRepository
    {
        void CreateDocumentFeature(DocumentFeaturesDTO documentFeature);
    }
}
