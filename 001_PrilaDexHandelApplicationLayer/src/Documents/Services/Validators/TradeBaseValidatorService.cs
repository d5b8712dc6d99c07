/*
 * Abstract base that holds the checks shared by trade documents; the type tests below mention
 * sale, purchase, offer and foreign order documents. Validate runs the BaseValidatorService checks
 * first. It then checks, in fixed order, the contractor NIP, the non-payer contractor and its NIP,
 * the positions, the currency and the footer values. Each check attaches errors or warnings to
 * fields of the document instead of stopping. Lookups go through the repositories and services
 * passed in by derived constructors: VAT rates, products, unit conversions and cash registers.
 * CheckIsCurrencySameAsRegisterCurrency is protected and is not called from Validate.
 */
using AutoMapper;
using Newtonsoft.Json.Linq;
using Symfonia.Global.Types;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Repositories.Warehouse;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Vindication.Definitions.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.Interfaces.Services.Products;
using PrilaDex.Common.Metadata.API;
using Symfonia.Common.Clasifications.Basic;
using Symfonia.Common.Clasifications.CRM;
using Symfonia.Common.Clasifications.Trade;
using System.Linq.Expressions;
using PrilaDex.Handel.ApplicationLayer.Documents.Dictionaries;
using OfferDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.OfferDocument;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    public abstract class TradeBaseValidatorService : BaseValidatorService
    {
        protected readonly IQuantityCalculationService _quantityCalculationService;
        protected readonly IProductRepository _productRepository;
        protected readonly IVatRatesRepository _vatRatesRepository;
        protected readonly IHMeArchiveDictionaryMapper _mapper;
        /// <summary>
        /// Private because only CheckIsCurrencySameAsRegisterCurrency reads cash registers.
        /// </summary>
        private readonly ICashRegistryRepository _cashRegistryRepository;

        public TradeBaseValidatorService(IDocumentTypeRepository documentTypeRepository, IDocumentAllocator documentAllocator,
            ILpService lpService, IQuantityCalculationService quantityCalculationService, IProductRepository productRepository,
            ICashRegistryRepository cashRegistryRepository, IWorkParametersRepository workParametersRepository,
            IVatRatesRepository vatRatesRepository, IHMeArchiveDictionaryMapper mapper)
            : base(documentTypeRepository, documentAllocator, lpService, workParametersRepository)
        {
            _quantityCalculationService = quantityCalculationService;
            _productRepository = productRepository;
            _cashRegistryRepository = cashRegistryRepository;
            _vatRatesRepository = vatRatesRepository;
            _mapper = mapper;
        }

        /// <summary>
        /// Protected, so callers reach it through a derived validator's own public Validate.
        /// </summary>
        protected void Validate(TradeBaseDocument doc)
        {
            base.Validate(doc);

            doc.ContractorData.ValidateNip("NIP kontrahenta");
            NonPayerContractorIsRequired(doc);
            NonPayerContractorNIPIsRequired(doc);
            ValidatePositions(doc);
            CheckCurrency(doc);
            CheckFooterValues(doc);
        }

        private void CheckFooterValues(TradeBaseDocument doc)
        {
            // Corrections are skipped, and so are document types whose work parameters allow a
            // price or value of zero or less.
            if (!doc.IsCorrection.Value && !_workParametersRepository.IsAvailablePriceOrValueLessThanOrEqualToZero(doc.DocumentTypeShortcut.Value))
            {
                // An error is raised when net or gross is at most zero, and either zero values are
                // not allowed or either value is negative. With net 0 and gross 0, a document that
                // allows zero passes; net -5 always fails; net 0 fails where zero is not allowed.
                if (doc.Value.Value <= 0 || doc.ValueGross.Value <= 0)
                    if (!doc.IsZeroValueAllowed() || doc.Value.Value < 0 || doc.ValueGross.Value < 0)
                        doc.Value.AddError(TradeBaseDocumentMessages.ValueMustBeGreaterThanZero);
            }
        }

        private void ValidatePositions(TradeBaseDocument doc)
        {
            IEnumerable<TradeBasePositionLight> lightDocumentPositions = this._documentAllocator.GetDocumentPositionsLight<TradeBasePositionLight>(doc);
            // Both rate ids are looked up once before the loop, so each position is checked by
            // comparing ids only.
            int vatZwRateId = _vatRatesRepository.GetNP().Id;
            int vatOssRateId = _vatRatesRepository.GetBySubTyp(3).Id;
            // The tax-category check applies to document types the mapper flags as KSeF types, and
            // to every foreign order.
            bool isValidateTaxCategoryPosition = ((_mapper.IsKsefDocumentType((int)doc.BaseType.Value)) || (doc is ForeignOrderDocument));
            bool isBonusCorrectionDocument = doc.IsBonusCorrection.Value;

            foreach (TradeBasePositionLight p in lightDocumentPositions)
            {
                // Non-corrections are flagged when more has been completed than is in evidence,
                // for example evidence 5 and completed 8.
                if (!doc.IsCorrection.Value && (p.EvidenceQuantity < p.CompletedQuantity))
                {
                    // Falls back to the position description when the product is not found or has
                    // no name.
                    string productName = _productRepository.GetProduct(p.ProductId)?.Name ?? p.Description;

                    decimal? completedQuantity = null;
                    // When the units differ, the completed count is also converted by dividing by
                    // the conversion factor. For example, 24 completed with a factor of 12 gives
                    // 2. When the units match it stays null.
                    if (p.UnitOfMeasurement != p.EvidenceUnitOfMeasurement)
                        completedQuantity = p.CompletedQuantity / _quantityCalculationService.GetConversionFactorUoM(p.ProductId, p.UnitOfMeasurement, p.EvidenceUnitOfMeasurement, p.ConversionFactorUoM);

                    string documentTypeName;
                    // Picks the document-type word used in the message; a foreign order that
                    // already has a sale document gets both words.
                    if (!doc.RelatedToInventoryDocument.Value)
                        documentTypeName = "handlowy";
                    else if (doc is ForeignOrderDocument foreignOrder && foreignOrder.SaleDocumentExists.Value)
                        documentTypeName = "handlowy i magazynowy";
                    else
                        documentTypeName = "magazynowy";

                    // Offers only get a warning (the last argument is false); other documents get
                    // an error. The light position is cast to the full position to reach its
                    // Quantity field.
                    if (doc is OfferDocument)
                        ((TradeBasePosition)p).Quantity.AddWarning(QuantityChangeMessages.PositionAlreadyCompleted(_lpService.GetLp(p, lightDocumentPositions), productName, p.CompletedQuantity, p.EvidenceUnitOfMeasurement, completedQuantity,
                            p.UnitOfMeasurement, documentTypeName, false));
                    else
                        ((TradeBasePosition)p).Quantity.AddError(QuantityChangeMessages.PositionAlreadyCompleted(_lpService.GetLp(p, lightDocumentPositions), productName, p.CompletedQuantity, p.EvidenceUnitOfMeasurement, completedQuantity,
                            p.UnitOfMeasurement, documentTypeName, true));
                }

                // Flags a position only if the document supports a tax category, the position is
                // not a set element, OO is false and the document is not a bonus correction. The
                // position must also have no tax category (null or 0) and use one of the two rates
                // looked up above.
                if (isValidateTaxCategoryPosition && doc.HasTaxCategoryId &&
                    (!p.IsElementOfSet && !p.OO && !isBonusCorrectionDocument && (p.TaxCategoryId == null || p.TaxCategoryId == 0) && (p.VatRateId == vatZwRateId || p.VatRateId == vatOssRateId)))
                    ((TradeBasePosition)p).TaxCategoryId.AddError(TradeBaseDocumentMessages.NoTaxCategoryInPosition(_lpService.GetLp(p, lightDocumentPositions)));
            }
        }

        /// <summary>
        /// Applies only to the sale and purchase DTO types aliased at the top.
        /// </summary>
        private void NonPayerContractorIsRequired(TradeBaseDocument doc)
        {
            // Kontrola obowiązku wpisania sprzedawcy/nabywcy, gdy dokument faktury jest zaznaczony 'Sprzedaż' dokumentu lub 'Zakup od...'
            if (doc is SaleDocument || doc is PurchaseDocument)
            {
                if (doc.IsNonPayerContractorDocument.Value)
                {
                    // The error needs both the id and the name to be missing. The name is compared
                    // only to null, so an empty name counts as given.
                    if (!doc.NonPayerContractorId.Value.HasValue && (doc.NonPayerContractorData.Name.Value == null))
                    {
                        string warning;
                        if (doc is SaleDocument)
                            warning = "Brak nabywcy dokumentu.";
                        else
                            warning = "Brak sprzedawcy dokumentu.";
                        // The XPath is passed explicitly so the error is tied to the
                        // NonPayerContractorId field path.
                        doc.NonPayerContractorId.AddError(warning, XPathExtensions.Join(doc.XPath, "NonPayerContractorId"));
                    }
                }
            }
        }

        private void NonPayerContractorNIPIsRequired(TradeBaseDocument doc)
        {
            // Kontrola obowiązku wpisania NIP kontrahenta, gdy dokument faktury jest zaznaczony 'Sprzedaż' dokumentu lub 'Zakup od...'
            if (doc.IsNonPayerContractorDocument.Value && String.IsNullOrEmpty(doc.NonPayerContractorData.NIP.Value))
            {
                // The warning fires only when a contractor is given by name or id; when both are
                // missing, NonPayerContractorIsRequired already reports it for sale and purchase
                // documents.
                if (!string.IsNullOrEmpty(doc.NonPayerContractorData.Name.Value) || doc.NonPayerContractorId.Value.HasValue)
                    doc.NonPayerContractorData.NIP.AddWarning(doc is SaleDocument ? "NIP nabywcy: Pole jest zalecane" : "NIP sprzedawcy: Pole jest zalecane");
            }
        }

        private void CheckCurrency(TradeBaseDocument doc)
        {
            // A currency is required only for documents that IsCurrencyDocument reports as
            // currency documents.
            if (String.IsNullOrEmpty(doc.Currency.Value) && doc.IsCurrencyDocument())
                doc.Currency.AddError("Błędnie określona lub nieokreślona waluta dokumentu.");
        }

        protected void CheckIsCurrencySameAsRegisterCurrency(TradeBaseDocument doc)
        {
            // Nothing is reported if the register is not found or accepts more than one currency.
            CashRegistry register = _cashRegistryRepository.GetRegisterById(doc.PayRegistryId.Value);
            if (register == null)
                return;

            if (!register.SingleCurrency)
                return;

            // An empty currency counts as PLN on both sides, so an empty document currency against
            // a PLN register gives no warning. A document in EUR against a register with no
            // currency does. The comparison is ordinal and case-sensitive.
            var docCurrency = string.IsNullOrEmpty(doc.Currency.Value) ? "PLN" : doc.Currency.Value;
            var registerCurrency = string.IsNullOrEmpty(register.CurrencyShortcut) ? "PLN" : register.CurrencyShortcut;

            if (!string.Equals(docCurrency, registerCurrency))
                doc.Currency.AddWarning(TradeBaseDocumentMessages.MismatchedCurrencyWarning(docCurrency, registerCurrency));
        }
    }
}
