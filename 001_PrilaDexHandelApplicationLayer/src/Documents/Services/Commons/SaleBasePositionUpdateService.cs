/*
 * Fills the sale-specific fields of a document position after the shared update from
 * BasePositionUpdateService has run. Two overloads do this work: one for full positions, whose
 * fields sit behind .Value wrappers, and one for light positions with plain properties. Besides
 * CN, PKWiU, price type and tax category, both choose the VAT rate through
 * GetVatRateIdForPosition. On sale documents they also set the domestic VAT rate, JPK_V7, EU VAT,
 * service export and OSS flags, then update the VAT register. The full overload also respects
 * CanChangeVatRate and skips the domestic rate for foreign order positions used in an advance
 * invoice, while the light overload has neither check.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
    using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.Interfaces.Services.Documents;

    public partial class SaleBasePositionUpdateService : BasePositionUpdateService, ISaleBasePositionUpdateService
    {
        protected readonly IVatRatesRepository vatRatesRepository;
        protected readonly IDocumentTypeRepository documentTypeRepository;
        protected readonly IPositionVatUeService positionVatUeService;
        protected readonly IPositionServiceExportService positionServiceExportService;
        protected readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IVatCalculationService vatCalculationService;
        private readonly ITaxCategoryService _taxCategoryService;

        /// <summary>
        /// The quantity calculation service is passed to the base class; the other services are
        /// kept for the VAT, tax category and export decisions below.
        /// </summary>
        public SaleBasePositionUpdateService(
            IVatRatesRepository vatRatesRepository,
            IDocumentTypeRepository documentTypeRepository,
            IPositionVatUeService positionVatUeService,
            IPositionServiceExportService positionServiceExportService,
            ISalePositionCalculationService salePositionCalculationService,
            IVatCalculationService vatCalculationService,
            ITaxCategoryService taxCategoryService,
            IQuantityCalculationService quantityCalculationService) : base(quantityCalculationService)
        {
            this.positionServiceExportService = positionServiceExportService;
            this.vatRatesRepository = vatRatesRepository;
            this.documentTypeRepository = documentTypeRepository;
            this.positionVatUeService = positionVatUeService;
            this.salePositionCalculationService = salePositionCalculationService;
            this.vatCalculationService = vatCalculationService;
            _taxCategoryService = taxCategoryService;
        }

        public SaleBasePosition UpdateSaleBasePosition(
            SaleBasePosition position,
            SaleBaseDocument document,
            PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product product,
            PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product parentProduct = null)
        {
            // The base update runs first and returns the base position type, so the result is cast
            // back to SaleBasePosition.
            position = (SaleBasePosition)this.UpdatePosition(position, document, product, parentProduct);
            // True for any position that is not a ForeignOrderPosition, because the null from the
            // cast falls through to true. For a ForeignOrderPosition it is false only when
            // UsedInAdvanceInvoice is true.
            bool shouldCalculateVat = !(position as ForeignOrderPosition)?.UsedInAdvanceInvoice.Value ?? true;

            if (position.CanChangeVatRate())
            {
                // product.VatRateId is passed as nullable, so GetVatRateIdForPosition can fall
                // back to the new-position rate when the product has none.
                position.VatRateId.Value = GetVatRateIdForPosition(document, product.VatRateId);
            }

            position.CN.Value = product.PCN;
            position.CodePKWIU.Value = product.PKWiU;
            position.PriceTypeId.Value = document.PriceTypeId.Value;
            position.TaxCategoryId.Value = _taxCategoryService.GetTaxCategoryId(position, document);

            // The parent product's flag is copied only to set elements, not to the set header, and
            // only when a parent product was supplied.
            if (!position.IsSet.Value
                && position.IsElementOfSet.Value
                && parentProduct != null)
            {
                position.PriceOfSetCalculatedBasedOfElements.Value = parentProduct.PriceOfSetCalculatedBasedOfElements;
            }

            if (position is SalePosition salePosition)
            {
                if (document is SaleDocument saleDoc)
                {
                    // Skipped for foreign order positions used in an advance invoice, which leaves
                    // their domestic rate as it was.
                    if (shouldCalculateVat)
                    {
                        salePosition.DomesticVatRateId.Value = GetDomesticVatRateId(document, product);
                    }

                    salePosition.JPK_V7.Value = product.JPK_V7;
                    salePosition.VatUE.Value = positionVatUeService.ShouldSetVatUe(document, position.IsElementOfSet.Value);
                    salePosition.ServiceExport.Value = positionServiceExportService.SetServiceExportProperty(
                        document.BaseType.Value,
                        position.ProductId.Value);
                    salePosition.IsOssService.Value = product.Subtype == 1;

                    // Runs after the rates and flags above have been assigned to the position.
                    salePositionCalculationService.UpdateVatRegisterIncludingSets(salePosition, saleDoc);
                }
            }

            return position;
        }

        public SaleBasePositionLight UpdateSaleBasePosition(
            SaleBasePositionLight position,
            SaleBaseDocument document,
            PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product product,
            PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product parentProduct = null)
        {
            // Unlike the full overload, this one always replaces the VAT rate and always sets the
            // domestic rate on sale documents. It updates the register through
            // vatCalculationService.
            position = (SaleBasePositionLight)this.UpdatePosition(position, document, product, parentProduct);
            position.VatRateId = GetVatRateIdForPosition(document, product.VatRateId);
            position.CN = product.PCN;
            position.CodePKWIU = product.PKWiU;
            position.PriceTypeId = document.PriceTypeId.Value;
            position.TaxCategoryId = _taxCategoryService.GetTaxCategoryId(position, document);

            if (!position.IsSet
                && position.IsElementOfSet
                && parentProduct != null)
            {
                position.PriceOfSetCalculatedBasedOfElements = parentProduct.PriceOfSetCalculatedBasedOfElements;
            }

            if (position is SalePositionLight salePosition)
            {
                if (document is SaleDocument saleDoc)
                {
                    salePosition.DomesticVatRateId = GetDomesticVatRateId(document, product);
                    salePosition.JPK_V7 = product.JPK_V7;
                    salePosition.IsOssService = product.Subtype == 1;

                    salePosition.VatUE = positionVatUeService.ShouldSetVatUe(document, position.IsElementOfSet);
                    salePosition.ServiceExport = positionServiceExportService.SetServiceExportProperty(
                        document.BaseType.Value,
                        position.ProductId);

                    vatCalculationService.UpdateVatRegister(salePosition, saleDoc);
                }
            }

            return position;
        }

        public int GetDomesticVatRateId(SaleBaseDocument doc, PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product product)
        {
            // Only the export PZ and WZ document types get a domestic rate, and every other type
            // returns 0. For those two types, the product's own rate is used. With no product, the
            // rate with the exempt subtype is used, or the repository default when no such rate
            // exists.
            if (doc.BaseType.Value == DocumentType.SaleExportPz || doc.BaseType.Value == DocumentType.SaleExportWz)
            {
                if (product == null)
                {
                    return vatRatesRepository.GetBySubTyp(DefaultDataReader.DefaultDictionaryData.VatRates.SubTyp.TaxRateExempt)?.Id ?? vatRatesRepository.GetDefault(null).Id;
                }
                else
                {
                    return product.VatRateId.Value;
                }
                
            }
            else
            {
                return 0;
            }
        }

        public int GetVatRateIdForPosition(SaleBaseDocument document, int? productVatRateId)
        {
            // The checks run in a fixed order and the first match wins. An SME procedure document
            // takes the NP rate, then a zero-rate case takes the rate with subtype 3, and each
            // returns 0 when the lookup finds nothing.
            if (document.IsSmeProcedure.Value)
            {
                return vatRatesRepository.GetNP()?.Id ?? 0;
            }

            if (ShoudSetZeroVatRate(document, productVatRateId))
            {
                return vatRatesRepository.GetBySubTyp(3)?.Id ?? 0;
            }

            // Otherwise, documents subject to VAT use the product's rate, falling back to the
            // new-position rate when the product has none. Other documents use the NP rate, or the
            // new-position rate if NP is missing.
            return document.ShouldVatBeSubjected() ?
                productVatRateId ?? GetVatRateForNewPosition(document).Id :
                vatRatesRepository.GetNP()?.Id ?? GetVatRateForNewPosition(document).Id;
        }
    }
}
