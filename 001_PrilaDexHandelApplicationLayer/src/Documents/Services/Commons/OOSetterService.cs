/*
 * Updates a document position when its OO flag changes. For purchase positions, ChangeOO copies or
 * clears the document's due register and then recomputes the position's tax category through the
 * tax category service. For sale positions, SetOO assigns the NP VAT rate and, on sale documents,
 * the OO register of the document type. UnsetOO restores the product's own VAT rate and lets the
 * VAT calculation service choose the register, falling back to 0 when it cannot.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Maps the reverse-charge flag of a line onto its tax category, VAT rate and register.
    /// </summary>
    public partial class OOSetterService : IOOSetterService
    {
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IProductRepository _productRepository;
        private readonly IVatCalculationService _vatCalculationService;
        private readonly ITaxCategoryService _taxCategoryService;

        public OOSetterService(
            IVatRatesRepository vatRatesRepository,
            IDocumentTypeRepository documentTypeRepository,
            ISalePositionCalculationService salePositionCalculationService,
            IProductRepository productRepository,
            IVatCalculationService vatCalculationService,
            ITaxCategoryService taxCategoryService)
        {
            this.vatRatesRepository = vatRatesRepository;
            this.documentTypeRepository = documentTypeRepository;
            this.salePositionCalculationService = salePositionCalculationService;
            _productRepository = productRepository;
            _vatCalculationService = vatCalculationService;
            _taxCategoryService = taxCategoryService;
        }

        public void ChangeOO(PurchaseDocument document, PurchasePosition position)
        {
            // When the flag is set, the position takes the document's due register; when it is
            // cleared, the register becomes null.
            if (position.OO.Value)
            {
                position.DueRegister.Value = document.DueRegisterId.Value;
            }
            else
            {
                position.DueRegister.Value = null;
            }
            // This runs after the register change, so the tax category service receives the
            // position in its updated state.
            position.TaxCategoryId.Value = _taxCategoryService.GetTaxCategoryId(position, document);
        }

        private void SetOO(SaleBaseDocument document, SaleBasePosition position)
        {
            // If the repository returns no NP rate, the position's rate id falls back to 0.
            position.VatRateId.Value = vatRatesRepository.GetNP()?.Id ?? 0;
            // Every position gets the rate, but the register is written only for a SalePosition on
            // a SaleDocument.
            if (position is SalePosition salePosition)
            {
                if (document is SaleDocument saleDocument)
                {
                    var documentType = documentTypeRepository.GetByDocumentCode(saleDocument.DocumentTypeShortcut.Value);
                    // A document type with no RegisterIdOO yields register 0.
                    salePosition.VatRegister.Value = documentType.RegisterIdOO.GetValueOrDefault();
                }
            }
        }

        private void UnsetOO(SaleBaseDocument document, SaleBasePosition position)
        {
            // A product with no VAT rate gives rate id 0.
            var vatRateId = _productRepository.GetDocumentProductInfo(position.ProductId.Value).VatRateId.GetValueOrDefault(0);
            position.VatRateId.Value = vatRateId;
            if(position is SalePosition salePosition)
            {
                if (document is SaleDocument saleDocument)
                {
                    // When the service reports that it did not update the register, the register
                    // is reset to 0 rather than keeping the OO register.
                    if (!_vatCalculationService.UpdateVatRegister(salePosition, saleDocument))
                    {
                        salePosition.VatRegister.Value = 0;
                    }
                }
            }
        }
    }
}
