using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>The features attached to documents (FK.cechyDok: the document's year and id).</summary>
    public class DocumentFeatureRepository : IDocumentFeatureRepository
    {
        public void CreateDocumentFeature(DocumentFeaturesDTO documentFeature) =>
            FkSql.Execute("INSERT INTO FK.cechyDok (rokId, dokument) VALUES (@p0, @p1)", documentFeature.YearId, documentFeature.Parent);
    }
}
