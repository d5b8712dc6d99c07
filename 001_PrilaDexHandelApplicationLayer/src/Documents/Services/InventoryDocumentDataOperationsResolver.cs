/*
 * Bundles the services that inventory document data operations need into a single object, which
 * Unity builds through constructor injection. The class holds no logic. Its constructor stores
 * each of the eleven arguments, as given and without checks, in a matching public property exposed
 * through IInventoryDocumentDataOperationsResolver. Callers can then take this one object instead
 * of eleven separate dependencies. The issue document service and the cancel document service are
 * resolved from registrations named "InventoryDocument", so the container must hold named
 * registrations for both interfaces. The class is excluded from code coverage.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Forte.Handel.DAL;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
using PrilaDex.Handel.BusinessLayer.Helpers;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Identificators;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Diagnostics.CodeAnalysis;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    ///<inheritdoc/>
    [ExcludeFromCodeCoverage]
    public class InventoryDocumentDataOperationsResolver : IInventoryDocumentDataOperationsResolver
    {
        /// <inheritdoc/>
        public IBaseDocumentDataOperationsResolver BaseResolver { get; private set; }

        /// <inheritdoc/>
        public IPositionDeliveryDetailsViewerService PositionDeliveriesViewer { get; private set; }

        /// <inheritdoc/>
        public IReservationsService ReservationService { get; private set; }

        /// <inheritdoc/>
        public IIssueDocumentService IssueDocumentService { get; private set; }

        /// <inheritdoc/>
        public IPopupUIService PopupUIService { get; private set; }

        /// <inheritdoc/>
        public ICountryRepository CountryRepository { get; private set; }

        /// <inheritdoc/>
        public IInventoryValidatorService InventoryValidatorService { get; private set; }

        /// <inheritdoc/>
        public IPublishDocDataOperationService PublishDocDataOperationService { get; }

        /// <inheritdoc/>
        public ICancelDocService CancelDocService { get; private set; }

        /// <inheritdoc/>
        public IInventoryDocumentRemainingQuantityService InventoryDocumentRemainingQuantityService { get; private set; }

        /// <inheritdoc/>
        public IAccountingSchemeRepository AccountingSchemeRepository { get; private set; }

        /// <summary>
        /// Unity calls this constructor. The issue document and cancel document parameters carry
        /// [Dependency("InventoryDocument")], so their implementations come from that named
        /// registration rather than the default one, and resolution fails if that name is not
        /// registered.
        /// </summary>
        public InventoryDocumentDataOperationsResolver(
             IBaseDocumentDataOperationsResolver baseResolver,
             IPositionDeliveryDetailsViewerService positionDeliveriesViewer,
             IReservationsService reservationService,
             [Dependency("InventoryDocument")] IIssueDocumentService issueDocumentService,
             IPopupUIService popupUIService,
             ICountryRepository countryRepository,
             IPublishDocDataOperationService publishDocDataOperationService,
             IInventoryValidatorService inventoryValidatorService,
             [Dependency("InventoryDocument")] ICancelDocService cancelDocService,
             IInventoryDocumentRemainingQuantityService inventoryDocumentRemainingQuantityService,
             IAccountingSchemeRepository accountingSchemeRepository
        )
        {
            // The properties have private setters and are assigned only here, so after
            // construction each holds the instance the container injected.
            BaseResolver = baseResolver;
            PositionDeliveriesViewer = positionDeliveriesViewer;
            ReservationService = reservationService;
            IssueDocumentService = issueDocumentService;
            PopupUIService = popupUIService;
            CountryRepository = countryRepository;
            InventoryValidatorService = inventoryValidatorService;
            // This property is get-only, so it can be set only in the constructor, unlike the
            // others, which keep a private setter.
            PublishDocDataOperationService = publishDocDataOperationService;
            CancelDocService = cancelDocService;
            InventoryDocumentRemainingQuantityService = inventoryDocumentRemainingQuantityService;
            AccountingSchemeRepository = accountingSchemeRepository;
        }
    }
}
