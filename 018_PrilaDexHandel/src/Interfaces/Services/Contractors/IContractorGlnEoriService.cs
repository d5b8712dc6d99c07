namespace PrilaDex.Handel.Interfaces.Services.Contractors
{
    using System.Collections.Generic;

    /// <summary>
    /// Reads GLN and EORI numbers.
    /// </summary>
    public interface IContractorGlnEoriService
    {
        /// <summary>
        /// Keyed by contractor id.
        /// </summary>
        Dictionary<int, (string gln, string eoriId)> GetContractorsCustomNumbers(IEnumerable<int> contractorIds);

        (string glnNumber, string eoriId) GetGlnEoriForCompany();

        (string glnNumber, string eoriId) GetGlnEoriForContractor(int? contractorId, bool isGlnEoriFromCustomFields);
    }
}
