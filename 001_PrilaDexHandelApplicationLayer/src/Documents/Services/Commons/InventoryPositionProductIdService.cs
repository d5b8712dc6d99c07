/*
 * Applies product-id and foreign-code changes to inventory document positions on top of the base
 * product-id workflow. Both entry points call DoBeforeCalculations and stop early when it has
 * already produced a result. A product-id change then branches on the product subtype: a new set
 * element is delegated, services are rejected with a message, and sets are either added whole or
 * expanded into element positions. Any other product goes through ExecuteProductChanged, which
 * recalculates the value and refreshes the foreign code before DoAfterCalculations. A foreign-code
 * change first tries to resolve the product id from the code and the contractor, then takes the
 * same ExecuteProductChanged path.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Services.Documents;
using ProductSubtype = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.ProductSubtype;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class InventoryPositionProductIdService : BasePositionProductIdService, IInventoryPositionProductIdService
    {
        protected readonly IProductPricingRepository productPricingRepository;
        protected readonly IForeignCodeRepository foreignCodeRepository;
        protected readonly IInventoryPositionCalculationService inventoryPositionCalculationService;
        protected readonly IPopupUIService popupUIService;

        public InventoryPositionProductIdService(
            IMetadataDTOFactory metadataDTOFactory,
            IProductRepository productRepository,
            IDoubleProductInfoWithGui doubleProductInfo,
            IReservationsService reservationsService,
            IBaseDocumentHelperService baseDocumentHelperService,
            ISalePositionCalculationService salePositionCalculationService,
            IProductPricingRepository productPricingRepository,
            IForeignCodeRepository foreignCodeRepository,
            IInventoryPositionCalculationService inventoryPositionCalculationService,
            IProductSetService productSetService,
            IDocumentPositionsIndexer documentPositionsIndexer,
            IQuantityCalculationService quantityCalculationService,
            IPositionUpdaterService positionUpdaterService,
            IPositionCalculatorService positionCalculatorService,
            IPopupUIService popupUIService)
            : base(metadataDTOFactory, productRepository, doubleProductInfo, reservationsService, baseDocumentHelperService,
                  productSetService, documentPositionsIndexer, quantityCalculationService, salePositionCalculationService, positionUpdaterService, positionCalculatorService)
        {

            this.productPricingRepository = productPricingRepository;
            this.foreignCodeRepository = foreignCodeRepository;
            this.inventoryPositionCalculationService = inventoryPositionCalculationService;
            this.popupUIService = popupUIService;
        }

        public OperationResult ExecuteProductIdValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, BaseDocument doc, BasePosition position)
        {
            DoBeforeCalculations(operationArgs, eventParams, doc, position);

            if (ShouldReturnWithResult())
            {
                return Result;
            }

            OperationResult result = null;

            InventoryDocument inventoryDoc = doc as InventoryDocument;

            // With no product loaded, all subtype branches are skipped and ExecuteProductChanged
            // only runs the after-calculation step.
            if (Product != null)
            {
                // A newly filled set element is handled entirely by the set service and returns
                // its result without the zero-quantity flag below.
                if (IsNewPositionOfSet(eventParams, position.IsElementOfSet.Value))
                {
                    return productSetService.UpdateNewPositionOfSet(doc, position, Product, operationArgs);
                }

                // Service products are rejected: the user is told, the product id is reset to 0,
                // and the operation sequence is broken.
                if (Product.Subtype == (int)ProductSubtype.Service)
                {
                    popupUIService.ShowMessage(InventoryDocumentMessages.GetProductIsServiceMessage(Product.Shortcut));
                    position.ProductId.Value = 0;
                    Result = metadataDTOFactory.GetResult(position, operationArgs);
                    Result.BreakOperationsSequence = true;
                    return Result;
                }

                // A SetWithPrice product is expanded into element positions in the same way as a
                // SetWithoutPrice on a non-release document.
                if (Product.Subtype == (int)ProductSubtype.SetWithPrice)
                {
                    result = UpdateElementSetWithoutPrice(
                        operationArgs,
                        eventParams,
                        doc,
                        position,
                        Product);
                }
                else if (Product.Subtype == (int)ProductSubtype.SetWithoutPrice)
                {
                    // On release documents a SetWithoutPrice is added as a whole set under a wait
                    // cursor instead of being expanded.
                    if (inventoryDoc.IsRelease.Value)
                    {
                        using (new WaitCursor())
                        {
                            result = productSetService.AddSet(doc, position, Product, operationArgs);
                        }
                    }
                    else
                    {
                        result = UpdateElementSetWithoutPrice(
                            operationArgs,
                            eventParams,
                            doc,
                            position,
                            Product);
                    }
                }
            }
            // Result is still null for an ordinary product or when no product was loaded.
            if (result == null)
            {
                result = ExecuteProductChanged(inventoryDoc, position as InventoryPosition);
            }

            // The zero-quantity flag is applied here too, so set-expansion results get it as well.
            if (position.Quantity.Value == decimal.Zero)
            {
                result["BlockUpdateOnValueChanged"] = true;
            }
            return result;
        }

        public OperationResult ExecuteForeignCodeValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, InventoryDocument doc, InventoryPosition position)
        {
            // The product id is looked up only when a foreign code is entered and the document has
            // a contractor; if no product matches, the current id stays.
            if (!string.IsNullOrEmpty(position.ForeignCode.Value))
            {
                if (doc.ContractorId.Value.HasValue)
                {
                    SetProductId(doc, position);
                }
            }

            // Runs after SetProductId, so Product is loaded for the id resolved from the foreign
            // code.
            DoBeforeCalculations(operationArgs, eventParams, doc, position);

            return ExecuteProductChanged(doc, position);
        }

        private OperationResult ExecuteProductChanged(InventoryDocument doc, InventoryPosition position)
        {
            if (ShouldReturnWithResult())
            {
                return Result;
            }

            // A zero product id skips value, foreign code, position update and price, leaving only
            // the after-calculation step.
            if (position.ProductId.Value != 0)
            {
                inventoryPositionCalculationService.RecalculateValue(doc, position);

                if (doc.ContractorId.Value.HasValue)
                {
                    // The foreign code is refreshed from the product and contractor; when none is
                    // found it becomes an empty string, replacing what the user typed.
                    string foreignCode = foreignCodeRepository.FindForeignCode(position.ProductId.Value, (int)doc.ContractorId.Value);
                    position.ForeignCode.Value = !string.IsNullOrEmpty(foreignCode) ? foreignCode : string.Empty;
                }

                positionUpdaterService.UpdatePosition(position, doc, Product, null);
                // The price is initialised after the position has been updated from the product.
                inventoryPositionCalculationService.InitPrice(doc, position);
            }

            DoAfterCalculations(doc, position);

            return Result;
        }


        private void SetProductId(InventoryDocument doc, InventoryPosition position)
        {
            int? productId = foreignCodeRepository.FindProductId(position.ForeignCode.Value, (int)doc.ContractorId.Value);
            if(productId.HasValue)
                position.ProductId.Value = (int)productId;
        }
    }
}
