/*
 * Handles data operations on the positions of a purchase document. The host first asks
 * CanExecuteOperation whether an operation may run, then calls ExecuteOperation, which builds a
 * PurchaseDocument from the arguments. It then dispatches by operation name to a handler for an
 * added row, removed rows, a changed field, the price calculation window, or a new foreign code.
 * For added rows and changed fields, a light snapshot of all positions is read first, so VAT-rate
 * changes can be applied across the list before the injected services recalculate positions. Most
 * handlers finish by asking the DTO factory to turn the changed document back into the operation
 * result.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;
using static PrilaDex.Common.Metadata.API.Extensions.XPathExtensions;
using static PrilaDex.Handel.Interfaces.Metadata.DTO.PurchasePositionLight;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// The class keeps no mutable state of its own, only read-only services and static paths, so
    /// each call works only on the document built from its own arguments.
    /// </summary>
    public class PurchasePositionsDataOperationService : IDataOperationsService
    {
        /// <summary>
        /// Used in both directions: it builds the typed document from the operation arguments and
        /// turns the modified document back into an OperationResult.
        /// </summary>
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IPurchasePositionProductIdService _positionProductIdService;
        private readonly IVatCalculationService _vatCalculationService;
        private readonly IPurchasePositionUpdateService _purchasePositionUpdateService;
        private readonly IPurchasePositionCalculationService _purchasePositionCalculationService;
        private readonly IPurchaseBaseDocumentBusinessService _purchaseBaseDocumentBusinessService;
        private readonly IPositionQuantityChangeService _positionQuantityChangeService;
        private readonly IOOSetterService _ooSetterService;
        private readonly IProductPricesCalculationService _productPricesCalculationService;

        private readonly IProductRepository _productRepository;
        private readonly IForeignCodeService _foreignCodeService;
        private readonly ITaxCategoryService _taxCategoryService;

        /// <summary>
        /// Paths are built from type and property names, rooted at the document, down to a single
        /// position field; together with the two below they are listed in DataXPaths so operations
        /// are also offered for these fields.
        /// </summary>
        private static readonly string XPATH_PRICE = JoinWithRoot(nameof(PurchaseDocument), nameof(PurchaseDocument.DocumentPositions), nameof(PurchasePosition), nameof(PurchasePosition.Price));
        private static readonly string XPATH_PRICE_GROSS = JoinWithRoot(nameof(PurchaseDocument), nameof(PurchaseDocument.DocumentPositions), nameof(PurchasePosition), nameof(PurchasePosition.PriceGross));
        private static readonly string XPATH_FOREIGNCODE = JoinWithRoot(nameof(PurchaseDocument), nameof(PurchaseDocument.DocumentPositions), nameof(PurchasePosition), nameof(PurchasePosition.ForeignCode));

        public PurchasePositionsDataOperationService(
            IMetadataDTOFactory metadataDTOFactory,
            IPurchasePositionProductIdService positionProductIdService,
            IVatCalculationService vatCalculationService,
            IPurchasePositionUpdateService purchasePositionUpdateService,
            IPurchasePositionCalculationService purchasePositionCalculationService,
            IPurchaseBaseDocumentBusinessService purchaseBaseDocumentBusinessService,
            IPositionQuantityChangeService positionQuantityChangeService,
            IOOSetterService ooSetterService,
            IProductPricesCalculationService productPricesCalculationService,
            IProductRepository productRepository,
            IForeignCodeService foreignCodeService,
            ITaxCategoryService taxCategoryService

            )
        {
            _metadataDTOFactory = metadataDTOFactory;
            _positionProductIdService = positionProductIdService;
            _vatCalculationService = vatCalculationService;
            _purchasePositionUpdateService = purchasePositionUpdateService;
            _purchasePositionCalculationService = purchasePositionCalculationService;
            _purchaseBaseDocumentBusinessService = purchaseBaseDocumentBusinessService;
            _positionQuantityChangeService = positionQuantityChangeService;
            _ooSetterService = ooSetterService;
            _productPricesCalculationService = productPricesCalculationService;
            _productRepository = productRepository;
            _foreignCodeService = foreignCodeService;
            _taxCategoryService = taxCategoryService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A missing parameter set or a null value falls back to false, so operations are
            // treated as not in edit mode.
            var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;

            switch (operationArgs.OperationName)
            {
                case "AddItemToList":
                case "RemoveItemsFromList":
                case "ValueChanged":
                    // All three list operations get a result built from the edit flag, so whether
                    // they may run follows the document's edit state.
                    return new OperationResult(operationArgs, isEdited);
                case "PricesCalculation":
                    // Price calculation is allowed whether or not the document is being edited.
                    return Result.CanExecute(operationArgs);
                case "AddNewForeignCode":
                    return CanExecuteAddNewForeignCode(operationArgs);
                default:
                    // Any other name yields an error result naming the operation and data path.
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The context scope spans document creation and the whole handler; it is disposed once
            // the handler's result is returned.
            using (new OperationContext())
            {
                var doc = _metadataDTOFactory.Create<PurchaseDocument>(operationArgs);

                // Starts empty; only the add and value-change handlers read the snapshot, so the
                // other operations skip reading positions.
                IList<PurchasePositionLight> documentPositions = new List<PurchasePositionLight>();
                switch (operationArgs.OperationName)
                {
                    case "AddItemToList":
                    case "ValueChanged":
                        {
                            // Props, taken from the static import of PurchasePositionLight,
                            // selects the properties copied into each light row.
                            documentPositions = doc.DocumentPositions.GetItems<PurchasePositionLight>(Props);
                            break;
                        }
                }

                switch (operationArgs.OperationName)
                {
                    case "AddItemToList":
                        return AddItemToList(operationArgs, doc, documentPositions);
                    case "RemoveItemsFromList":
                        return RemoveItemsFromList(operationArgs, doc);
                    case "ValueChanged":
                        return ExecuteValueChanged(operationArgs, doc, documentPositions);
                    case "PricesCalculation":
                        return ExecutePricesCalculation(doc, operationArgs);
                    case "AddNewForeignCode":
                        return ExecuteAddNewForeignCode(doc, operationArgs);
                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        private OperationResult ExecutePricesCalculation(PurchaseDocument doc, ExecuteOperationArgs operationArgs)
        {
            // A null or -1 node id means no row has focus.
            int? positionNodeId = operationArgs.OperationParams["FocusedItem"] as int?;

            if ((positionNodeId ?? -1) == -1)
            {
                return Result.Error(operationArgs, "Brak aktywnego wiersza");
            }

            // The window returns a tuple; only an OK answer changes the document.
            var prices = _productPricesCalculationService.OpenCalculationWindow(doc, positionNodeId!.Value);

            if (prices.messageResult == MessageResult.OK)
            {
                var position = doc.DocumentPositions.Get<PurchasePosition>(positionNodeId!.Value);
                // A null new buy price writes the default value of the price type rather than
                // leaving the old price.
                position.Price.Value = prices.newBuyPrice ?? default;
                // Recalculation makes the derived amounts follow the newly written price.
                _purchasePositionCalculationService.RecalculatePosition(doc, position);
                var result = _metadataDTOFactory.GetResult(doc, operationArgs);
                // The result carries this flag so the update is applied without validation.
                result["UpdateWithoutValidation"] = true;
                return result;
            }

            // A cancelled window leaves the document untouched and returns a plain OK result
            // without converting the document.
            return Result.Ok(operationArgs);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs,
            PurchaseDocument doc,
            IList<PurchasePositionLight> documentPositions)
        {
            // Starts as an empty result; if no handler replaces it, it still reaches the final
            // conversion at the end.
            var result = new OperationResult(operationArgs);

            if (operationArgs.OperationParams.TryGetValue("EventParams", out var eventParams) &&
                eventParams is ExecuteEventOperationParams eventOperationParams)
            {
                // Only events raised on the positions collection are handled; other fields return
                // at once, without marking positions modified.
                if (!string.Equals(eventOperationParams.FieldName, doc.DocumentPositions.ElementName))
                {
                    return result;
                }

                var fieldPath = eventOperationParams.FieldPath;

                // Finds the row the changed field path belongs to; if no row matches, the empty
                // result is returned unchanged.
                var position = doc.DocumentPositions.GetRowByPath<PurchasePosition>(eventOperationParams.FieldPath);
                if (position == null)
                {
                    return result;
                }

                //jeżeli jesteśmy w trybie AutoVAT to należy przeliczyć ceny w dokumencie.
                //metoda ta w innym wypadku nic nie robi
                if (doc.IsVatModifiedManually.Value)
                {
                    // These are the fields that affect amounts or the VAT rate, so changing any of
                    // them can require resetting manually modified flags.
                    if (position.Quantity.IsField(fieldPath, true) ||
                        position.Value.IsField(fieldPath, true) ||
                        position.ValuePLN.IsField(fieldPath, true) ||
                        position.Price.IsField(fieldPath, true) ||
                        position.PricePLN.IsField(fieldPath, true) ||
                        position.ProductId.IsField(fieldPath, true) ||
                        position.VatRateId.IsField(fieldPath, true))
                    {
                        // Stays null unless the product or the VAT rate itself changed.
                        int? oldVatRateId = default;

                        if (position.ProductId.IsField(fieldPath, true))
                        {
                            // Updates the snapshot row rather than the position, so the reset
                            // service sees the rate the new product implies; the snapshot must
                            // hold a row with this node id.
                            var pos = documentPositions.First(p => p.NodeId == position.NodeId.Value);
                            Product product = _productRepository.GetProduct(position.ProductId.Value);
                            oldVatRateId = pos.VatRateId;
                            pos.VatRateId = _vatCalculationService.GetVatRateIdForPosition(doc, product.VatRateId);
                        }

                        if (position.VatRateId.IsField(fieldPath, true))
                        {
                            // For a direct rate edit, the previous rate comes from the event and
                            // must be an int.
                            oldVatRateId = (int)eventOperationParams.OldValue;
                        }

                        // The service receives the snapshot, the changed node and the old rate,
                        // and returns only the positions whose flag it reset; only those are
                        // recalculated.
                        var updatedPositions = _purchasePositionUpdateService.ResetPositionIsManuallyModifiedFlag(doc, documentPositions, position.NodeId.Value, oldVatRateId);
                        if (updatedPositions.Any())
                        {
                            _purchasePositionCalculationService.RecalculatePositions(doc, updatedPositions);
                        }
                    }
                }

                //Zmiana produktu na pozycji faktury
                if (position.ProductId.IsField(eventOperationParams.FieldPath, true))
                {
                    //Jeżeli jest to faktura korygująca wystawiona korektą to nie jest wywoływany yaProductIdChange
                    if (!doc.IsCorrection.Value || position.IsNewCorrectPosition!.Value)
                    {
                        // A product change is delegated, and its result replaces the current one;
                        // on error the method returns at once, skipping the taxpayer checkbox
                        // update and the final conversion. Correction documents run this only for
                        // new correction positions.
                        result = _positionProductIdService.ExecuteProductIdValueChanged(operationArgs, eventOperationParams, doc, position);
                        if (result.IsError)
                            return result;
                    }
                }
                else if (position.ForeignCode.IsField(fieldPath, false))
                {
                    // A foreign code change goes to the same product-id service, but its return
                    // value is not kept.
                    _positionProductIdService.ExecuteForeignCodeValueChanged(operationArgs, doc, position);
                }
                else if (position.Quantity.IsField(fieldPath, false) && _positionQuantityChangeService.CanChangePositionQuantity(doc, position, out decimal newQuantity)
                    || position.Price.IsField(fieldPath, false) || position.PriceGross.IsField(fieldPath, false))
                {
                    // Because && binds tighter than ||, a quantity change enters here only when
                    // CanChangePositionQuantity allows it, while price or gross-price changes
                    // always do; newQuantity is not used here.
                    _purchasePositionCalculationService.RecalculatePosition(doc, position);
                    // After a price edit, the calculation window is opened only if CanOpen agrees
                    // for the position's node id minus one; the window's answer is not applied
                    // here, unlike in ExecutePricesCalculation.
                    if ((position.Price.IsField(fieldPath, false) || position.PriceGross.IsField(fieldPath, false))
                        && _productPricesCalculationService.CanOpen(doc, position.NodeId.Value - 1))
                    {
                        _productPricesCalculationService.OpenCalculationWindow(doc, position.NodeId.Value - 1);
                    }
                }
                else if (position.VatRateId.IsField(fieldPath, false))
                {
                    // The old rate is read as a nullable int, so an event without a previous value
                    // skips the old-rate recalculation in VatRateIdChanged.
                    VatRateIdChanged(doc, position, documentPositions, (int?)eventOperationParams.OldValue);
                }
                else if (IsCostCalculationNeeded(doc, position, fieldPath))
                {
                    // Cost is recomputed whenever Vat50 or either document exchange rate is the
                    // changed field.
                    position.CostPLN.Value = _purchasePositionCalculationService.GetCost(doc, position);
                }
                else if (position.CostPLN.IsField(fieldPath, false))
                {
                    // A manual cost edit is only validated, not recalculated.
                    _purchaseBaseDocumentBusinessService.ValidatePositionCost(position);
                }
                else if (position.Value.IsField(fieldPath, false)
                    || position.ValueGross.IsField(fieldPath, false))
                {
                    // Value edits go through a separate recalculation for value-driven changes,
                    // then follow the same optional window step as price edits.
                    _purchasePositionCalculationService.RecalculatePositionAfterValueChanged(doc, position);
                    if (_productPricesCalculationService.CanOpen(doc, position.NodeId.Value - 1))
                    {
                        _productPricesCalculationService.OpenCalculationWindow(doc, position.NodeId.Value - 1);
                    }
                }
                else if (position.OO.IsField(fieldPath, false))
                {
                    _ooSetterService.ChangeOO(doc, position);
                }

                // Runs after every handled positions event, except when product handling returned
                // an error.
                _purchaseBaseDocumentBusinessService.UpdateTaxpayerRegistryCheckbox(doc);
            }

            // Unless a handler asked to break the sequence, positions are marked modified and the
            // document is converted, keeping any ResultValues the product handler produced.
            if (!result.BreakOperationsSequence)
            {
                ((PurchaseDocument)doc).DocumentPositions.SetModified();
                result = _metadataDTOFactory.GetResult(doc, result.OperationArgs, resultValues: result.ResultValues);
            }

            return result;
        }

        /// <summary>
        /// p is the changed field path; one position field and two document-level exchange rates
        /// trigger a cost recalculation.
        /// </summary>
        private static bool IsCostCalculationNeeded(PurchaseDocument doc, PurchasePosition pos, string p)
        {
            return pos.Vat50.IsField(p, false) || doc.ExchangeRate.IsField(p, false) || doc.ExchangeRatePIT.IsField(p, false);
        }

        private void VatRateIdChanged(PurchaseDocument doc, PurchasePosition position, IList<PurchasePositionLight> purchasePositions, int? oldVatRateId)
        {
            // The VAT register is updated before recalculation, so the recalculated position uses
            // the register for the new rate.
            _vatCalculationService.UpdateVatRegister(position, doc);

            _purchasePositionCalculationService.RecalculatePosition(doc, position);

            //Jeżeli dokument nie jest Podsumowujący to trzeba przeliczyć pozycję z orginalną stawką
            if (!doc.IsSummativeVATCalculationMethod && oldVatRateId.HasValue)
            {
                // Picks the first snapshot row whose rate equals the old one; this runs only for
                // non-summative VAT calculation and when an old rate is known.
                var purchasePosition = purchasePositions.FirstOrDefault(x => x.VatRateId == oldVatRateId);
                if (purchasePosition != null)
                {
                    _purchasePositionCalculationService.RecalculatePosition(doc, purchasePosition.GetXSourceRow<PurchasePosition>());
                }
            }
            // The tax category is set last, after the rate and amounts have been recalculated.
            position.TaxCategoryId.Value = _taxCategoryService.GetTaxCategoryId(position, doc);
        }

        private OperationResult AddItemToList(ExecuteOperationArgs operationArgs,
            PurchaseDocument doc, IList<PurchasePositionLight> purchasePositions)
        {
            // The added row is taken to be the document's last position; if there is none, a plain
            // result is returned without converting the document.
            var position = doc.GetLastPosition<PurchasePosition>();

            if (position != null)
            {
                // The document's base type is copied onto the position as an int.
                position.BaseType.Value = (int)doc.BaseType.Value;
                // The rate is assigned only when the service returns one; otherwise the position
                // keeps its current rate.
                int? vatRateIdForPosition = _vatCalculationService.GetVatRateIdForNewPosition(doc);
                if (vatRateIdForPosition.HasValue)
                    position.VatRateId.Value = vatRateIdForPosition.Value;

                //jeżeli jesteśmy w trybie AutoVAT to należy przeliczyć ceny w dokumencie.
                //metoda ta w innym wypadku nic nie robi
                if (doc.IsVatModifiedManually.Value)
                {
                    // The snapshot was read before this rate was assigned, so the new row's light
                    // copy is updated first; the reset below works on the snapshot, not the
                    // position.
                    purchasePositions.First(p => p.NodeId == position.NodeId.Value).VatRateId = position.VatRateId.Value;
                    // No old rate is passed here, since a new row has none.
                    var updatedPositions = _purchasePositionUpdateService.ResetPositionIsManuallyModifiedFlag(doc, purchasePositions, position.NodeId.Value);
                    if (updatedPositions.Any())
                    {
                        _purchasePositionCalculationService.RecalculatePositions(doc, updatedPositions);
                    }
                }

                return _metadataDTOFactory.GetResult(doc, operationArgs);
            }

            return new(operationArgs);
        }

        private OperationResult RemoveItemsFromList(ExecuteOperationArgs operationArgs, PurchaseDocument doc)
        {
            // Removal only refreshes the taxpayer registry checkbox and returns a plain result
            // without converting the document.
            _purchaseBaseDocumentBusinessService.UpdateTaxpayerRegistryCheckbox(doc);
            return new(operationArgs);
        }

        private OperationResult CanExecuteAddNewForeignCode(ExecuteOperationArgs operationArgs)
        {
            var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;

            int? positionNodeId = operationArgs.OperationParams["FocusedItem"] as int?;
            // A new foreign code is allowed only in edit mode with a focused row, and only if the
            // foreign code service agrees.
            if (isEdited && (positionNodeId ?? -1) != -1)
            {
                // CanExecute receives no document, so it builds one here just to check the focused
                // position.
                var doc = _metadataDTOFactory.Create<PurchaseDocument>(operationArgs);
                PurchasePosition pos = doc.DocumentPositions.Get<PurchasePosition>(positionNodeId.Value);
                if (_foreignCodeService.CanAddNewForeignCode(doc, pos))
                    return Result.CanExecute(operationArgs);
            }

            return Result.CanNotExecute(operationArgs);
        }

        private OperationResult ExecuteAddNewForeignCode(PurchaseDocument doc, ExecuteOperationArgs operationArgs)
        {
            // Expects FocusedItem to hold a node id, which is the condition
            // CanExecuteAddNewForeignCode checks.
            int? positionNodeId = operationArgs.OperationParams["FocusedItem"] as int?;
            var pos = doc.DocumentPositions.Get<PurchasePosition>(positionNodeId.Value);

            _foreignCodeService.AddNewForeignCode(doc, pos);

            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }

        #region Metadata

        /// <summary>
        /// A new array is returned on each access: the positions collection path followed by the
        /// price, gross-price and foreign code field paths.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            JoinWithRoot(nameof(PurchaseDocument), nameof(PurchaseDocument.DocumentPositions)),
            XPATH_PRICE, XPATH_PRICE_GROSS,
            XPATH_FOREIGNCODE
        };

        /// <summary>
        /// Return all DataOperations of type BuildIn for element given by xPath
        /// </summary>
        /// <param name="dataXPath">Element of data document</param>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var result = new List<DataOperation>();

            // Only AddNewForeignCode is registered with both groups; ValueChanged uses BuildIn
            // alone, and the rest pass null.
            string[] executionGroupsForClientCodeOperations = { "BuildIn", "WithUI" };

            // The same five operations are returned for every path; add and remove carry an
            // execution priority of -100.
            result.AddRange(new List<DataOperation>
            {
                new(dataXPath, "AddItemToList", null) { ExecutionPriority = -100 },
                new(dataXPath, "RemoveItemsFromList", null) { ExecutionPriority = -100 },
                new(dataXPath, "ValueChanged", "BuildIn"),
                new(dataXPath, "PricesCalculation", null),
                new(dataXPath, "AddNewForeignCode", executionGroupsForClientCodeOperations)
            });
            return result;
        }
        /// <summary>
        /// Return type BuildIn DataOperation for element given by xPath and operation Name
        /// </summary>
        /// <param name="dataXPath">Element of dadata document</param>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD operation names return null before the operation list is searched.
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }

            // Looks up the name among the five operations built for this path.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // The error message includes both the operation name and the data path, with Error
            // severity.
            return new(operationArgs, $"Operacja '{operationArgs.OperationName}' " +
                $"dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        #endregion
    }
}
