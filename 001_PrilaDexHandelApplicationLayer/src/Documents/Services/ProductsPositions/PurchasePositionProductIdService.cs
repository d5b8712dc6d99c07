/*
 * Handles a change of product on a purchase document position, or of the supplier's foreign code
 * that leads to one. A product id change clears two position fields and runs the base preparation
 * step. Product sets are then routed to set handling. Other products are updated into the position
 * and recalculated with purchase rules. A foreign code change looks up the matching product for
 * the document's contractor and writes it into ProductId.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.ProductsPositions
{
    public class PurchasePositionProductIdService : BasePositionProductIdService, IPurchasePositionProductIdService, IPositionProductIdService
    {
        private readonly IPopupUIService popupUIService;
        private readonly IServiceExpenseService serviceExpenseService;
        /// <summary>
        /// Used only by SetProductId to map a foreign code and contractor to a product id.
        /// </summary>
        private readonly IForeignCodeRepository foreignCodeRepository;
        private readonly IPurchasePositionCalculationService purchasePositionCalculationService;

        public PurchasePositionProductIdService(IMetadataDTOFactory metadataDTOFactory, IProductRepository productRepository, IDoubleProductInfoWithGui doubleProductInfo, IProductSetService productSetService,
            IDocumentPositionsIndexer documentPositionsIndexer, ISalePositionCalculationService salePositionCalculationService, IReservationsService reservationsService, IBaseDocumentHelperService baseDocumentHelperService,
            IPopupUIService popupUIService, IServiceExpenseService serviceExpenseService, IQuantityCalculationService quantityCalculationService, IPositionUpdaterService positionUpdaterService,
            IPositionCalculatorService positionCalculatorService, IForeignCodeRepository foreignCodeRepository,
            IPurchasePositionCalculationService purchasePositionCalculationService) : base(
            metadataDTOFactory,
            productRepository,
            doubleProductInfo,
            reservationsService,
            baseDocumentHelperService,
            productSetService,
            documentPositionsIndexer,
            quantityCalculationService,
            salePositionCalculationService,
            positionUpdaterService,
            positionCalculatorService)
        {
            this.popupUIService = popupUIService;
            this.serviceExpenseService = serviceExpenseService;
            this.foreignCodeRepository = foreignCodeRepository;
            this.purchasePositionCalculationService = purchasePositionCalculationService;

        }

        public OperationResult ExecuteProductIdValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, BaseDocument baseDoc, BasePosition basePosition)
        {
            PurchasePosition purchasePosition = basePosition as PurchasePosition;
            // The OO flag and due register are reset on every product change, before any check
            // that can return early.
            purchasePosition.OO.Value = false;
            purchasePosition.DueRegister.Value = null;
            DoBeforeCalculations(operationArgs, eventParams, baseDoc, basePosition);
            // With no Product, the set and service checks are skipped and control goes straight to
            // ExecuteProductChanged.
            if (Product != null)
            {
                if (productSetService.IsSetEmpty(Product))
                {
                    return productSetService.OnInvalidProductSet(operationArgs, baseDoc, basePosition);
                }

                // Sets return here, so ExecuteProductChanged and the purchase recalculation are
                // not reached for them.
                if (Product.Subtype == 2 || Product.Subtype == 3) // Product(s)Set
                {
                    OperationResult operationResult = UpdateElementSetWithoutPrice(operationArgs, eventParams, baseDoc, basePosition, Product);
                    // For example, Quantity 0 sets the BlockUpdateOnValueChanged flag in the
                    // result, while Quantity 1 leaves it unset.
                    if (basePosition.Quantity.Value == decimal.Zero)
                    {
                        operationResult["BlockUpdateOnValueChanged"] = true;
                    }

                    return operationResult;
                }

                basePosition.IsService.Value = serviceExpenseService.IsServicePosition(Product);
            }

            return ExecuteProductChanged(baseDoc as PurchaseDocument, purchasePosition, operationArgs);
        }

        public void ExecuteForeignCodeValueChanged(ExecuteOperationArgs operationArgs, PurchaseDocument doc, PurchasePosition position)
        {
            // Both parts of the lookup key are required: an empty code or a missing contractor
            // leaves the position untouched.
            if (!string.IsNullOrEmpty(position.ForeignCode.Value) && doc.ContractorId.Value.HasValue)
            {
                SetProductId(doc, position, operationArgs);
            }
        }

        private void SetProductId(PurchaseDocument doc, PurchasePosition position, ExecuteOperationArgs args)
        {
            // If there is no match, ProductId stays unchanged; a match is written through
            // SetValueWithValueChanged with the same operation args.
            int? value = foreignCodeRepository.FindProductId(position.ForeignCode.Value, doc.ContractorId.Value.Value);
            if (value.HasValue)
            {
                position.ProductId.SetValueWithValueChanged(value.Value, args);
            }
        }

        private OperationResult ExecuteProductChanged(PurchaseDocument doc, PurchasePosition position, ExecuteOperationArgs args)
        {
            // An early result held by the base class ends processing before any update.
            if (ShouldReturnWithResult())
            {
                return Result;
            }

            // ProductId 0 skips both steps and returns a plain result. Otherwise the position is
            // filled from Product first and then recalculated, so the recalculation sees the
            // updated fields.
            if (position.ProductId.Value != 0)
            {
                positionUpdaterService.UpdatePosition(position, doc, Product, null);
                purchasePositionCalculationService.RecalculatePosition(doc, position);
            }

            return new OperationResult(args);
        }
    }
}
