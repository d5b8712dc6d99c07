/*
 * Reads the KSeF additional info record of one document, found by document id.
 */
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IKsefAdditionalInfoRepository
    {
        KsefAdditionalInfoEntity GetAdditionalInfoByDocumentId(int documentId);
    }
}
