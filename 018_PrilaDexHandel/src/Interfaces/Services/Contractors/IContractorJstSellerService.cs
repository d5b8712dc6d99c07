/*
 * Declares a single parameterless read that returns a ContractorJSTSellerDTO.
 */
namespace PrilaDex.Handel.Interfaces.Services.Contractors
{
    using PrilaDex.Handel.BusinessLayer.DTO;

    public interface IContractorJstSellerService
    {
        ContractorJSTSellerDTO GetJstSellerData();
    }
}
