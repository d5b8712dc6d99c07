/*
 * Handles the built-in data operations raised on the position list of sale, foreign order and
 * offer documents: value edits, adding and removing items, and adding a not-saved set. The host
 * asks CanExecuteOperation and then ExecuteOperation, which allocates a SaleBaseDocument from the
 * arguments and dispatches on the operation name. Most of the work is in the ValueChanged path,
 * which finds the edited position and chooses one of three chains depending on which field
 * changed. The first chain covers product, price, quantity, VAT and value edits, the second covers
 * price type, unit and discount edits, and the last covers OO edits. Every successful branch ends
 * by asking the DTO factory to build the result from the modified document.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Services;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class SaleBasePositionsDataOperationService : IDataOperationsService
    {
        #region Private fields

        /// <summary>
        /// Collaborators come in through the constructor and are only read afterwards; the
        /// calculation logic itself lives in them, and this class mainly decides which to call and
        /// in what order.
        /// </summary>
        private readonly IDiscountCalculationService discountCalculationService;
        private readonly IDiscountService discountService;
        private readonly IDocumentAllocator documentAllocator;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IQuantityCalculationService quantityCalculationService;
        private readonly IPriceCalculationService priceCalculationService;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly IWorkParametersRepository parametersRepository;
        private readonly IOOSetterService ooSetterService;
        private readonly ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService;
        private readonly IServiceExpenseService serviceExpenseService;
        private readonly IPriceRoundService priceRoundService;
        private readonly IPositionProductIdService saleBasePositionProductIdService;
        private readonly IPositionQuantityChangeService positionQuantityChangeService;
        private readonly ISellingPriceTypesRepository _sellingPriceTypesRepository;
        private readonly IProductSetHelperService _productSetHelperService;
        private readonly ISaleBasePositionUpdateService _saleBasePositionUpdateService;
        private readonly ITaxCategoryService _taxCategoryService;
        #endregion

        #region Public method
        /// <summary>
        /// Stores each injected service unchanged; no null checks are made, so a missing dependency
        /// surfaces only when the branch that uses it runs.
        /// </summary>
        public SaleBasePositionsDataOperationService(IDiscountCalculationService discountCalculationService,
            IDiscountService discountService,
            IDocumentAllocator documentAllocator,
            IMetadataDTOFactory metadataDTOFactory,
            IQuantityCalculationService quantityCalculationService,
            IPriceCalculationService priceCalculationService,
            ISalePositionCalculationService salePositionCalculationService,
            IVatRatesRepository vatRatesRepository,
            IWorkParametersRepository parametersRepository,
            IOOSetterService ooSetterService,
            ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
            IServiceExpenseService serviceExpenseService,
            IPriceRoundService priceRoundService,
            IPositionProductIdService saleBasePositionProductIdService,
            IPositionQuantityChangeService positionQuantityChangeService,
            ISellingPriceTypesRepository sellingPriceTypesRepository,
            IProductSetHelperService productSetHelperService,
            ISaleBasePositionUpdateService saleBasePositionUpdateService,
            ITaxCategoryService taxCategoryService)
        {
            this.discountCalculationService = discountCalculationService;
            this.discountService = discountService;
            this.documentAllocator = documentAllocator;
            this.metadataDTOFactory = metadataDTOFactory;
            this.quantityCalculationService = quantityCalculationService;
            this.priceCalculationService = priceCalculationService;
            this.salePositionCalculationService = salePositionCalculationService;
            this.vatRatesRepository = vatRatesRepository;
            this.parametersRepository = parametersRepository;
            this.ooSetterService = ooSetterService;
            this.saleBaseDocumentBusinessService = saleBaseDocumentBusinessService;
            this.serviceExpenseService = serviceExpenseService;
            this.priceRoundService = priceRoundService;
            this.saleBasePositionProductIdService = saleBasePositionProductIdService;
            this.positionQuantityChangeService = positionQuantityChangeService;
            this._sellingPriceTypesRepository = sellingPriceTypesRepository;
            this._productSetHelperService = productSetHelperService;
            this._saleBasePositionUpdateService = saleBasePositionUpdateService;
            this._taxCategoryService = taxCategoryService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // OperationParams is cast to a dictionary and "IsEdited" is read as a nullable bool,
            // so null params or a null value both give false.
            var isEdited = ((bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]).GetValueOrDefault();

            // The four names accepted here must match those dispatched in ExecuteOperation and
            // those published by GetOperations; any other name is answered with the
            // not-implemented error.
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                case "AddItemToList":
                case "RemoveItemsFromList":
                case "AddNotSavedSetToolbarButton":
                    return new OperationResult(operationArgs, isEdited);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The document is allocated inside the OperationContext scope, before the switch, so
            // an unknown operation name still allocates a document before the not-implemented
            // result is returned.
            using (new OperationContext())
            {
                var doc = CreateDocument(operationArgs);

                switch (operationArgs.OperationName)
                {
                    case "ValueChanged":
                        return ExecuteValueChanged(operationArgs, doc);

                    case "AddItemToList":
                        return ExecuteAddItemToList(operationArgs, doc);

                    case "RemoveItemsFromList":
                        return ExecuteRemoveItemsFromList(operationArgs, doc);

                    case "AddNotSavedSetToolbarButton":
                        return AddNotSavedSet(operationArgs, doc);

                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }
        #endregion       

        #region AddNotSavedSet
        /// <summary>
        /// Works like AddItemToList but refuses correction documents with an error result, leaving
        /// the document untouched.
        /// </summary>
        private OperationResult AddNotSavedSet(ExecuteOperationArgs operationArgs, SaleBaseDocument doc)
        {
            if (doc.IsCorrection.Value)
            {
                return Result.Error(operationArgs, "Do korekt nie można dodawać elementów kompletu.");
            }
            // The last position of the list is taken as the one just added by the host.
            var newPos = doc.GetLastPosition<SaleBasePosition>();
            InitNewPosition(newPos, doc);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }
        #endregion

        #region AddItemToList
        /// <summary>
        /// Initialises the position appended by the host, which is assumed to be the last one, and
        /// returns the refreshed document DTO.
        /// </summary>
        private OperationResult ExecuteAddItemToList(ExecuteOperationArgs operationArgs, SaleBaseDocument doc)
        {
            var newPos = doc.GetLastPosition<SaleBasePosition>();
            InitNewPosition(newPos, doc);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// A null position (empty list) is skipped silently. Otherwise the discount is reset to 0
        /// and the VAT rate is set from the update service; when that service returns null the
        /// position keeps whatever VAT rate it already had.
        /// </summary>
        private void InitNewPosition(SaleBasePosition newPos, SaleBaseDocument doc)
        {
            if (null != newPos)
            {
                newPos.Discount.Value = 0;
                var newPositionVatRate = _saleBasePositionUpdateService.GetVatRateForNewPosition(doc);
                if (newPositionVatRate != null)
                {
                    newPos.VatRateId.Value = newPositionVatRate.Id;
                }
            }
        }
        #endregion

        #region RemoveItemFromList
        /// <summary>
        /// Removing positions can change the document totals, so only the split-payment flag is
        /// recomputed here before the result is built.
        /// </summary>
        private OperationResult ExecuteRemoveItemsFromList(ExecuteOperationArgs operationArgs, SaleBaseDocument doc)
        {
            saleBaseDocumentBusinessService.SetSplitPayment(doc);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }
        #endregion

        #region ValueChanged

        #region AdjustValue
        /// <summary>
        /// Thin wrapper; the quantity service decides how the position value follows from its
        /// quantity.
        /// </summary>
        private void AdjustValueByQuantity(SaleBaseDocument doc, SaleBasePosition position)
        {
            quantityCalculationService.AdjustValueByQuantity(doc, position);
        }

        /// <summary>
        /// Thin wrapper; the price service decides how the position value follows from its price.
        /// </summary>
        private void AdjustValueByPrice(SaleBaseDocument doc, SaleBasePosition position)
        {
            priceCalculationService.AdjustValueByPrice(doc, position);
        }
        #endregion

        #region ExecuteValueChanged
        /// <summary>
        /// Entry point for a field edit inside the positions list. The result stays a plain empty
        /// OperationResult when the event parameters are missing, target another element, or point
        /// at no row; otherwise exactly one of the three branches below builds the returned DTO.
        /// </summary>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, SaleBaseDocument doc)
        {
            var result = new OperationResult(operationArgs);
            if (operationArgs.OperationParams.TryGetValue("EventParams", out var eventParamsObj) && eventParamsObj is ExecuteEventOperationParams executeEventParams)
            {
                // Edits outside the DocumentPositions element belong to other handlers, so they
                // are ignored here.
                if (!string.Equals(executeEventParams.FieldName, doc.DocumentPositions.ElementName))
                    return result;

                // The field path both locates the row and, through IsField, tells which column of
                // that row was edited.
                var position = doc.DocumentPositions.GetRowByPath<SaleBasePosition>(executeEventParams.FieldPath);

                if (null == position)
                    return result;

                // A product change, or on advance invoices with no empty sets a change of the
                // related-position dropdown, triggers the product-id handling.
                var execute = position.ProductId.IsField(executeEventParams.FieldPath);
                if (doc.IsAdvanceInvoice() && !doc.HasSetsWithoutElements())
                {
                    // The row is read again as SalePosition to reach the dropdown field; if the
                    // row is not a SalePosition this lookup can be null.
                    var saleCorrectionPosition = doc.DocumentPositions.GetRowByPath<SalePosition>(executeEventParams.FieldPath);
                    execute |= saleCorrectionPosition.RelatedPositionIdForDropdown.IsField(executeEventParams.FieldPath);
                }
                if (execute)
                {
                    // Product handling runs on ordinary documents, and on corrections only for
                    // positions newly added to the correction, so existing corrected lines keep
                    // their product.
                    if (!doc.IsCorrection.Value || position.IsNewCorrectPosition.Value)
                    {
                        result = saleBasePositionProductIdService.ExecuteProductIdValueChanged(operationArgs, executeEventParams, doc, position);
                        // An error from the product service stops the whole edit; the later price
                        // and value steps would otherwise run on a half-applied product change.
                        if (result.IsError)
                        {
                            return result;
                        }
                    }
                }

                // Price, gross price, allowed quantity, VAT rate, net value and gross value edits
                // take this chain, which always returns and never reaches the later branches.
                if (ShouldCalculateSalePositionValue(executeEventParams, doc, position))
                {
                    // At most one adjustment runs: quantity-driven adjustment takes precedence and
                    // the price-driven one is tried only when it does not apply.
                    if (ShouldCalculteQuantity(doc, position, executeEventParams))
                    {
                        AdjustValueByQuantity(doc, position);
                    }
                    else if (ShouldCalculatePrice(doc, position, executeEventParams))
                    {
                        AdjustValueByPrice(doc, position);
                    }

                    // After a VAT change the price-list price on the other side of net/gross is
                    // rebuilt first, then the tax category is derived from the updated position.
                    if (position.VatRateId.IsField(executeEventParams.FieldPath))
                    {
                        RecalculatePriceListPriceAfterVatRateChanged(doc, position);

                        position.TaxCategoryId.Value = _taxCategoryService.GetTaxCategoryId(position, doc);
                    }

                    // Its returned DTO is discarded; only the side effects on the position matter
                    // here.
                    ExecuteSalePositionValueChanged(operationArgs, doc, position);

                    // Runs after the position calculation so that the list price is backed out of
                    // the freshly computed price and discount.
                    if (ShouldCopyPriceToListPriceList(doc, position))
                    {
                        CopyPriceToListPriceList(operationArgs, doc, position);
                    }

                    if (ShouldCalculteQuantity(doc, position, executeEventParams))
                    {
                        RecalculateQuantity(doc, position);
                    }

                    // This overload takes the raw field path and checks the work parameter, unlike
                    // the service-backed overload used for AdjustValueByPrice above.
                    if (ShouldCalculatePrice(doc, position, executeEventParams.FieldPath))
                    {
                        RecalculatePrice(doc, position);
                    }

                    if (ShouldCalculateDiscount(doc, position, executeEventParams.FieldPath))
                    {
                        CalculateDiscount(doc, position, executeEventParams.FieldPath);
                    }

                    // Service-expense updates are decided by the expense service from the position
                    // and field path, independently of the price steps above.
                    if (serviceExpenseService.ShouldUpdateServiceExpense(position, executeEventParams.FieldPath))
                    {
                        serviceExpenseService.UpdateServiceExpense(position, doc);
                    }

                    if (serviceExpenseService.ShouldUpdateBasePriceIfEmpty(executeEventParams, position))
                    {
                        serviceExpenseService.UpdateBasePriceIfEmpty(doc, position);
                    }

                    return metadataDTOFactory.GetResult(doc, operationArgs);
                }

                // Price type, unit of measurement and discount edits are recalculated here; a unit
                // change first refreshes the conversion factor.
                if (ShouldRecalculatePricesSalePosition(executeEventParams.FieldPath, position))
                {
                    if (ShouldUpdateConversionFactorUoM(executeEventParams.FieldPath, position))
                    {
                        // The factor must be stored before the evidence quantity is recomputed,
                        // since that recomputation reads the new factor.
                        UpdateConversionFactorUoM(operationArgs, doc, position);
                        quantityCalculationService.RecalculateEvidenceQuantity(position);
                    }

                    string fieldPath = GetFieldPath(operationArgs);
                    if (position.Discount.IsField(fieldPath))
                    {
                        // Variant choice for a discount edit: correction positions use
                        // CorrectionDiscount; positions with a product but no price type use
                        // Price; all others use PriceType. The typed discount is passed on, with
                        // null taken as 0.
                        RecalculateVariant calculation = RecalculateVariant.PriceType;
                        if (position.IsCorrectionPosition.Value)
                        {
                            calculation = RecalculateVariant.CorrectionDiscount;
                        }
                        else if (position.ProductId.Value != 0 && position.PriceTypeId.Value == 0)
                        {
                            calculation = RecalculateVariant.Price;
                        }

                        salePositionCalculationService.EfficientCalculation(doc, position, calculation, fieldPath, prices: true, newDiscount: position.Discount.Value.GetValueOrDefault());
                    }
                    else
                    {
                        // Price type and unit edits recalculate through the Discount variant and
                        // pass no new discount.
                        salePositionCalculationService.EfficientCalculation(doc, position, RecalculateVariant.Discount, fieldPath, prices: true, newDiscount: null);
                    }

                    return metadataDTOFactory.GetResult(doc, operationArgs);
                }

                // Only reached when neither earlier branch matched; the OO change is delegated and
                // the DTO rebuilt.
                if (position.OO.IsField(executeEventParams.FieldPath))
                {
                    ooSetterService.ChangeOO(doc, position);
                    result = metadataDTOFactory.GetResult(doc, operationArgs);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when an allowed quantity edit happened or when the work-parameter price
        /// recalculation applies. Otherwise it is true only for the price column that matches the
        /// document: PriceGross when PriceKind is 1, Price for any other kind.
        /// </summary>
        private bool ShouldCalculateDiscount(SaleBaseDocument doc, SaleBasePosition position, string fieldPath)
        {
            if (!(position.Quantity.IsField(fieldPath) && positionQuantityChangeService.CanChangePositionQuantity(doc, position, out _)) && !ShouldCalculatePrice(doc, position, fieldPath))
            {
                return doc.PriceKind.Value == 1 ? position.PriceGross.IsField(fieldPath) : position.Price.IsField(fieldPath);
            }
            else
            {
                return true;
            }
        }

        private void CalculateDiscount(SaleBaseDocument document, SaleBasePosition position, string fieldPath)
        {
            // A missing or DateTime.MinValue operation date falls back to today, so the
            // quantity-discount lookup always has a date.
            DateTime date = document.OperationDate.Value != null && document.OperationDate.Value != DateTime.MinValue ? document.OperationDate.Value.Value : DateTime.Today;
            // A quantity edit on a product with quantity discounts recalculates through the
            // QuantityDiscount variant; everything else recomputes the plain discount.
            if (position.Quantity.IsField(fieldPath) && discountService.HasProductQuantityDiscount(position.ProductId.Value, date))
            {
                salePositionCalculationService.EfficientCalculation(document, position, RecalculateVariant.QuantityDiscount, fieldPath, prices: true, newDiscount: null);
            }
            else
            {
                // The position is read as a light price-only snapshot matched by NodeId; First
                // throws if the node is not in the list. The new discount is written back with
                // _Modified set so SetItem stores it.
                var first = document.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetPricesProperties).First((SaleBasePositionLight r) => r.NodeId == position.NodeId.Value);
                first.Discount = discountCalculationService.Calculate(document, first);
                first._Modified = true;
                document.DocumentPositions.SetItem(first, SaleBasePositionLightPropertyHelper.GetPricesProperties);
            }
        }

        private void RecalculatePrice(SaleBaseDocument doc, SaleBasePosition position)
        {
            // Price is value divided by quantity and rounded, on the gross or net side per
            // PriceKind. For example, a net value of 100 over quantity 4 gives price 25. A zero
            // quantity avoids the division and recalculates the quantity instead.
            if (position.Quantity.Value != 0)
            {
                switch (doc.PriceKind.Value)
                {
                    case 1:
                        position.PriceGross.Value = priceRoundService.RoundPrice(position.ValueGross.Value / position.Quantity.Value);
                        break;
                    default:
                        position.Price.Value = priceRoundService.RoundPrice(position.Value.Value / position.Quantity.Value);
                        break;
                }
            }
            else
            {
                RecalculateQuantity(doc, position);
            }
        }

        /// <summary>
        /// Does nothing for positions without a price type. When the price type's kind differs from
        /// the document's PriceKind, the whole position is recalculated through the Discount
        /// variant. Otherwise the list price on the document's side is kept and the opposite side
        /// is reconverted with the new rate.
        /// </summary>
        private void RecalculatePriceListPriceAfterVatRateChanged(SaleBaseDocument doc, SaleBasePosition position)
        {
            var priceTypeId = position.PriceTypeId.Value;
            if (priceTypeId == 0)
            {
                return;
            }

            var priceType = _sellingPriceTypesRepository.GetById(priceTypeId);
            if ((int)priceType.Kind != doc.PriceKind.Value)
            {
                // The field path passed is the literal name "VatRateId", as produced by nameof.
                salePositionCalculationService.EfficientCalculation(new EfficientCalculationRequest
                {
                    Document = doc,
                    Position = position,
                    Calculation = RecalculateVariant.Discount,
                    FieldPath = nameof(position.VatRateId),
                    Prices = true
                });
                return;
            }

            // A missing VAT rate is treated as rate 0 in the conversions below.
            var vatRate = vatRatesRepository.GetById(position.VatRateId.Value);

            // Gross documents derive the net list price from the gross one; any other kind derives
            // gross from net. Both are rounded with the position's own rounding mode.
            if (doc.PriceKind.Value == 1)
            {
                var net = priceCalculationService.Gross2Net(position.PriceListPriceGross.Value, vatRate?.Value ?? 0);
                position.PriceListPrice.Value = priceRoundService.RoundPrice(net, (PriceRounding)(int)position.PriceRounding.Value);
            }
            else
            {
                var gross = priceCalculationService.Net2Gross(position.PriceListPrice.Value, vatRate?.Value ?? 0);
                position.PriceListPriceGross.Value = priceRoundService.RoundPrice(gross, (PriceRounding)(int)position.PriceRounding.Value);
            }
        }

        /// <summary>
        /// True only when the edited value column matches the document kind (net Value with
        /// PriceKind 2, ValueGross with PriceKind 1) and the work parameter is set to
        /// ValueAfterQuantityChange.
        /// </summary>
        private bool ShouldCalculatePrice(SaleBaseDocument doc, SaleBasePosition position, string fieldPath)
        {
            var calculationSetting = parametersRepository.CalculationAfterProductValueChanged();
            return (doc.PriceKind.Value == 2 && position.Value.IsField(fieldPath) || doc.PriceKind.Value == 1 && position.ValueGross.IsField(fieldPath)) && calculationSetting == PositionCalculation.ValueAfterQuantityChange;
        }

        /// <summary>
        /// The actual recalculation is delegated to the quantity service, which works from the
        /// position's current value and price.
        /// </summary>
        private void RecalculateQuantity(SaleBaseDocument doc, SaleBasePosition position)
        {
            priceRoundService.RoundPrice(position.Quantity.Value);

            quantityCalculationService.RecalculateQuantity(doc, position);
        }

        /// <summary>
        /// True for edits of Price, PriceGross, VatRateId, Value or ValueGross, and for Quantity
        /// only when the quantity service allows the position's quantity to change.
        /// </summary>
        private bool ShouldCalculateSalePositionValue(ExecuteEventOperationParams eventParams, SaleBaseDocument doc, SaleBasePosition position)
        {
            if (!position.Price.IsField(eventParams.FieldPath) && !position.PriceGross.IsField(eventParams.FieldPath) && (!position.Quantity.IsField(eventParams.FieldPath) || !positionQuantityChangeService.CanChangePositionQuantity(doc, position, out _)) && !position.VatRateId.IsField(eventParams.FieldPath) && !position.Value.IsField(eventParams.FieldPath))
            {
                return position.ValueGross.IsField(eventParams.FieldPath);
            }

            return true;
        }

        /// <summary>
        /// Copying is needed when the position has no price type, or when the list price on the
        /// document's side is still zero.
        /// </summary>
        private bool ShouldCopyPriceToListPriceList(SaleBaseDocument document, SaleBasePosition position)
        {
            if (position.PriceTypeId.Value == 0)
            {
                return true;
            }

            return document.PriceKind.Value == 1 ? position.PriceListPriceGross.Value == 0 : position.PriceListPrice.Value == 0;
        }

        /// <summary>
        /// Variant that also builds a DTO; the caller in ExecuteValueChanged ignores the returned
        /// result.
        /// </summary>
        private OperationResult CopyPriceToListPriceList(ExecuteOperationArgs operationArgs, SaleBaseDocument document, SaleBasePosition position)
        {
            CopyPriceToListPriceList(document, position);
            return metadataDTOFactory.GetResult(document, operationArgs);
        }

        /// <summary>
        /// Turns the current price into a manual list price. The price type is cleared and the
        /// discount is backed out of the price, then the opposite net/gross side is derived with
        /// the position's VAT rate and rounding. OriginalPriceListPrice is set to the net list
        /// price and the light row is written back.
        /// </summary>
        private void CopyPriceToListPriceList(SaleBaseDocument document, SaleBasePosition position)
        {
            var positionVatRate = vatRatesRepository.GetById(position.VatRateId.Value);
            bool isGrossDoc = document.PriceKind.Value == 1;
            var positionLight = document.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetPricesProperties).First((SaleBasePositionLight r) => r.NodeId == position.NodeId.Value);
            positionLight.PriceTypeId = 0;
            // The divisor is 1 − discount/100. For example, price 90 with a 10% discount gives 0.9
            // and a list price of 100. A discount of 100% or more would give zero or less, so 1 is
            // used and the list price equals the price.
            var discountPercentage = decimal.One - positionLight.Discount.GetValueOrDefault() / 100;
            if (discountPercentage <= 0)
            {
                discountPercentage = decimal.One;
            }
            if (isGrossDoc)
            {
                positionLight.PriceListPriceGross = priceRoundService.RoundPrice(positionLight.PriceGross / discountPercentage);
                positionLight.PriceListPrice = priceCalculationService.Gross2Net(positionLight.PriceListPriceGross, positionVatRate?.Value ?? 0);
                positionLight.PriceListPrice = priceRoundService.RoundPrice(positionLight.PriceListPrice, (PriceRounding)(int)positionLight.PriceRounding);
            }
            else
            {
                positionLight.PriceListPrice = priceRoundService.RoundPrice(positionLight.Price / discountPercentage);
                positionLight.PriceListPriceGross = priceCalculationService.Net2Gross(positionLight.PriceListPrice, positionVatRate?.Value ?? 0);
                positionLight.PriceListPriceGross = priceRoundService.RoundPrice(positionLight.PriceListPriceGross, (PriceRounding)(int)positionLight.PriceRounding);
            }

            positionLight.OriginalPriceListPrice = positionLight.PriceListPrice;
            positionLight._Modified = true;
            document.DocumentPositions.SetItem(positionLight, SaleBasePositionLightPropertyHelper.GetPricesProperties);

            // For a set, each element that passes the same copy test gets the same treatment
            // recursively, so nested sets are handled through this same method.
            if (positionLight.IsSet)
            {
                foreach (var setElement in _productSetHelperService.GetElementsOfSet<SaleBasePosition>(document, positionLight.NodeId))
                {
                    if (ShouldCopyPriceToListPriceList(document, setElement))
                    {
                        CopyPriceToListPriceList(document, setElement);
                    }
                }
            }
        }

        /// <summary>
        /// Delegates the decision to the quantity service with the edited field path.
        /// </summary>
        private bool ShouldCalculteQuantity(SaleBaseDocument doc, SaleBasePosition position, ExecuteEventOperationParams eventParams)
        {
            return quantityCalculationService.ShouldCalculateQuantity(doc, position, eventParams.FieldPath);
        }

        /// <summary>
        /// Overload taking the event parameters; the price service decides, unlike the field-path
        /// overload that reads the work parameter.
        /// </summary>
        private bool ShouldCalculatePrice(SaleBaseDocument doc, SaleBasePosition position, ExecuteEventOperationParams eventParams)
        {
            return priceCalculationService.ShouldCalculatePrice(doc, position, eventParams);
        }

        /// <summary>
        /// Recalculates the position through the PriceType variant without touching prices. After a
        /// VAT edit on a SalePosition it also updates the VAT register, including set elements.
        /// </summary>
        private OperationResult ExecuteSalePositionValueChanged(ExecuteOperationArgs operationArgs, SaleBaseDocument doc, SaleBasePosition position)
        {
            string fieldPath = GetFieldPath(operationArgs);
            priceRoundService.RoundPrice(position.Quantity.Value);

            salePositionCalculationService.EfficientCalculation(doc, position, RecalculateVariant.PriceType, fieldPath, prices: false, newDiscount: null);
            if (operationArgs.OperationParams.TryGetValue("EventParams", out var eventParamsObj)
                && eventParamsObj is ExecuteEventOperationParams executeEventParams
                && position.VatRateId.IsField(executeEventParams.FieldPath)
                && position is SalePosition)
            {

                salePositionCalculationService.UpdateVatRegisterIncludingSets(position as SalePosition, doc as SaleDocument);
            }

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// A unit-of-measurement change counts only for non-set positions, or for sets without a
        /// positive product id.
        /// </summary>
        private bool ShouldRecalculatePricesSalePosition(string fieldPath, SaleBasePosition position)
        {
            return
                position.PriceTypeId.IsField(fieldPath)
                || (position.UnitOfMeasurement.IsField(fieldPath) && (!position.IsSet.Value || position.ProductId.Value <= 0))
                || position.Discount.IsField(fieldPath);
        }

        private bool ShouldUpdateConversionFactorUoM(string fieldPath, SaleBasePosition position)
        {
            return position.UnitOfMeasurement.IsField(fieldPath);
        }

        /// <summary>
        /// The conversion factor is computed from the product, the chosen unit and the evidence
        /// unit; the built DTO is not used by the caller.
        /// </summary>
        private OperationResult UpdateConversionFactorUoM(ExecuteOperationArgs operationArgs, SaleBaseDocument doc, SaleBasePosition position)
        {
            position.ConversionFactorUoM.Value = quantityCalculationService.GetConversionFactorUoM(position.ProductId.Value, position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value, 0m);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Reads the same "EventParams" entry as ExecuteValueChanged; returns an empty string when
        /// it is missing, which matches no field.
        /// </summary>
        private string GetFieldPath(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<ExecuteEventOperationParams>("EventParams")?.FieldPath ?? string.Empty;
        }
        #endregion

        #endregion

        #region Private methods
        /// <summary>
        /// The allocator builds the typed document from the operation arguments; every execution
        /// works on this fresh instance.
        /// </summary>
        private SaleBaseDocument CreateDocument(ExecuteOperationArgs operationArgs)
        {
            return documentAllocator.Create<SaleBaseDocument>(operationArgs);
        }

        /// <summary>
        /// Publishes the four supported operations for a data path. All but ValueChanged get
        /// ExecutionPriority -100, while ValueChanged keeps the default.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, "ValueChanged", "BuildIn"),
                new DataOperation(dataXPath, "RemoveItemsFromList", "BuildIn") { ExecutionPriority = -100 },
                new DataOperation(dataXPath, "AddItemToList", "BuildIn") { ExecutionPriority = -100 },
                new DataOperation(dataXPath, "AddNotSavedSetToolbarButton", "BuildIn") { ExecutionPriority = -100 }
            };
        }

        /// <summary>
        /// CRUD operation names are never claimed by this service; other names are looked up in the
        /// published list.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
                return null;

            var operations = GetOperations(dataXPath);
            return operations.GetOperationByName(operationName);
        }

        /// <summary>
        /// Error result naming the operation and data path, used for any name outside the supported
        /// four.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return
                new OperationResult(
                    operationArgs,
                    $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                    MessageSeverity.Error);
        }

        /// <summary>
        /// A new array is built on each access, listing the DocumentPositions path under the three
        /// document roots this service serves.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot("SaleDocument", "DocumentPositions"),
            XPathExtensions.JoinWithRoot("ForeignOrderDocument", "DocumentPositions"),
            XPathExtensions.JoinWithRoot("OfferDocument", "DocumentPositions"),
        };
        #endregion
    }
}
