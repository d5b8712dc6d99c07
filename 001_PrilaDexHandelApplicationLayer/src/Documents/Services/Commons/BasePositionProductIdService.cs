/*
 * Handles a change of a document position's product id, including expanding a product set into
 * separate positions. DoBeforeCalculations overwrites the protected fields with the current call's
 * arguments and product and clears Result. If the duplicate-product check cancels the change, it
 * leaves a breaking Result that ShouldReturnWithResult reports to derived services. For set
 * products, UpdateElementSetWithoutPrice removes the previous set and the selected positions. It
 * then asks for a set count, or uses 1 without a GUI, and inserts, updates and recalculates one
 * position per set element. DoAfterCalculations recalculates reservations and builds the final
 * result, which is flagged when the quantity is zero.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using System.Linq;
using System.Collections.Generic;
using System;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class BasePositionProductIdService
    {
        protected readonly IMetadataDTOFactory metadataDTOFactory;
        protected readonly IProductRepository productRepository;
        protected readonly IDoubleProductInfoWithGui doubleProductInfo;
        protected readonly IReservationsService reservationsService;
        protected readonly IBaseDocumentHelperService baseDocumentHelperService;
        protected readonly IProductSetService productSetService;
        protected readonly IDocumentPositionsIndexer documentPositionsIndexer;
        protected readonly IQuantityCalculationService quantityCalculationService;
        protected readonly ISalePositionCalculationService salePositionCalculationService;
        protected readonly IPositionUpdaterService positionUpdaterService;
        /// <summary>
        /// Unlike the other services this one is private; here it is used only when positions are
        /// added from a set.
        /// </summary>
        private readonly IPositionCalculatorService positionCalculatorService;

        /// <summary>
        /// These fields are overwritten by each DoBeforeCalculations and read by the later steps of
        /// the same call; Product stays null when the position's product id is zero or negative.
        /// </summary>
        protected ExecuteOperationArgs OperationArgs;
        protected ExecuteEventOperationParams EventParams;
        protected Product Product;
        protected OperationResult Result;

        public BasePositionProductIdService(
            IMetadataDTOFactory metadataDTOFactory,
            IProductRepository productRepository,
            IDoubleProductInfoWithGui doubleProductInfo,
            IReservationsService reservationsService,
            IBaseDocumentHelperService baseDocumentHelperService,
            IProductSetService productSetService,
            IDocumentPositionsIndexer documentPositionsIndexer,
            IQuantityCalculationService quantityCalculationService,
            ISalePositionCalculationService salePositionCalculationService,
            IPositionUpdaterService positionUpdaterService,
            IPositionCalculatorService positionCalculatorService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.productRepository = productRepository;
            this.doubleProductInfo = doubleProductInfo;
            this.reservationsService = reservationsService;
            this.baseDocumentHelperService = baseDocumentHelperService;
            this.productSetService = productSetService;
            this.documentPositionsIndexer = documentPositionsIndexer;
            this.quantityCalculationService = quantityCalculationService;
            this.salePositionCalculationService = salePositionCalculationService;
            this.positionUpdaterService = positionUpdaterService;
            this.positionCalculatorService = positionCalculatorService;
        }

        /// <summary>
        /// A missing or null parameter counts as false, so the GUI steps run unless the session
        /// explicitly says otherwise.
        /// </summary>
        private bool IsSessionWithoutGUI(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<bool?>("SessionWithoutGUI") ?? false;
        }

        /// <summary>
        /// True only when the old value was a boxed int equal to 0 and the position is flagged as a
        /// set element; a null or non-int old value gives false.
        /// </summary>
        protected bool IsNewPositionOfSet(ExecuteEventOperationParams eventParams, bool isElementOfSet)
        {
            var oldValue = eventParams.OldValue;
            return oldValue is int value && value == 0 && isElementOfSet;
        }

        protected virtual void DoBeforeCalculations(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, BaseDocument doc, BasePosition position)
        {
            OperationArgs = operationArgs;
            EventParams = eventParams;
            // A product id of zero or below means no product, and every later step treats a null
            // Product that way.
            Product = position.ProductId.Value > 0 ? productRepository.GetProduct(position.ProductId.Value) : null;
            Result = null;
            position.OriginalDocumentId.Value = baseDocumentHelperService.GetOriginalDocumentId(doc);

            // The `as` cast yields null when the focused item is not an int, and the duplicate
            // check then receives no row.
            int? row = OperationArgs.OperationParams["FocusedItem"] as int?;
            // The duplicate check is skipped in sessions without a GUI; when it cancels, the
            // breaking result makes ShouldReturnWithResult true, so callers stop before any
            // calculation.
            if (!IsSessionWithoutGUI(operationArgs) && doubleProductInfo.CancelDoubleProductIfCheckDoubleProductParameterIsSet(Product, doc, row, false))
            {
                Result = metadataDTOFactory.GetResult(doc, operationArgs);
                Result.BreakOperationsSequence = true;
            }
        }

        protected virtual void DoAfterCalculations(BaseDocument doc, BasePosition position)
        {
            position.OriginalDocumentId.Value = baseDocumentHelperService.GetOriginalDocumentId(doc);
            if (Product != null)
            {
                // Reservations are recalculated only when a product was loaded; only an inventory
                // document paired with an inventory position uses the inventory-specific
                // recalculation.
                if (doc is InventoryDocument inventoryDoc && position is InventoryPosition inventoryPos)
                {
                    reservationsService.RecalculateInventoryReservations(inventoryDoc, inventoryPos, OperationArgs);
                }
                else
                {
                    reservationsService.RecalculateReservations(doc, position, OperationArgs);
                }
            }
            // Replaces any Result left from DoBeforeCalculations, so the returned result always
            // reflects the document after the calculations.
            Result = metadataDTOFactory.GetResult(doc, OperationArgs);
            // A zero quantity marks the result with BlockUpdateOnValueChanged.
            if (position.Quantity.Value == decimal.Zero)
            {
                Result["BlockUpdateOnValueChanged"] = true;
            }
        }

        /// <summary>
        /// A non-null Result here means DoBeforeCalculations already decided the outcome; since
        /// DoAfterCalculations also sets Result, this check is meaningful only between those two
        /// calls.
        /// </summary>
        protected virtual bool ShouldReturnWithResult()
        {
            return Result != null;
        }

        /// <summary>
        /// The new value is read as a set id. A non-int value returns an empty result for the
        /// arguments. A set with no elements goes to OnInvalidProductSet. A non-empty set first
        /// removes the set previously on the position and then replaces the selected positions with
        /// the set elements.
        /// </summary>
        protected virtual OperationResult UpdateElementSetWithoutPrice(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, BaseDocument doc, BasePosition position, Product product)
        {

            var newValue = eventParams.NewValue;
            if (newValue is int setId)
            {
                var productList = productSetService.GetProductsFromSet(setId);
                if (productList.Any())
                {
                    RemoveSetWithPriceElements(doc, position, eventParams);
                    return ExecuteProductCount(operationArgs, product, productList, doc, position);
                }
                return productSetService.OnInvalidProductSet(operationArgs, doc, position);
            }
            return new OperationResult(operationArgs);
        }

        private decimal GetProductCount(Product product)
        {
            // The dialog starts with the product name and a count of 1. On OK, the dialog's XML is
            // loaded back into the DTO and its count returned. Any other answer returns 0, which
            // ExecuteProductCount treats as a cancel.
            var productCountDTO = metadataDTOFactory.Create<ProductCount>("ProductCount", true);
            productCountDTO.Name.Value = product.Name;
            productCountDTO.Count.Value = 1;
            bool isSetWithoutPriceWithExecuteQuantityDataVysible = product.Subtype == (int)ProductSubtype.SetWithoutPrice;
            var result = productSetService.SetWithoutPriceConfigurationDialog(productCountDTO, isSetWithoutPriceWithExecuteQuantityDataVysible);
            if (result.OperationResult == MessageResult.OK)
            {
                productCountDTO.Xml = result.ResultData;
                return productCountDTO.Count.Value;
            }

            return 0;
        }

        private OperationResult ExecuteProductCount(
            ExecuteOperationArgs operationArgs,
            Product product,
            IList<(Product, double)> productElements,
            BaseDocument doc,
            BasePosition position)
        {
            // The selected positions are deleted before the result is built, so the result
            // reflects the document without them.
            var selectedPositions = (List<int>)operationArgs.OperationParams["SelectedItems"];
            RemoveSelectedPositions(doc, selectedPositions);
            OperationResult result = metadataDTOFactory.GetResult(doc, operationArgs);
            // Elements are added only when something was selected; with no selection the result is
            // returned without additions but still flagged UpdateWithoutValidation.
            if (selectedPositions.Count > 0)
            {
                // Without a GUI the set count is fixed at 1; a count of 0 from the dialog breaks
                // the operation sequence instead of adding positions.
                var productCount = !IsSessionWithoutGUI(operationArgs) ? GetProductCount(product) : 1;
                if (productCount != 0)
                {
                    // Insertion starts at the edited position's number minus one; for example,
                    // position 3 gives index 2, and each further element takes the next index.
                    AddPositionsFromProductList(operationArgs, productElements, doc, productCount, position.Position.Value - 1);
                    doc.DocumentPositions.SetModified();
                }
                else
                {
                    result.BreakOperationsSequence = true;
                }
            }
            result["UpdateWithoutValidation"] = true;
            return result;
        }

        private void RemoveSelectedPositions(BaseDocument doc, IList<int> selectedPositions)
        {
            if (selectedPositions.Any())
            {
                // Deletes from the highest number down, so removing one entry does not move the
                // ones still waiting to be removed.
                foreach (int element in selectedPositions.OrderByDescending(x => x))
                {
                    doc.DocumentPositions.Delete(element);
                }
                // Reindexing runs once after all deletions rather than after each one.
                ReindexPositions(doc);
                doc.DocumentPositions.SetModified();
            }
        }

        private void ReindexPositions(BaseDocument doc)
        {
            documentPositionsIndexer.ReindexPositions(doc);
        }

        private void AddPositionsFromProductList(
            ExecuteOperationArgs operationArgs,
            IList<(Product product, double quantity)> productElements,
            BaseDocument doc,
            decimal productCount,
            int positionIndex)
        {
            using (new WaitCursor())
            {
                var newPositions = new List<INewPosition>();
                foreach ((Product setElementProduct, double elementQuantity) element in productElements)
                {
                    var setElementProduct = element.setElementProduct;
                    var unitQuantity = element.elementQuantity;
                    // Service elements are left out of inventory documents. With a GUI, an element
                    // is also skipped when the duplicate check cancels it; this time the check is
                    // called with true, unlike the header check.
                    if (doc is InventoryDocument &&
                        setElementProduct.Subtype == (int)ProductSubtype.Service)
                    {
                        continue;
                    }
                    if (!IsSessionWithoutGUI(operationArgs) && doubleProductInfo.CancelDoubleProductIfCheckDoubleProductParameterIsSet(setElementProduct, doc, operationArgs.OperationParams["FocusedItem"] as int?, true))
                    {
                        continue;
                    }
                    // The set element's per-unit quantity arrives as double and is converted to
                    // decimal. It is then combined with the set count and the element's
                    // unit-of-measure conversion factor to get the position quantity.
                    var setElementQuantity = Convert.ToDecimal(unitQuantity);
                    var quantity = quantityCalculationService.CalculateSetElementQuantity(new SetElementQuantityRequest
                    {
                        SetHeaderQuantity = productCount,
                        UnitQuantity = setElementQuantity,
                        SetElementId = setElementProduct.Id,
                        UnitOfMeassureDef = setElementProduct.UnitOfMeassureDef,
                        ConversionFactorUomDef = Convert.ToDecimal(setElementProduct.ConversionFactorUoMDef),
                    });
                    // The post-increment gives consecutive elements consecutive indexes;
                    // AddNewPosition collects the created rows in newPositions for the loop below.
                    productSetService.AddNewPosition(newPositions, doc, setElementProduct, quantity, setElementQuantity, DocumentPositionType.Default, positionIndex++);
                }
                // Reindexed once after all inserts, before the new rows are updated and
                // calculated.
                ReindexPositions(doc);
                var fieldPath = GetFieldPath(operationArgs);
                var paths = new List<string>();
                // For each new row, in order: update it from its product, record its XPath,
                // recalculate it as after a product change using the event's field path, then
                // recalculate its reservations.
                foreach (var item in newPositions)
                {
                    positionUpdaterService.UpdatePosition(item.XSourceRow, doc, item.Product, null);
                    paths.Add(item.XSourceRow.XPath);
                    positionCalculatorService.CalculateAfterProductChange(item.XSourceRow, doc, fieldPath, true, operationArgs);
                    reservationsService.RecalculateReservations(doc, item.XSourceRow, operationArgs);
                }
                // The key is written only when at least one position was added; otherwise any
                // earlier value stays.
                if (paths.Any())
                {
                    operationArgs.OperationParams["ProductSetIdValueChangedKey"] = paths;
                }
            }
        }
        /// <summary>
        /// The set is removed only when the old value was a non-zero int, meaning the position
        /// previously held a product.
        /// </summary>
        protected virtual void RemoveSetWithPriceElements(BaseDocument doc, BasePosition position, ExecuteEventOperationParams eventParams)
        {
            var oldValue = eventParams.OldValue;

            if (oldValue is int oldPositionId && oldPositionId != 0)
            {
                productSetService.RemoveSet(doc, position);
            }

        }
        /// <summary>
        /// Reads the field path of the EventParams parameter; a missing parameter or null path
        /// gives an empty string.
        /// </summary>
        public string GetFieldPath(ExecuteOperationArgs operationArgs)
        {

            return operationArgs.GetParam<ExecuteEventOperationParams>("EventParams")?.FieldPath ?? string.Empty;

        }
    }
}
