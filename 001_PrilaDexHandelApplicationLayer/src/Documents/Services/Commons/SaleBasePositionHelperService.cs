/*
 * Fills a sale document position with data taken from a product and the position's document:
 * description, VAT rate, units and evidence quantity, codes, price type, set flags, rounding and
 * reservation type. For sale positions it also sets the domestic VAT rate, the JPK_V7 flag,
 * intra-EU VAT and service export. The VAT rate is chosen by GetVatRateIdForPosition. That method
 * first asks ShoudSetZeroVatRate, then uses the product's own rate, and otherwise falls back to
 * NP. SetNPForProduct feeds both of those checks. The two UpdateSaleBasePosition overloads apply
 * the same steps in the same order, one to value-wrapped properties and one to plain properties.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;
using ReservationTypeEnum = PrilaDex.Handel.BusinessLayer.Enums.ReservationType;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class SaleBasePositionHelperService : ISaleBasePositionHelperService
    {
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly IPositionVatUeService positionVatUeService;
        private readonly IPositionServiceExportService positionServiceExportService;

        public SaleBasePositionHelperService(
            IVatRatesRepository vatRatesRepository,
            IDocumentTypeRepository documentTypeRepository,
            IPositionVatUeService positionVatUeService,
            IPositionServiceExportService positionServiceExportService)
        {
            this.positionServiceExportService = positionServiceExportService;
            this.vatRatesRepository = vatRatesRepository;
            this.documentTypeRepository = documentTypeRepository;
            this.positionVatUeService = positionVatUeService;
        }

        /// <summary>
        /// Overwrites the given position in place and returns that same instance. The product must
        /// not be null, because its fields are read straight away. parentProduct is only read when
        /// the position is an element of a set.
        /// </summary>
        public SaleBasePosition UpdateSaleBasePosition(
            SaleBasePosition position,
            SaleBaseDocument document,
            Product product,
            Product parentProduct = null)
        {
            position.Description.Value = product.Name;
            position.VatRateId.Value = GetVatRateIdForPosition(document, product);

            // The unit and conversion factor fall back to the product defaults only when either
            // one is missing. A chosen unit that has a nonzero factor is kept as it is.
            if (string.IsNullOrEmpty(position.UnitOfMeasurement.Value) ||
                position.ConversionFactorUoM.Value == decimal.Zero)
            {
                position.UnitOfMeasurement.Value = product.UnitOfMeassureDef;
                position.ConversionFactorUoM.Value = (decimal)product.ConversionFactorUoMDef;
            }

            position.EvidenceUnitOfMeasurement.Value = product.UnitOfMeassure;
            // Computed after the default fill, so a missing factor is replaced by the product
            // default before use. For example, a factor of 12 and a quantity of 3 give an evidence
            // quantity of 36.
            position.EvidenceQuantity.Value = position.ConversionFactorUoM.Value * position.Quantity.Value;

            position.CN.Value = product.PCN;
            position.CodePKWIU.Value = product.PKWiU;

            position.PriceTypeId.Value = document.PriceTypeId.Value;

            // A set takes its own NoEditOfSet flag. A set element copies both set flags from
            // parentProduct. An element with no parent leaves both flags unchanged.
            if (position.IsSet.Value)
            {
                position.NoEditOfSet.Value = product.NoEditOfSet;
            }
            else if (position.IsElementOfSet.Value && parentProduct != null)
            {
                position.PriceOfSetCalculatedBasedOfElements.Value = parentProduct.PriceOfSetCalculatedBasedOfElements;
                position.NoEditOfSet.Value = parentProduct.NoEditOfSet;
            }

            position.PriceRounding.Value = product.Rounding;

            (position as SalePosition)?.Let(p =>
            {
                // The lambda runs only when the position is a SalePosition; for other position
                // kinds the cast yields null and these fields are skipped.
                p.DomesticVatRateId.Value = GetDomesticVatRateId(document, product);
                p.JPK_V7.Value = product.JPK_V7;
                p.VatUE.Value = positionVatUeService.ShouldSetVatUe(
                    document,
                    position.IsElementOfSet.Value);
                p.ServiceExport.Value = positionServiceExportService.SetServiceExportProperty(document.BaseType.Value,
                    position.ProductId.Value);
            });


            // The document's reservation type is copied only to products that allow reservations;
            // every other product gets NONE.
            if (product.CanHasReservation)
            {
                position.ReservationType.Value = document.ReservationType.Value;
            }
            else
            {
                position.ReservationType.Value = (int)ReservationTypeEnum.NONE;
            }

            return position;
        }

        /// <summary>
        /// Mirrors the overload above for the light position, which has plain properties. Both
        /// overloads should be changed together so that they keep the same rules.
        /// </summary>
        public SaleBasePositionLight UpdateSaleBasePosition(
            SaleBasePositionLight position,
            SaleBaseDocument document,
            Product product,
            Product parentProduct = null)
        {
            position.Description = product.Name;
            position.VatRateId = GetVatRateIdForPosition(document, product);

            if (string.IsNullOrEmpty(position.UnitOfMeasurement) || position.ConversionFactorUoM == decimal.Zero)
            {
                position.UnitOfMeasurement = product.UnitOfMeassureDef;
                position.ConversionFactorUoM = (decimal) product.ConversionFactorUoMDef;
            }

            position.EvidenceUnitOfMeasurement = product.UnitOfMeassure;
            position.EvidenceQuantity = position.ConversionFactorUoM * position.Quantity;

            position.CN = product.PCN;
            position.CodePKWIU = product.PKWiU;

            position.PriceTypeId = document.PriceTypeId.Value;

            if (position.IsSet)
            {
                position.NoEditOfSet = product.NoEditOfSet;
            }
            else if (position.IsElementOfSet && parentProduct != null)
            {
                position.PriceOfSetCalculatedBasedOfElements = parentProduct.PriceOfSetCalculatedBasedOfElements;
                position.NoEditOfSet = parentProduct.NoEditOfSet;
            }

            position.PriceRounding = product.Rounding;

            (position as SalePositionLight)?.Let(p =>
            {
                p.DomesticVatRateId = GetDomesticVatRateId(document, product);
                p.JPK_V7 = product.JPK_V7;
                p.VatUE = positionVatUeService.ShouldSetVatUe(
                    document,
                    position.IsElementOfSet);
                p.ServiceExport = positionServiceExportService.SetServiceExportProperty(document.BaseType.Value,
                    position.ProductId);
            });


            if (product.CanHasReservation)
            {
                position.ReservationType = document.ReservationType.Value;
            }
            else
            {
                position.ReservationType = (int)ReservationTypeEnum.NONE;
            }

            return position;
        }

        /// <summary>
        /// Chooses a rate from the document alone, without a product. A document not subject to VAT
        /// gets NP. A WDT whose document type has ZeroVatRate set, or any RZS or UPR document, gets
        /// the ZW rate. Every other document gets the default rate.
        /// </summary>
        public VatRate GetVatRateForNewPosition(SaleBaseDocument document)
        {
            if (!document.ShouldVatBeSubjected())
            {
                return vatRatesRepository.GetNP();
            }
            else if (
                (document.IsOfDocumentType(DocumentTypeEnum.WDT) 
                && documentTypeRepository.GetByDocumentCode(document.DocumentTypeShortcut.Value)?.ZeroVatRate == true)
                || (document.IsOfDocumentType(DocumentTypeEnum.RZS) || document.IsOfDocumentType(DocumentTypeEnum.UPR))
                )
            {
                return vatRatesRepository.GetBySubTyp((short)VatRateTypeEnum.ZW);
            }
            else
            {
                return vatRatesRepository.GetDefault();
            }
        }

        /// <summary>
        /// Only RZS documents get a domestic rate; every other base type returns 0. With no
        /// product, the Domestic subtype rate is used, falling back to the Id of the default rate
        /// if there is none. With a product, the product's own rate id is used.
        /// </summary>
        public int GetDomesticVatRateId(SaleBaseDocument doc, Product product)
        {
            if (doc.BaseType.Value == (int)DocumentTypeEnum.RZS)
            {
                if (product == null)
                {
                    return vatRatesRepository.GetBySubTyp((short)VatRateTypeEnum.Domestic)?.Id
                           ?? vatRatesRepository.GetDefault().Id;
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

        /// <summary>
        /// The zero-rate check comes first, so its cases win even when the document is not subject
        /// to VAT. For example, an RZS document with a LocalService product fails the zero check
        /// and the product check because of SetNPForProduct, and so gets NP. A missing ZW or NP
        /// rate yields 0.
        /// </summary>
        private int GetVatRateIdForPosition(
            SaleBaseDocument document,
            Product product)
        {
            if (ShoudSetZeroVatRate(document, (ProductType)product.Subtype))
            {
                return vatRatesRepository.GetBySubTyp((short)VatRateTypeEnum.ZW)?.Id ??
                       0;
            }

            if (document.ShouldVatBeSubjected() && !SetNPForProduct(document, (ProductType)product.Subtype))
            {
                // Yields 0 when the product has no VAT rate set.
                return product.VatRateId.GetValueOrDefault();
            }

            return vatRatesRepository.GetNP()?.Id ?? 0;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, there are four alternatives. They are: a WDT
        /// with a zero-rate document type, any UPR, an RZS unless the product is a local service,
        /// and an FA with a zero-rate document type. An unknown document code gives null, which
        /// fails the ZeroVatRate checks.
        /// </summary>
        private bool ShoudSetZeroVatRate(SaleBaseDocument document, ProductType productType)
        {
            var documentType = documentTypeRepository.GetByDocumentCode(document.DocumentTypeShortcut.Value);

            if (document.IsOfDocumentType(DocumentTypeEnum.WDT) && documentType?.ZeroVatRate == true
                || document.IsOfDocumentType(DocumentTypeEnum.UPR)
                || document.IsOfDocumentType(DocumentTypeEnum.RZS) 
                    && !SetNPForProduct(document, productType)
                || (document.IsOfDocumentType(DocumentTypeEnum.FA) 
                && documentType?.ZeroVatRate == true))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for RZS documents with LocalService products. Such products get NP instead of
        /// ZW or their own rate.
        /// </summary>
        private bool SetNPForProduct(SaleBaseDocument doc, ProductType productType)
            => doc.IsOfDocumentType(DocumentTypeEnum.RZS) && productType == ProductType.LocalService;
    }
}
