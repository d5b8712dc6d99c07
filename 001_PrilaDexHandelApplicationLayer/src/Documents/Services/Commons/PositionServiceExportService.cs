/*
 * Decides whether a position's product is flagged for service export. Only sale invoices, foreign
 * orders and delivery notes can yield true, and only when the product's subtype is Service.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PositionServiceExportService : IPositionServiceExportService
    {
        private readonly IProductRepository productRepository;

        public PositionServiceExportService(IProductRepository productRepository)
        {
            this.productRepository = productRepository;
        }

        public bool SetServiceExportProperty(short docBaseType, int productId)
        {
            // The product is loaded before the document type is checked, so a repository lookup
            // happens even for document types that always return false.
            Product product = productRepository.GetProduct(productId);

            switch (docBaseType)
            {
                case (short)SaleBaseType.SaleInvoice:
                case (short)SaleBaseType.ForeignOrder :
                case (short)SaleBaseType.DeliveryNote :
                    return product.Subtype == (int)ProductSubtype.Service;
                default:
                    return false;
            }
        }
    }
}
