/*
 * Finds or creates the per-document contractor data record that stands for a one-time contractor.
 * Such records are tagged with a base code equal to the document's year id plus 10.
 * CheckOneTimeContractorDataExists looks for a tagged record among the contractor data for the
 * document's NIP across years. CreateOneTimeContractorData maps the year's one-time contractor
 * into a new tagged record and returns the id the repository assigns.
 */
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
  public class OneTimeContractorDataService : IOneTimeContractorDataService
  {

    private readonly IOneTimeContractorRepository _oneTimeContractorRepository;
    private readonly IDocumentContractorDataRepository _documentContractorDataRepository;
    /// <summary>
    /// Offset added to a year id to form the base code. For example, year id 3 gives base code 13.
    /// </summary>
    private const short _oneTimeContractorBaseCodeIterator = 10;

    public OneTimeContractorDataService(IOneTimeContractorRepository oneTimeContractorRepository, IDocumentContractorDataRepository documentContractorDataRepository)
    {
      _oneTimeContractorRepository = oneTimeContractorRepository;
      _documentContractorDataRepository = documentContractorDataRepository;
    }

    #region PUBLIC

    /// <summary>
    /// Both out values are 0 when no record with the year's base code exists.
    /// </summary>
    public bool CheckOneTimeContractorDataExists(DocumentDTO documentToCopy, out int documentContractorDataId, out int contractorId)
    {
      var documentContractorData = _documentContractorDataRepository.ReadContractorDataFromMultipleYears(documentToCopy.Nip);
      documentContractorDataId = 0;
      contractorId = 0;
      var baseCode = documentToCopy.YearId + _oneTimeContractorBaseCodeIterator;
      if (documentContractorData.Any(x => x.BaseCode == (short)baseCode))
      {
        // When several records match, the highest id is reported.
        documentContractorDataId = documentContractorData.Where(x => x.BaseCode == baseCode).Max(x => x.Id);
        // The contractor id comes from the first matching record, which need not be the one with
        // the highest id.
        contractorId = documentContractorData.Where(x => x.BaseCode == baseCode).Select(x => x.ContractorId.Value).FirstOrDefault();
        return true;
      }

      return false;
    }

    public int CreateOneTimeContractorData(DocumentDTO documentToCopy, out int contractorId)
    {
      // The one-time contractor is looked up by the document's NIP and year, and its id becomes
      // the reported contractor id.
      var oneTimeContractor = _oneTimeContractorRepository.ReadOneTimeContractor(documentToCopy.Nip, documentToCopy.YearId);
      contractorId = oneTimeContractor.Id;
      var baseCode = documentToCopy.YearId + _oneTimeContractorBaseCodeIterator;
      var documentContractorData = OneTimeContractorDataContractorMap(oneTimeContractor, (short)baseCode);
      return _documentContractorDataRepository.CreateContractorData(documentContractorData);
    }

    #endregion

    #region PRIVATE

    /// <summary>
    /// Copies the contractor's name, NIP and address, fixes the country code to PL, and links the
    /// record back to the contractor id.
    /// </summary>
    private DocumentContractorDataDTO OneTimeContractorDataContractorMap(OneTimeContractorDTO oneTimeContractor, short baseCode)
    {
      return new DocumentContractorDataDTO()
      {
        Name = oneTimeContractor.Name,
        Nip = oneTimeContractor.Nip,
        CoutryCode = "PL",
        Place = oneTimeContractor.Place,
        Street = oneTimeContractor.Street,
        HouseNo = oneTimeContractor.HouseNo,
        ApartamenNo = oneTimeContractor.ApartmentNo,
        PostCode = oneTimeContractor.ZipCode,
        BaseCode = baseCode,
        ContractorId = oneTimeContractor.Id
      };
    }
    #endregion
  }
}
