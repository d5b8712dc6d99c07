/*
 * Handles a change of product on a sale-document position. ExecuteProductIdValueChanged runs the
 * inherited pre-calculation step, which may end the call early, and then applies the
 * advance-invoice VAT rule. Set products go to the set service. Ordinary products drop any
 * previous set, reindex positions, refresh position data, set service flags and recalculate
 * prices. A set without price is expanded into its element products: selected positions are
 * deleted, a count is asked for unless the session has no GUI, and new positions are added, then
 * updated, recalculated and re-reserved. Positions are reindexed after each batch of deletions or
 * additions before further processing.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class SaleBasePositionProductIdService : BasePositionProductIdService, IPositionProductIdService
    {
        protected readonly IPopupUIService popupUIService;
        protected readonly IServiceExpenseService serviceExpenseService;
        protected readonly IWorkParametersRepository workParametersRepository;

        public SaleBasePositionProductIdService(
            IMetadataDTOFactory metadataDTOFactory,
            IProductRepository productRepository,
            IDoubleProductInfoWithGui doubleProductInfo,
            IProductSetService productSetService,
            IDocumentPositionsIndexer documentPositionsIndexer,
            ISalePositionCalculationService salePositionCalculationService,
            ISaleBasePositionUpdateService salePositionUpdateService,
            IReservationsService reservationsService,
            IBaseDocumentHelperService baseDocumentHelperService,
            IPopupUIService popupUIService,
            IServiceExpenseService serviceExpenseService,
            IQuantityCalculationService quantityCalculationService,
            IWorkParametersRepository workParametersRepository,
            IPositionUpdaterService positionUpdaterService,
            PrilaDex.Handel.Interfaces.Services.Documents.IPositionCalculatorService positionCalculatorService)
        : base(metadataDTOFactory, productRepository, doubleProductInfo, reservationsService,
                baseDocumentHelperService, productSetService, documentPositionsIndexer, quantityCalculationService, salePositionCalculationService, positionUpdaterService, positionCalculatorService)
        {
            this.popupUIService = popupUIService;
            this.serviceExpenseService = serviceExpenseService;
            this.workParametersRepository = workParametersRepository;
        }

        /// <summary>
        /// A missing or null SessionWithoutGUI parameter counts as false, so the GUI path is the
        /// default.
        /// </summary>
        private bool IsSessionWithoutGUI(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<bool?>("SessionWithoutGUI", null).GetValueOrDefault();
        }

        /// <summary>
        /// Restores the position's product id from the event's old value. Nothing changes when the
        /// EventParams entry is not an ExecuteEventOperationParams.
        /// </summary>
        private void SetProductIdToOldValue(ExecuteOperationArgs operationArgs, SaleBasePosition saleBasePosition)
        {
            if (((Dictionary<string, object>)operationArgs.OperationParams)["EventParams"] is ExecuteEventOperationParams eventParams)
                saleBasePosition.ProductId.Value = Convert.ToInt32(eventParams.OldValue);
        }
        /// <summary>
        /// Returns either the inherited Result or a result built by one of the set paths, which
        /// return early and skip DoAfterCalculations.
        /// </summary>
        public OperationResult ExecuteProductIdValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams,
            BaseDocument baseDoc, BasePosition basePosition)
        {
            var saleBaseDoc = baseDoc as SaleBaseDocument;
            var saleBasePosition = basePosition as SaleBasePosition;

            // OO is cleared first, so every path, including early returns, leaves it false.
            saleBasePosition.OO.Value = false;

            DoBeforeCalculations(operationArgs, eventParams, saleBaseDoc, saleBasePosition);
            if (ShouldReturnWithResult())
                return Result;

            #region wymagaj takiej samej stawki vat1

            // The VAT rule applies only to foreign-order positions already used in an advance
            // invoice. Other position types yield null, which becomes false.
            if (((saleBasePosition as ForeignOrderPosition)?.UsedInAdvanceInvoice?.Value).GetValueOrDefault())
            {
                if (Product?.VatRateId != saleBasePosition.VatRateId.Value)
                {
                    // When work parameters forbid a rate change, the user is only informed and the
                    // product id is reverted. Otherwise the user may accept the product, and
                    // answering No reverts it.
                    if (!workParametersRepository.CanVatRateChange())
                    {
                        popupUIService.ShowMessage("Nie można użyć towaru ze stawką inną niż widniejąca w pozycji zaliczkowanej.",
                            PossibleResults.OK, MessageType.Information);
                        SetProductIdToOldValue(operationArgs, saleBasePosition);
                        return metadataDTOFactory.GetResult(saleBaseDoc, OperationArgs);
                    }

                    if (popupUIService.ShowMessage("Nie można użyć towaru ze stawką inną niż widniejąca w pozycji zaliczkowanej. Czy użyć towaru i pozostawić dotychczasową stawkę VAT?",
                         PossibleResults.YesNo, MessageType.Question) == MessageResult.No)
                    {
                        SetProductIdToOldValue(operationArgs, saleBasePosition);
                        return metadataDTOFactory.GetResult(saleBaseDoc, OperationArgs);
                    }
                }
            }

            #endregion

            if (Product != null)
            {
                // A set product whose repository has no elements is handed to the invalid-set
                // handling instead of being processed.
                if (IsSetWithoutElements(Product))
                    return productSetService.OnInvalidProductSet(operationArgs, saleBaseDoc, saleBasePosition);

                if (IsNewPositionOfSet(eventParams, saleBasePosition.IsElementOfSet.Value))
                    return productSetService.UpdateNewPositionOfSet(saleBaseDoc, saleBasePosition, Product, operationArgs);

                // For a set without price, the position is expanded into element positions. If its
                // quantity is still 0 afterwards, BlockUpdateOnValueChanged is set on the result.
                if (Product.Subtype == (int)ProductSubtype.SetWithoutPrice)
                {
                    var result = UpdateElementSetWithoutPrice(operationArgs, eventParams, saleBaseDoc, saleBasePosition, Product);
                    if (saleBasePosition.Quantity.Value == 0)
                        result["BlockUpdateOnValueChanged"] = true;
                    
                    return result;
                }

                if (Product.Subtype == (int)ProductSubtype.SetWithPrice)
                {
                    OperationResult result;
                    using (new WaitCursor())
                        result = productSetService.AddSet(saleBaseDoc, saleBasePosition, Product, operationArgs);

                    return result;
                }

                // Reached only for ordinary products. Any set belonging to the previous nonzero
                // product id is removed before positions are reindexed and updated.
                RemoveSetWithPriceElements(saleBaseDoc, saleBasePosition, eventParams);

                #region Reindeksowanie pozycji i aktualizacja danych pozycji ze zmienionym towarem

                ReindexPositions(saleBaseDoc);
                positionUpdaterService.UpdatePosition(saleBasePosition, saleBaseDoc, Product);

                // The previous service flag is kept so the check below can detect a change from
                // service to non-service.
                var prevServicePosition = saleBasePosition.IsService.Value;

                saleBasePosition.IsService.Value = serviceExpenseService.IsServicePosition(Product);

                serviceExpenseService.InitializeServiceExpense(saleBasePosition, saleBaseDoc);

                // Completed quantity is reset only on an issued document whose position allows the
                // reset and which switched from a service to a non-service product. A service
                // replaced by goods on an issued invoice therefore gets 0.
                if (baseDoc.IsIssued.Value && basePosition.ResetCompletedQuantity() && prevServicePosition && !basePosition.IsService.Value)
                    saleBasePosition.CompletedQuantity.Value = 0;

                decimal? contractorDiscount = null;

                // A contractor discount is fetched only when a product replaces another, with both
                // old and new values non-null. Otherwise null is passed to the calculation.
                if (eventParams.OldValue != null && eventParams.NewValue != null)
                {
                    contractorDiscount = salePositionCalculationService.GetContractorDiscount(saleBaseDoc.ContractorId.Value);
                }

                #endregion

                // Advance invoices skip the price calculation.
                if (!baseDoc.IsAdvanceInvoice())
                {
                    var fieldPath = GetFieldPath(operationArgs);
                    salePositionCalculationService.EfficientCalculation(saleBaseDoc, saleBasePosition, RecalculateVariant.OtherChanges, fieldPath,
                        true, false, contractorDiscount);
                }
            }
            else if (saleBaseDoc.IsAdvanceInvoice() && saleBasePosition.IsSet.Value && !saleBaseDoc.HasSetsWithoutElements())
            {
                //Tworzenie tymczasowego produktu udającego Set z Cenami i dodawanie go do faktury zaliczkowej
                var setFromPosition = new Product { Name = basePosition.Description.Value };
                // Reached only when Product is null; the temporary product carries only the
                // position description as its name.
                return productSetService.AddSet(saleBaseDoc, saleBasePosition, setFromPosition, operationArgs);
            }

            // Runs for ordinary products and for a null product outside the advance-invoice set
            // case; the set paths have already returned.
            DoAfterCalculations(saleBaseDoc, saleBasePosition);

            return Result;
        }

        private bool IsSetWithoutElements(Product product)
        {
            // Only the two set subtypes can lack elements; any other subtype returns false without
            // a repository lookup.
            if (product.Subtype != (int)ProductSubtype.SetWithPrice && product.Subtype != (int)ProductSubtype.SetWithoutPrice)
                return false;

            var productElements = productRepository.GetProductElements(product.Id);
            return productElements.Count == 0;
        }

        /// <summary>
        /// Elements are read for the new value's id. A non-int new value yields an empty result,
        /// and a set with no elements goes to the invalid-set handling.
        /// </summary>
        private OperationResult UpdateElementSetWithoutPrice(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams,
            SaleBaseDocument doc, SaleBasePosition position, Product product)
        {
            if (eventParams.NewValue is int setId)
            {
                var productElements = productRepository.GetProductElements(setId);
                if (productElements.Any())
                {
                    RemoveSetWithPriceElements(doc, position, eventParams);

                    return ExecuteProductCount(operationArgs, product, productElements, doc, position);
                }
                else
                    return productSetService.OnInvalidProductSet(operationArgs, doc, position);
            }
            else
                return new OperationResult(operationArgs);
        }

        private void RemoveSetWithPriceElements(SaleBaseDocument doc, SaleBasePosition position, ExecuteEventOperationParams eventParams)
        {
            // The previous set is removed only when the old value is a nonzero int, so a first
            // assignment from 0 removes nothing.
            if (eventParams.OldValue is int oldItemId)
            {
                if (oldItemId != 0)
                    productSetService.RemoveSet(doc, position);
            }
        }

        /// <summary>
        /// Shows the configuration dialog with a default count of 1 and returns the entered count
        /// on OK. Any other answer returns 0, which makes the caller add no positions. The group
        /// option is offered only for sets with price.
        /// </summary>
        private decimal GetProductCount(Product product)
        {
            var newProductCount = metadataDTOFactory.Create<ProductCount>("ProductCount");
            newProductCount.Name.Value = product.Name;
            newProductCount.Count.Value = 1;

            var addGroup = product.Subtype == (int)ProductSubtype.SetWithPrice;
            var popupResult = productSetService.SetWithoutPriceConfigurationDialog(newProductCount, addGroup);
            if (popupResult.OperationResult == MessageResult.OK)
            {
                newProductCount.Xml = popupResult.ResultData;
                return newProductCount.Count.Value;
            }
            return 0;
        }

        private OperationResult ExecuteProductCount(ExecuteOperationArgs operationArgs, Product product, IList<ProductElement> productElements,
            SaleBaseDocument doc, SaleBasePosition position)
        {
            #region Odczyt zaznaczonych pozycji dokunemtu - produktów wchodzących w skład setu

            // The selected positions are read from the operation parameters and deleted before any
            // elements are added.
            var selectedPositions = (List<int>)((Dictionary<string, object>)operationArgs.OperationParams)["SelectedItems"];

            RemoveSelectedPositions(doc, selectedPositions);

            #endregion

            // Elements are added only when at least one position was selected. A session without
            // GUI uses a count of 1 instead of asking.
            if (selectedPositions.Count > 0)
            {
                var productCount = IsSessionWithoutGUI(operationArgs) ? 1 : GetProductCount(product);

                if (productCount != 0)
                {
                    // Position.Value minus one is passed as the starting index, which is
                    // incremented for each added element. Position 3 gives indices 2, 3 and 4 for
                    // three elements.
                    AddPositionsFromProductList(operationArgs, productElements, doc, productCount, ((MetadataDTOWrapper)position).Position.Value - 1);

                    ((IMetadataDTOWrapper)doc.DocumentPositions).SetModified();
                }
            }

            var result = metadataDTOFactory.GetResult(doc, operationArgs);
            // The returned result is flagged UpdateWithoutValidation.
            result["UpdateWithoutValidation"] = true;

            return result;
        }

        private void RemoveSelectedPositions(SaleBaseDocument doc, IList<int> selectedPositions)
        {
            if (selectedPositions.Any())
            {
                // Deleting from the highest index down keeps the lower indices valid: selection
                // [1, 4] deletes 4, then 1.
                foreach (int pos in selectedPositions.OrderByDescending(x => x))
                    doc.DocumentPositions.Delete(pos);

                ReindexPositions(doc);
            }
        }

        private void ReindexPositions(SaleBaseDocument doc)
        {
            documentPositionsIndexer.ReindexPositions(doc);
        }

        private void AddPositionsFromProductList(ExecuteOperationArgs operationArgs, IList<ProductElement> productElements,
            SaleBaseDocument doc, decimal productCount, int positionIndex)
        {
            using (new WaitCursor())
            {
                var newPositions = new List<Handel.Interfaces.Services.Documents.INewPosition>();
                foreach (ProductElement productElement in productElements)
                {
                    Product product = productRepository.GetProduct(productElement.ElementId);

                    var focusedItem = ((Dictionary<string, object>)operationArgs.OperationParams)["FocusedItem"] as int?;

                    // In GUI sessions the duplicate-product check may cancel an element, which is
                    // then skipped; sessions without GUI add every element.
                    if (IsSessionWithoutGUI(operationArgs) || 
                        !doubleProductInfo.CancelDoubleProductIfCheckDoubleProductParameterIsSet(product, doc, focusedItem))
                    {
                        decimal conversionFactorUoM = quantityCalculationService.GetConversionFactorUoM(product.Id, product.UnitOfMeassureDef, null,
                            Convert.ToDecimal(product.ConversionFactorUoMDef));

                        // Quantity is set count times element count divided by the conversion
                        // factor, and evidence quantity is the element count. Set count 2, element
                        // count 6 and factor 3 give quantity 4 and evidence 6.
                        decimal newProductCount = productCount * Convert.ToDecimal(productElement.Count) / conversionFactorUoM;
                        decimal evidenceQty = Convert.ToDecimal(productElement.Count);

                        productSetService.AddNewPosition(newPositions, doc, product, newProductCount, evidenceQty, 
                            Handel.Interfaces.Enums.DocumentPositionType.Default, positionIndex++);
                    }
                }

                // Positions are reindexed once after all additions and before each new position is
                // updated, calculated without discount and has its reservations recalculated.
                ReindexPositions(doc);

                string fieldPath = GetFieldPath(operationArgs);
                foreach (Handel.Interfaces.Services.Documents.INewPosition newPosition in newPositions)
                {
                    var position = newPosition.XSourceRow as SaleBasePosition;
                    positionUpdaterService.UpdatePosition(position, doc, newPosition.Product);
                    salePositionCalculationService.EfficientCalculation(doc, position, RecalculateVariant.OtherChanges, fieldPath,
                        true, discount: false);

                    reservationsService.RecalculateReservations(doc, newPosition.XSourceRow, operationArgs);
                }
            }
        }
    }
}
