/*
 * Looks up summary information about a contractor or product by id. The repository record is
 * wrapped in the matching DTO, and null is returned when the repository finds nothing, so callers
 * must handle a missing record.
 */
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class DocumentRelatedDataInfoService : IDocumentRelatedDataInfoService
    {
        private IProductRepository productRepository;
        private IContractorRepository contractorRepository;

        public DocumentRelatedDataInfoService(IProductRepository productRepository, IContractorRepository contractorRepository)
        {
            this.productRepository = productRepository;
            this.contractorRepository = contractorRepository;
        }

        public IDocumentContractorInfoDTO GetDocumentContractorInfo(int contractorId)
        {
            var dbo = contractorRepository.GetDocumentContractorInfo(contractorId);
            if (dbo != null)
                return new DocumentContractorInfoDTO(dbo);
            return null;
        }

        public DocumentProductInfoDTO GetDocumentProductInfoDTO(int productId)
        {
            var dbo = productRepository.GetDocumentProductInfo(productId);
            if (dbo != null)
                return new DocumentProductInfoDTO(dbo);
            return null;
        }
    }
}
