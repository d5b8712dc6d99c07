/*
 * Stores links from a bonus correction document to the ids of the documents it corrects. Reads
 * return a map keyed by correction id, and IsSourceOfBonusCorrection checks the link from the
 * corrected side.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Documents
{
    public interface IBonusCorrectionDocumentRelationRepository
    {
        void AddRelations(int bonusCorrectionDocumentId, IList<int> correctedDocumentIds);
        IDictionary<int, IList<int>> GetRelatedDocumentIds(IList<int> bonusCorrectionDocumentIds);
        void DeleteRelationsByBonusCorrection(int bonusCorrectionDocumentId);
        bool IsSourceOfBonusCorrection(int documentId);
    }
}
