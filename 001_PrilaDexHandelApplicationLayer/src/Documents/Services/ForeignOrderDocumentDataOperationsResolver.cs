/*
 * Bundles the collaborators that foreign order document data operations need into one object: the
 * constructor receives twenty-three services, repositories and UI helpers and stores each in a
 * matching property, with no other logic. Consumers read the dependencies they need from these
 * properties instead of taking each one themselves. Eight properties can be set only inside this
 * class, fourteen can also be replaced by any caller after construction, and one has no setter at
 * all.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Attachments.Api.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Forte.Handel.DAL;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Validators.Interfaces;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Coverage tools skip this type, so tests that build it add nothing to reported coverage
    /// figures.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ForeignOrderDocumentDataOperationsResolver : IForeignOrderDocumentDataOperationsResolver
    {
        /// <summary>
        /// Properties with a private setter, like this one, can be read from outside but can only
        /// be changed by this class, so outside code cannot swap them after construction.
        /// </summary>
        public ISaleBaseDocumentDataOperationsResolver BaseResolver { get; private set; }
        public ITradeDictionaryElementsService TradeDictionaryElementsService { get; private set; }
        public ISaleBaseDocumentBusinessService SaleBaseDocumentBusinessService { get; private set; }
        public IContractorAddressInfoWithGui ContractorAddressInfo { get; private set; }
        public IPublishDocDataOperationService PublishDocDataOperationService { get; private set; }
        public IForeignOrderValidatorService ValidatorService { get; private set; }
        public IHmfNavigator HmfNavigator { get; private set; }
        /// <summary>
        /// Unlike the properties around it, this repository has a public setter, so any holder of
        /// the resolver can replace it after construction, and every later reader then sees the new
        /// instance.
        /// </summary>
        public IForeignOrderRepository ForeignOrderRepository { get; set; }
        public IIORecService IoRecService { get; private set; }
        /// <summary>
        /// From here through DocumentNumberValidateService every property is publicly settable,
        /// which lets a caller or test override single collaborators while keeping the rest from
        /// the constructor.
        /// </summary>
        public IReservationsService ReservationsService { get; set; }
        public IAmBasicDocumentService AmBasicDocumentService { get; set; }
        public IBufferDataServiceWithGui BufferDataService { get; set; }
        public IMainDataOperationsService MainDataOperationsService { get; set; }
        public IAdvanceInvoiceParametersViewerService AdvanceInvoiceParametersViewerService { get; set; }
        public IRelatedAdvanceInvoiceRepository RelatedAdvanceInvoiceRepository { get; set; }
        public IServiceFactory ServiceFactory { get; set; }
        public IPopupUIService PopupUIService { get; set; }
        public IDocumentNumberRepository DocumentNumberRepository { get; set; }
        public IForeignOrderVersionsRepository ForeignOrderVersionsRepository { get; set; }
        public IShowMessage ShowMessage { get; set; }
        public IVatCalculationService VatCalculationService { get; set; }
        public IDocumentNumberValidateService DocumentNumberValidateService { get; set; }
        /// <summary>
        /// Get-only auto-property: it can be assigned only in the constructor, and, unlike the
        /// private-set properties, not even by other members of this class afterwards.
        /// </summary>
        public IBasUpdateSubscription BasUpdateSubscription { get; }

        /// <summary>
        /// Parameter order matches property order; adding a dependency means adding a parameter, a
        /// property and an assignment together, and changes the signature for every caller that
        /// passes arguments by position.
        /// </summary>
        public ForeignOrderDocumentDataOperationsResolver(
            ISaleBaseDocumentDataOperationsResolver baseResolver,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
            IContractorAddressInfoWithGui contractorAddressInfo,
            IPublishDocDataOperationService publishDocDataOperationService,
            IForeignOrderValidatorService validatorService,
            IHmfNavigator hmfNavigator,
            IForeignOrderRepository foreignOrderRepository,
            IIORecService ioRecService,
            IReservationsService reservationsService,
            IAmBasicDocumentService amBasicDocumentService,
            IBufferDataServiceWithGui bufferDataService,
            IMainDataOperationsService mainDataOperationsService,
            IAdvanceInvoiceParametersViewerService advanceInvoiceParametersViewerService,
            IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository,
            IServiceFactory serviceFactory,
            IPopupUIService popupUIService,
            IDocumentNumberRepository documentNumberRepository,
            IForeignOrderVersionsRepository foreignOrderVersionsRepository,
            IShowMessage showMessage,
            IVatCalculationService vatCalculationService,
            IDocumentNumberValidateService documentNumberValidateService,
            IBasUpdateSubscription basUpdateSubscription
        )
        {
            // Each argument is stored exactly as given, with no null check or wrapping, so a null
            // passed in stays null in its property until a reader uses it.
            BaseResolver = baseResolver;
            TradeDictionaryElementsService = tradeDictionaryElementsService;
            SaleBaseDocumentBusinessService = saleBaseDocumentBusinessService;
            ContractorAddressInfo = contractorAddressInfo;
            PublishDocDataOperationService = publishDocDataOperationService;
            ValidatorService = validatorService;
            HmfNavigator = hmfNavigator;
            ForeignOrderRepository = foreignOrderRepository;
            IoRecService = ioRecService;
            ReservationsService = reservationsService;
            AmBasicDocumentService = amBasicDocumentService;
            BufferDataService = bufferDataService;
            MainDataOperationsService = mainDataOperationsService;
            AdvanceInvoiceParametersViewerService = advanceInvoiceParametersViewerService;
            RelatedAdvanceInvoiceRepository = relatedAdvanceInvoiceRepository;
            ServiceFactory = serviceFactory;
            PopupUIService = popupUIService;
            DocumentNumberRepository = documentNumberRepository;
            ForeignOrderVersionsRepository = foreignOrderVersionsRepository;
            ShowMessage = showMessage;
            VatCalculationService = vatCalculationService;
            DocumentNumberValidateService = documentNumberValidateService;
            BasUpdateSubscription = basUpdateSubscription;
        }
    }
}
