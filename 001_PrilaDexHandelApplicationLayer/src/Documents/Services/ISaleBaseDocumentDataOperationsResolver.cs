/*
 * Bundles the services for sale-side documents on top of the trade-base resolver. Both the sale
 * document and the foreign-order resolvers hold it as BaseResolver. It adds selling price types,
 * payment forms, position calculation, business and publish services, document allocation and
 * profitability.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Profitability.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Interfaces.Services.Documents;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface ISaleBaseDocumentDataOperationsResolver
    {
        ITradeBaseDocumentDataOperationsResolver BaseResolver { get; }

        ISellingPriceTypesRepository SellingPriceTypesRepository { get; }

        IPaymentFormRepository PaymentFormRepository { get; }

        IServiceFactory ServiceFactory { get; }

        IPopupUIService PopupUIService { get; }

        /// <summary>
        /// The trade-base resolver also exposes ISalePositionCalculationService, as
        /// SalePositionCalculationService, so two paths reach this interface type.
        /// </summary>
        ISalePositionCalculationService PositionCalculationService { get; }

        IGridItemsService GridItemsService { get; }

        ISaleBaseDocumentBusinessService SaleBaseDocumentBusinessService { get; }

        IDocumentTypeService DocumentTypeService { get; }

        IPublishDocDataOperationService PublishDocDataOperationService { get; }

        IForeignOrderPositionService ForeignOrderPositionService { get; }

        ISaleDocumentConditionalConfirmationService SaleDocumentConditionalConfirmationService { get; }

        IVatCalculationService VatCalculationService { get; }

        IDocumentAllocator DocumentAllocator { get; }
        
        /// <summary>
        /// This property is typed as the concrete ProfitabilityDataOperationsService, so any value
        /// must be that class or a subclass.
        /// </summary>
        ProfitabilityDataOperationsService ProfitabilityDataOperationsService { get; }
        
        IContractorCacheService ContractorCacheService { get; }
    }
}
