/*
 * Checks whether a copied document's one-time contractor data exists, or creates it; both hand
 * back the contractor id.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IOneTimeContractorDataService
    {
        bool CheckOneTimeContractorDataExists(DocumentDTO documentToCopy, out int documentContractorDataId, out int contractorId);
        int CreateOneTimeContractorData(DocumentDTO documentToCopy, out int contractorId);
    }
}
