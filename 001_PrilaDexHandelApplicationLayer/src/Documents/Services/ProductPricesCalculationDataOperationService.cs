/*
 * Serves the product price calculation form. It offers a built-in ValueChanged operation on every
 * data path and adds an Update operation on the calculation root path. ValueChanged copies the
 * suggested values into a ProductCalculationDTO and lets the product business service recalculate
 * base and sale prices, depending on which field changed. It then writes the base-price fields
 * back to the calculation. Update reads the product named by the calculation and compares it with
 * the suggested values; only if something differs does it lock the product, copy the suggested
 * purchase, base and per-price-type values onto it and save it.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services.Products;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class ProductPricesCalculationDataOperationService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IPopupUIService _popupUIService;
        private readonly IProductBusinessService _productBusinessService;
        private readonly ISalePriceTranslationService _salePriceTranslationService;
        private readonly IHmfCurrencyManager _hmfCurrencyManager;
        /// <summary>
        /// Root-joined path of the calculation node. GetOperations compares the requested path with
        /// it, so Update is offered only there.
        /// </summary>
        private static string PRODUCT_PRICES_CALCULATION_XPATH => "ProductPricesCalculation".JoinWithRoot();

        public ProductPricesCalculationDataOperationService(
            IMetadataDTOFactory metadataDTOFactory,
            IPopupUIService popupUIService,
            IProductBusinessService productBusinessService,
            ISalePriceTranslationService salePriceTranslationService,
            IHmfCurrencyManager hmfCurrencyManager
            )
        {
            _metadataDTOFactory = metadataDTOFactory;
            _popupUIService = popupUIService;
            _productBusinessService = productBusinessService;
            _salePriceTranslationService = salePriceTranslationService;
            _hmfCurrencyManager = hmfCurrencyManager;
        }

        /// <summary>
        /// Only Update and ValueChanged are reported as executable. Any other name is refused here,
        /// while ExecuteOperation just returns Ok for unknown names.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "Update":
                case "ValueChanged":
                    return Result.CanExecute(operationArgs);
                default:
                    return Result.CanNotExecute(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "Update":
                    return UpdateCalculatedPrices(operationArgs);
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                default:
                    return Result.Ok(operationArgs);
            }
        }

        /// <summary>
        /// The product is read and checked for validity first. Comparing before locking means an
        /// unchanged product is never locked or saved.
        /// </summary>
        private OperationResult UpdateCalculatedPrices(ExecuteOperationArgs args)
        {
            var calculation = _metadataDTOFactory.Create<ProductPricesCalculation>(args);
            var product = _metadataDTOFactory.Empty<Product>();
            product.Read(calculation.ProductId.Value);
            if (!product.IsValid())
            {
                _popupUIService.ShowError("Odczyt towaru nie powiódł się.");
                return Result.BreakOperations<ProductPricesCalculation>(args);
            }

            var prices = product.PriceTypes.GetItems<PriceType>() as List<PriceType>;
            var suggestedPrices = calculation.SuggestedPriceTypes.GetItems<PriceType>() as List<PriceType>;

            // Pairs each product price type with the suggested one that has the same id. Single
            // throws if a product price type has no suggested match or more than one.
            var mergedPrices = prices.Select(p => (p, suggestedPrices.Single(s => s.PriceTypeId.Value == p.PriceTypeId.Value))).ToList();
            if (!IsUpdateNeeded(product, calculation, mergedPrices))
            {
                return Result.Ok(args);
            }

            // The lock must succeed before any product value is written. A failed lock means
            // another user is editing, and nothing is changed.
            if (!product.Lock().Value)
            {
                _popupUIService.ShowError("Towar jest edytowany przez innego użytkownika.");
                return Result.BreakOperations<ProductPricesCalculation>(args);
            }

            product.BuyPrice.Value = calculation.SuggestedBuyPrice.Value;

            // The buy date is copied only when it is set (later than DateTime.MinValue) and later
            // than the calculation's creation date; otherwise the product keeps its own date.
            if (calculation.SuggestedBuyDate.Value.Date > DateTime.MinValue && calculation.SuggestedBuyDate.Value.Date > calculation.CreationDate.Value)
            {
                product.BuyDate.Value = calculation.SuggestedBuyDate.Value.Date;
            }

            product.BasePriceNetto.Value = calculation.SuggestedBasePriceNetto.Value;
            product.BasePriceCurrency.Value = calculation.SuggestedBasePriceCurrency.Value;
            product.BasePriceExchange.Value = calculation.SuggestedBasePriceExchange.Value;
            product.PriceRounding.Value = calculation.SuggestedPriceRounding.Value;
            product.SalePriceTranslation.Value = calculation.SuggestedSalePriceTranslation.Value;

            // Item1 is the product's price type and Item2 the suggested one, so values flow from
            // the suggestion onto the product.
            mergedPrices.ForEach(p =>
            {
                p.Item1.IsActive.Value = p.Item2.IsActive.Value;
                p.Item1.Overhead.Value = p.Item2.Overhead.Value;
                p.Item1.Margin.Value = p.Item2.Margin.Value;
                p.Item1.SalePrice.Value = p.Item2.SalePrice.Value;
                p.Item1.Currency.Value = p.Item2.Currency.Value;
            });

            // An error from Update breaks the chain without a popup, unlike the read and lock
            // failures above.
            if (!product.Update().IsError)
            {
                return Result.Ok(args);
            }

            return Result.BreakOperations<ProductPricesCalculation>(args);
        }

        /// <summary>
        /// Returns true when any compared value differs. A set suggested buy date later than the
        /// creation date always counts as a difference: with equal prices and a suggested date one
        /// day after creation, an update still happens, matching the date copy in
        /// UpdateCalculatedPrices.
        /// </summary>
        private bool IsUpdateNeeded(Product product, ProductPricesCalculation calculation, List<(PriceType, PriceType)> mergedPrices)
        {
            bool purchasePricesEqual = product.BuyPrice.Value == calculation.SuggestedBuyPrice.Value
                && !(calculation.SuggestedBuyDate.Value.Date > DateTime.MinValue && calculation.SuggestedBuyDate.Value.Date > calculation.CreationDate.Value.Date);

            bool basePricesEqual = product.BasePriceNetto.Value == calculation.SuggestedBasePriceNetto.Value
                && product.PriceRounding.Value == calculation.SuggestedPriceRounding.Value
                && product.BasePriceCurrency.Value == calculation.SuggestedBasePriceCurrency.Value
                && product.BasePriceExchange.Value == calculation.SuggestedBasePriceExchange.Value
                && product.SalePriceTranslation.Value == calculation.SuggestedSalePriceTranslation.Value;

            bool priceTypesEqual = !mergedPrices.Any(p =>
                p.Item1.IsActive.Value != p.Item2.IsActive.Value ||
                p.Item1.Overhead.Value != p.Item2.Overhead.Value ||
                p.Item1.Margin.Value != p.Item2.Margin.Value ||
                p.Item1.SalePrice.Value != p.Item2.SalePrice.Value ||
                p.Item1.Currency.Value != p.Item2.Currency.Value);

            return !(purchasePricesEqual && basePricesEqual && priceTypesEqual);
        }

        /// <summary>
        /// Recalculates suggested prices after a single field change. The changed field is
        /// identified by the event's FieldPath, which each branch tests against the calculation's
        /// fields.
        /// </summary>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            ProductPricesCalculation calculation = _metadataDTOFactory.Create<ProductPricesCalculation>(operationArgs);
            var eventParams = default(ExecuteEventOperationParams);
            if (operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
            }
            string fieldPath = eventParams.FieldPath;

            if (calculation.SuggestedBuyPrice.IsField(fieldPath))
            {
                // When the translation service says a buy price change should not affect sale
                // prices, the method returns before any recalculation and the calculation is left
                // as it is.
                if (!_salePriceTranslationService.ShouldChangeSalePricesAfterBuyPriceChanged(calculation.SuggestedBuyPrice.Value, calculation.SuggestedBasePriceNetto.Value, (SalePriceTranslation)calculation.SuggestedSalePriceTranslation.Value))
                {
                    return new OperationResult(operationArgs);
                }

                // Derives the net base price from the buy price and exchange rate, treating a
                // missing rate as 1. For example, buy price 120 at rate 4 gives 30, and with no
                // rate gives 120.
                calculation.SuggestedBasePriceNetto.Value = calculation.SuggestedBuyPrice.Value / calculation.SuggestedBasePriceExchange.Value.GetValueOrDefault(1d);
            }

            // Built after the base price derivation above, so the recalculation sees the new net
            // base price.
            ProductCalculationDTO calculationDto = this.ConvertCalculationToDTO(calculation);
            if (calculation.SuggestedBasePriceNetto.IsField(fieldPath) ||
                calculation.SuggestedBasePriceCurrency.IsField(fieldPath) ||
                calculation.SuggestedBasePriceExchange.IsField(fieldPath) ||
                calculation.SuggestedPriceRounding.IsField(fieldPath) ||
                calculation.SuggestedBuyPrice.IsField(fieldPath))
            {
                // A change to any base-price field or to the buy price triggers a sale-price
                // recalculation, passing the changed field's name.
                _productBusinessService.RecalculateSalePrices(calculationDto, eventParams.FieldName, null);

                if (calculation.SuggestedBasePriceCurrency.IsField(fieldPath))
                {
                    // After a currency change, a missing or zero exchange rate is fetched for the
                    // operation date (default if unset), creation date, document type and base
                    // type. A non-positive result falls back to 1.
                    if (calculationDto.BasePriceExchange.GetValueOrDefault(0) == 0)
                    {
                        double rate = _hmfCurrencyManager.GetExchangeRate(
                            calculation.SuggestedBasePriceCurrency.Value,
                            calculation.OperationDate.Value.GetValueOrDefault(),
                            calculation.CreationDate.Value,
                            calculation.DocumentTypeShortcut.Value,
                            calculation.BaseType.Value);
                        calculationDto.BasePriceExchange = (0 < rate ? rate : 1);
                    }
                }
            }

            // The first row is used only to test whether the changed path names one of the
            // price-type columns. The row that is actually recalculated is then resolved from the
            // path itself.
            PriceType priceType = calculation.SuggestedPriceTypes.Get<PriceType>(0);
            if (priceType != null)
            {
                if (priceType.IsActive.IsField(fieldPath, true) ||
                    priceType.Margin.IsField(fieldPath, true) ||
                    priceType.Overhead.IsField(fieldPath, true) ||
                    priceType.Currency.IsField(fieldPath, true) ||
                    priceType.CurrencyExchange.IsField(fieldPath, true) ||
                    priceType.SalePrice.IsField(fieldPath, true))
                {
                    priceType = calculation.SuggestedPriceTypes.GetRowByPath<PriceType>(fieldPath);
                    _productBusinessService.RecalculatePriceType(calculationDto, priceType, eventParams.FieldPath.Name());
                }
            }

            // Writes back the four base-price values, so the exchange rate fetched above and any
            // recalculated base values reach the calculation before the result is built.
            UpdateCalculationFromDTO(calculation, calculationDto);

            return _metadataDTOFactory.GetResult(calculation, operationArgs);
        }

        /// <summary>
        /// Maps the suggested values to the DTO expected by the product business service; the VAT
        /// field is filled from VatRateId.
        /// </summary>
        public ProductCalculationDTO ConvertCalculationToDTO(ProductPricesCalculation calculation)
        {
            return new ProductCalculationDTO
            {
                BasePriceCurrency = calculation.SuggestedBasePriceCurrency.Value,
                BasePriceNetto = calculation.SuggestedBasePriceNetto.Value,
                BasePriceExchange = calculation.SuggestedBasePriceExchange.Value,
                PriceRounding = calculation.SuggestedPriceRounding.Value,
                ValueVAT = calculation.VatRateId.Value,
                PriceTypes = calculation.SuggestedPriceTypes.GetItems<PriceType>()
            };
        }

        /// <summary>
        /// Copies only currency, net base price, exchange rate and rounding; no other DTO value is
        /// written back here.
        /// </summary>
        public void UpdateCalculationFromDTO(ProductPricesCalculation calculation, ProductCalculationDTO dto)
        {
            calculation.SuggestedBasePriceCurrency.Value = dto.BasePriceCurrency;
            calculation.SuggestedBasePriceNetto.Value = dto.BasePriceNetto;
            calculation.SuggestedBasePriceExchange.Value = dto.BasePriceExchange;
            calculation.SuggestedPriceRounding.Value = dto.PriceRounding;
        }

        public PrilaDex.Common.Metadata.API.DTO.DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// ValueChanged is offered on every path; Update is added only for the calculation root.
        /// </summary>
        public IList<PrilaDex.Common.Metadata.API.DTO.DataOperation> GetOperations(string dataXPath)
        {
            var ops = new List<PrilaDex.Common.Metadata.API.DTO.DataOperation>
            {
                new PrilaDex.Common.Metadata.API.DTO.DataOperation(dataXPath, "ValueChanged", "BuildIn"),
            };

            if (dataXPath == PRODUCT_PRICES_CALCULATION_XPATH)
            {
                ops.AddRange(new[]
                {
                    new PrilaDex.Common.Metadata.API.DTO.DataOperation(dataXPath, "Update"),
                });
            }


            return ops;
        }
    }
}
