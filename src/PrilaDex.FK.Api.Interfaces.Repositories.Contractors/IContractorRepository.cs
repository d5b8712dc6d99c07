using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories.Contractors
{
    public interface IContractorRepository
    {
        /// <summary>The contractor at the register position, null when there is none.</summary>
        ContractorDTO ReadContractorByPosition(int position);
    }
}
