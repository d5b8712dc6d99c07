/*
 * Resolves a batch of document position ids to their root corrected position entries and returns
 * them as DTOs.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.Documents;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Documents
{
    public interface IDocumentRootCorrectedPositionRepository
    {
        List<DocumentRootCorrectedPosition> GetRootCorrectedPositionGuidsByIdList(IList<int> positionsIds);
    }
}
