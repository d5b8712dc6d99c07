using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.ContactPersons.DTO;

namespace PrilaDex.Common.Business.Interfaces.ContactPersons
{
    /// <summary>
    /// Read access to contact persons for other modules.
    /// </summary>
    public interface IContactPersonsService
    {
        /// <summary>
        /// Zwraca kontakt na podstawie jego ID
        /// </summary>
        ContractorContactPersonDTO GetContactById(int id);

        /// <summary>
        /// Zwraca listę kontaktów na podstawie ich IDs
        /// </summary>
        IEnumerable<ContractorContactPersonDTO> GetContactDtos(IEnumerable<int> ids);

        /// <summary>
        /// Zwraca wszystkie kontakty z systemu
        /// </summary>
        IEnumerable<ContractorContactPersonDTO> GetAllContactDtos();
    }
}
