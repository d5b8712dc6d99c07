// Part of BaseDocument (PrilaDex.Handel.Interfaces.Metadata.DTO): taking a contractor of the Subjects module.
using PrilaDex.Subjects.Interfaces.Contractors.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class BaseDocument
    {
        /// <summary>Takes the contractor id, name and NIP into the document.</summary>
        public virtual void SetContractor(Contractor contractor, int? oldContractorId = null)
        {
            ContractorId.Value = contractor.Id;
            ContractorData.Name.Value = contractor.Name;
            ContractorData.NIP.Value = contractor.NIP;
        }
    }
}
