/*
 * Bundles the services that inventory document operations use. Unlike the sale and purchase
 * resolvers, its BaseResolver points straight at the common IBaseDocumentDataOperationsResolver,
 * so the trade-base resolver is not part of this chain. It adds delivery details, reservations,
 * issuing, validation, cancelling, remaining quantities and accounting schemes.
 */
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.DictionaryChanges;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
using PrilaDex.Handel.BusinessLayer.Services.Warehouses;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.Reservations;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface IInventoryDocumentDataOperationsResolver
    {
        IBaseDocumentDataOperationsResolver BaseResolver { get; }
                
        IPositionDeliveryDetailsViewerService PositionDeliveriesViewer { get; }

        /// <summary>
        /// The sale document and foreign-order resolvers expose this same interface type under the
        /// name ReservationsService.
        /// </summary>
        IReservationsService ReservationService { get; }

        IIssueDocumentService IssueDocumentService { get; }

        IPopupUIService PopupUIService { get; }

        ICountryRepository CountryRepository { get; }

        IInventoryValidatorService InventoryValidatorService { get; }

        /// <summary>
        /// This is the same interface type the sale resolvers expose; its
        /// ExecuteCreateIssueInventoryDocument builds an issue inventory document from operation
        /// arguments.
        /// </summary>
        IPublishDocDataOperationService PublishDocDataOperationService { get; }

        ICancelDocService CancelDocService { get; }

        IInventoryDocumentRemainingQuantityService InventoryDocumentRemainingQuantityService { get; }

        IAccountingSchemeRepository AccountingSchemeRepository { get; }
    }
}
