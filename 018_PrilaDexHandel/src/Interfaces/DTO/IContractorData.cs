/*
 * Links a document to its contractor through a nullable id and a code, plus the contractor info
 * and the settable address data.
 */
using PrilaDex.Handel.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Interfaces.DTO
{
    public interface IContractorData
    {
        int? ContractorId { get; set; }
        string ContractorCode { get; set; }
        IDocumentContractorInfoDTO CurrentContractorInfo { get; set; }
        IContractorAddressDataDTO ContractorAddressData { get; set; }
    }
}
