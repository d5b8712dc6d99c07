/*
 * Declares reads of GLN and EORI numbers for the company, for one contractor, or in bulk keyed by
 * contractor id.
 */
namespace PrilaDex.Handel.Interfaces.Services.Contractors
{
    using System.Collections.Generic;

    public interface IContractorGlnEoriService
    {
        /// <summary>
        /// The tuple order here is (eori, gln), the reverse of the other two methods.
        /// </summary>
        Dictionary<int, (string eori, string gln)> GetContractorsCustomNumbers(IEnumerable<int> contractorIds);

        (string Gln, string Eori) GetGlnEoriForCompany();

        (string Gln, string Eori) GetGlnEoriForContractor(int? contractorId, bool isGlnEoriFromCustomFields);
    }
}
