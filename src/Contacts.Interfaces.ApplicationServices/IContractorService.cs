using Contacts.BusinessLayer.DTOs;

namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Contractors as the Contact Manager reads them.
    /// </summary>
    public interface IContractorService
    {
        /// <summary>The contractor of the id; null when there is none.</summary>
        ContractorDTO GetById(int contractorId);
    }
}
