/*
 * Looks up documents' contractor data by NIP across several years, and stores new contractor data,
 * returning an int.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IDocumentContractorDataRepository
    {
        IEnumerable<DocumentContractorDataDTO> ReadContractorDataFromMultipleYears(string nip);
        int CreateContractorData(DocumentContractorDataDTO contractorData);
    }
}
