using System;
using System.Collections.Generic;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;

namespace PrilaDex.Subjects.Interfaces.Contractors.Repositories
{
    /// <summary>
    /// Reads the contractors of the company.
    /// </summary>
    public interface IContractorsRepository
    {
        /// <summary>The contractor of the id; null when there is none.</summary>
        Contractor GetContractor(int id);

        IList<Contractor> GetContractors(IList<int> ids);

        /// <summary>The contractor of the tax number (NIP); null when there is none.</summary>
        Contractor GetContractor(string nip, bool activeOnly, bool withAddresses = false);

        /// <summary>Raised after the repository changed contractors.</summary>
        event Action<ContractorChangedEventArgs> ContractorDataChanged;
    }
}
