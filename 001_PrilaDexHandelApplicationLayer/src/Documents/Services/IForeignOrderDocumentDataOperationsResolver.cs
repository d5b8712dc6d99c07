/*
 * Bundles the services that foreign-order document operations use. Its BaseResolver is the
 * sale-base resolver, so trade-level and common services are reached through further BaseResolver
 * steps. On top of that chain it adds order-specific repositories, validation, navigation,
 * reservations and advance-invoice services.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Metadata.Interfaces.Commons;
using PrilaDex.Handel.ApplicationLayer.Validators.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Services.Warehouses;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Interfaces.Services.Documents;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface IForeignOrderDocumentDataOperationsResolver
    {      
        /// <summary>
        /// This is the sale-base level; its BaseResolver leads to the trade-base resolver and then
        /// to the common one.
        /// </summary>
        ISaleBaseDocumentDataOperationsResolver BaseResolver { get; }

        ITradeDictionaryElementsService TradeDictionaryElementsService { get; }

        ISaleBaseDocumentBusinessService SaleBaseDocumentBusinessService { get; }

        IContractorAddressInfoWithGui ContractorAddressInfo { get; }

        /// <summary>
        /// The sale-base resolver exposes the same interface type, whose
        /// CreateSaleDocumentFromForeignOrder takes a ForeignOrderDocument.
        /// </summary>
        IPublishDocDataOperationService PublishDocDataOperationService { get; }
        
        IForeignOrderValidatorService ValidatorService { get; }

        IHmfNavigator HmfNavigator { get; }

        IForeignOrderRepository ForeignOrderRepository { get; }

        IAmBasicDocumentService AmBasicDocumentService { get; }

        IIORecService IoRecService { get; }

        IReservationsService ReservationsService { get; }

        /// <summary>
        /// The common resolver exposes the same interface type as BufferDataServiceWithGui.
        /// </summary>
        IBufferDataServiceWithGui BufferDataService { get; }

        IMainDataOperationsService MainDataOperationsService { get; }

        IAdvanceInvoiceParametersViewerService AdvanceInvoiceParametersViewerService { get; }

        IRelatedAdvanceInvoiceRepository RelatedAdvanceInvoiceRepository { get; }

        IServiceFactory ServiceFactory { get; }

        IPopupUIService PopupUIService { get; }

        IDocumentNumberRepository DocumentNumberRepository { get; }

        IForeignOrderVersionsRepository ForeignOrderVersionsRepository { get; }

        IShowMessage ShowMessage { get; }

        IVatCalculationService VatCalculationService { get; }

        IDocumentNumberValidateService DocumentNumberValidateService { get; }

        /// <summary>
        /// IDocumentDataOperationsResolver also exposes an IBasUpdateSubscription, four
        /// BaseResolver steps down from here.
        /// </summary>
        IBasUpdateSubscription BasUpdateSubscription { get; }
    }
}
