/*
 * Declares reads of a contractor info DTO and a product info DTO, each by an integer id.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.DTO.Contractors;
    using PrilaDex.Handel.Interfaces.DTO.Products;

    public interface IDocumentRelatedDataInfoService
    {
        IDocumentContractorInfoDTO GetDocumentContractorInfo(int id);

        DocumentProductInfoDTO GetDocumentProductInfoDTO(int id);
    }
}
