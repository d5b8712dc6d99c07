/*
 * Bundles the services and repositories used by sale-document operations into one object, so a
 * consumer can take a single dependency instead of dozens. The constructor receives each
 * collaborator through dependency injection and copies it into a public property whose setter is
 * private. No member computes anything or calls a collaborator. The object holds no state of its
 * own beyond these references, so their lifetime and sharing follow however the container
 * registered them.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    using Core.Interfaces.Repositories.Orders;
    using Dal;
    using Dal.Repositories.Transactions;
    using PrilaDex.Handel.Interfaces.HmfInterop;
    using PrilaDex.Handel.Interfaces.Metadata.Repositories;
    using PrilaDex.Handel.Interfaces.Metadata.Services;
    using IChangeDocCharacterService = PrilaDex.Handel.Interfaces.Metadata.Services.IChangeDocCharacterService;
    using PrilaDex.Handel.Interfaces.Repositories;
    using PrilaDex.Handel.Interfaces.Repositories.Sales;
    using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
    using PrilaDex.Handel.Interfaces.Services;
    using PrilaDex.Handel.Interfaces.Services.Documents;
    using PrilaDex.Handel.Interfaces.Services.KSeF;
    using PrilaDex.Handel.ApplicationLayer.Interfaces;
    using Interfaces.Validators;
    using PrilaDex.Common.Business.Interfaces.ContactPerson;
    using PrilaDex.Common.Metadata.API.Repositories;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Company.Interfaces.Services;
    using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
    using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
    using PrilaDex.Handel.Dal.Repositories;
    using Symfonia.PL.Common.eArchive.API.Interfaces;
    using Symfonia.PL.Vindication.ApplicationLayer.Interfaces;

    /// <summary>
    /// The attribute removes the type from code coverage measurement. With only a constructor and
    /// auto-properties, there are no branches for tests to exercise.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SaleDocumentDataOperationsResolver : ISaleDocumentDataOperationsResolver
    {
        /// <summary>
        /// Arguments are stored without checks, so a null argument becomes a null property and
        /// fails only when a caller first uses it. Three parameter types have no I-prefixed
        /// abstraction: SaleVatRegistersRepository, SalePositionsDataOperationService and
        /// CorrectionViewerService. Registrations and test doubles must supply those exact types.
        /// To add a collaborator, add a parameter, an assignment below and a property. A property
        /// declared without an assignment here keeps its default null, because nothing else in the
        /// class sets it.
        /// </summary>
        public SaleDocumentDataOperationsResolver(
            ISaleBaseDocumentDataOperationsResolver baseResolver,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            IDocumentTypeRepository documentTypeRepository,
            SaleVatRegistersRepository vatRegistersRepository,
            ITradeDbContextFactory tradeDbContextFactory,
            IContractorAddressInfoWithGui contractorAddressInfo,
            IBufferDataServiceWithGui bufferDataService,
            IIssueSaleDocumentService issueDocumentService,
            ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
            IKsefStatusVerification ksefStatusVerification,
            IIORecService ioRecService,
            IReservationsService reservationsService,
            IAccountingSchemeRepository accountingSchemeRepository,
            IJPK_V7ServiceWithGui jpk_v7ServiceWithGui,
            IChangeDocCharacterService changeDocCharacterService,
            IHmfNavigator hmfNavigator,
            IMemoryElementsRepository memoryElementsRepository,
            IAdvanceInvoicePositionsService advanceInvoicePositionsService,
            IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository,
            IVindicationService vindicationService,
            IVindicationValidation vindicationValidation,
            IAdvanceInvoiceSettlementService advanceInvoiceSettlementService,
            IKSefDepartmentsRepository ksefDepartmentsRepository,
            IVatCalculationService vatCalculationService,
            IRegisterMethodService registerMethodService,
            ISaleDocumentCorrectionService saleDocumentCorrectionService,
            ISaleValidatorService saleValidatorService,
            IPositionVatUeService positionVatUeService,

            IFileHubSendAttachmentsServiceWithGui fileHubSendAttachmentsServiceWithGui,
            IFileHubSettingsService fileHubSettingsService,
            ISaleDocumentRepository saleDocumentRepository,
            ICompanyDataService companyDataService,
            IProductRepository productRepository,
            ISaleBasePositionUpdateService saleBasePositionUpdateService,
            SalePositionsDataOperationService spservice,
            IDocumentPositionsIndexer documentPositionsIndexer,
            ITransactionRepository transactionRepository,
            IWorkParametersRepository workParametersRepository,
            IContactPersonEmailService contactPersonEmailService,
            CorrectionViewerService correctionViewerService,
            IBonusCorrectionDocumentRelationRepository bonusCorrectionDocumentRelationRepository,
            IDocumentNumberValidateService documentNumberValidateService,
            IAmBasicDocumentService amBasicDocumentService,
            IKsefSettingsRepository ksefSettingsRepository,
            IKsefSaleDocumentRepository ksefSaleDocumentRepository,
            IHMeArchiveDictionaryMapper hMeArchiveDictionaryMapper)
        {
            // None of these assignments reads another property, so they can be reordered or
            // extended without changing the result.
            this.BaseResolver = baseResolver;
            this.DocumentTypeRepository = documentTypeRepository;
            this.VatRegistersRepository = vatRegistersRepository;
            // Only the factory is kept, not a context, so this class opens no database connection
            // itself. Obtaining and disposing a context is left to the code that uses this
            // property.
            this.TradeDbContextFactory = tradeDbContextFactory;
            this.IssueDocumentService = issueDocumentService;
            this.SaleBaseDocumentBusinessService = saleBaseDocumentBusinessService;
            this.KsefStatusVerification = ksefStatusVerification;
            this.IoRecService = ioRecService;
            this.ReservationsService = reservationsService;
            this.AccountingSchemeRepository = accountingSchemeRepository;
            this.Jpk_v7ServiceWithGui = jpk_v7ServiceWithGui;
            this.ChangeDocCharacterService = changeDocCharacterService;
            this.HmfNavigator = hmfNavigator;
            this.MemoryElementsRepository = memoryElementsRepository;
            this.AdvanceInvoicePositionsService = advanceInvoicePositionsService;
            this.RelatedAdvanceInvoiceRepository = relatedAdvanceInvoiceRepository;
            this.VindicationService = vindicationService;
            this.VindicationValidation = vindicationValidation;
            this.AdvanceInvoiceSettlementService = advanceInvoiceSettlementService;
            this.KsefDepartmentsRepository = ksefDepartmentsRepository;
            this.VatCalculationService = vatCalculationService;
            this.RegisterMethodService = registerMethodService;
            this.SaleDocumentCorrectionService = saleDocumentCorrectionService;
            this.SaleValidatorService = saleValidatorService;
            this.PositionVatUeService = positionVatUeService;
            this.FileHubSendAttachmentsServiceWithGui = fileHubSendAttachmentsServiceWithGui;
            this.FileHubSettingsService = fileHubSettingsService;
            this.SaleDocumentRepository = saleDocumentRepository;
            this.CompanyDataService = companyDataService;
            this.ProductRepository = productRepository;
            this.SaleBasePositionUpdateService = saleBasePositionUpdateService;
            // The property name SPService differs from both the parameter name and the type name.
            // A search by property name will not find this parameter, and a search by parameter
            // name will not find the property's uses.
            this.SPService = spservice;
            this.DocumentPositionsIndexer = documentPositionsIndexer;
            this.TransactionRepository = transactionRepository;
            this.WorkParametersRepository = workParametersRepository;
            this.ContactPersonEmailService = contactPersonEmailService;
            this.CorrectionViewerService = correctionViewerService;
            this.BonusCorrectionDocumentRelationRepository = bonusCorrectionDocumentRelationRepository;
            this.DocumentNumberValidateService = documentNumberValidateService;
            this.AmBasicDocumentService = amBasicDocumentService;
            this.KsefSettingsRepository = ksefSettingsRepository;
            this.KsefSaleDocumentRepository = ksefSaleDocumentRepository;
            // This is the last assignment. Any property added below without a matching line in
            // this block stays null for every instance.
            this.HMeArchiveDictionaryMapper = hMeArchiveDictionaryMapper;
        }

        /// <summary>
        /// BaseResolver is another resolver stored like any other member. This class forwards
        /// nothing to it, so whatever callers need from it is reached through this property.
        /// </summary>
        public ISaleBaseDocumentDataOperationsResolver BaseResolver { get; private set; }

        /// <summary>
        /// The private setter and the single assignment in the constructor mean the reference
        /// cannot be replaced after construction. The referenced service itself stays fully usable
        /// by callers, and any changes it makes to its own state are visible to everyone holding
        /// it.
        /// </summary>
        public IDocumentTypeRepository DocumentTypeRepository { get; private set; }

        /// <summary>
        /// The property is exposed with the same non-abstracted type as its constructor parameter,
        /// so consumers see every public member of that type. Replacing it means changing this
        /// property, the parameter and every consumer together.
        /// </summary>
        public SaleVatRegistersRepository VatRegistersRepository { get; private set; }

        /// <summary>
        /// The property type is the factory interface, so consumers can be given a factory that
        /// hands out test or in-memory contexts without this class changing.
        /// </summary>
        public ITradeDbContextFactory TradeDbContextFactory { get; private set; }

        public IIssueSaleDocumentService IssueDocumentService { get; private set; }

        public ISaleBaseDocumentBusinessService SaleBaseDocumentBusinessService { get; private set; }

        public IKsefStatusVerification KsefStatusVerification { get; private set; }

        public IIORecService IoRecService { get; private set; }

        public IReservationsService ReservationsService { get; private set; }

        public IAccountingSchemeRepository AccountingSchemeRepository { get; private set; }

        public IJPK_V7ServiceWithGui Jpk_v7ServiceWithGui { get; private set; }

        public IChangeDocCharacterService ChangeDocCharacterService { get; private set; }

        public IHmfNavigator HmfNavigator { get; private set; }

        /// <summary>
        /// Like every property here, it only returns the injected instance. A second read yields
        /// the same reference, not a new repository.
        /// </summary>
        public IMemoryElementsRepository MemoryElementsRepository { get; private set; }

        public IAdvanceInvoicePositionsService AdvanceInvoicePositionsService { get; private set; }

        public IRelatedAdvanceInvoiceRepository RelatedAdvanceInvoiceRepository { get; private set; }

        public IVindicationService VindicationService { get; private set; }

        public IVindicationValidation VindicationValidation { get; private set; }

        public IAdvanceInvoiceSettlementService AdvanceInvoiceSettlementService { get; private set; }

        public IKSefDepartmentsRepository KsefDepartmentsRepository { get; private set; }

        public IVatCalculationService VatCalculationService { get; private set; }

        public IRegisterMethodService RegisterMethodService { get; private set; }

        public ISaleDocumentCorrectionService SaleDocumentCorrectionService { get; private set; }

        public ISaleValidatorService SaleValidatorService { get; private set; }

        public IPositionVatUeService PositionVatUeService { get; private set; }

        public IProductRepository ProductRepository { get; private set; }

        /// <summary>
        /// This position update service and the positions service in SPService are separate
        /// injected instances. Nothing here connects them, so a consumer using both must order the
        /// calls itself.
        /// </summary>
        public ISaleBasePositionUpdateService SaleBasePositionUpdateService { get; private set; }

        public IFileHubSendAttachmentsServiceWithGui FileHubSendAttachmentsServiceWithGui { get; private set; }

        public IFileHubSettingsService FileHubSettingsService { get; private set; }

        public ISaleDocumentRepository SaleDocumentRepository { get; private set; }

        public ICompanyDataService CompanyDataService { get; private set; }

        /// <summary>
        /// The property is typed as the same non-abstracted type as the constructor parameter
        /// spservice. Any substitute must be that type or derive from it.
        /// </summary>
        public SalePositionsDataOperationService SPService { get; private set; }

        public IDocumentPositionsIndexer DocumentPositionsIndexer { get; private set; }

        public ITransactionRepository TransactionRepository { get; private set; }

        public IWorkParametersRepository WorkParametersRepository { get; private set; }

        public IContactPersonEmailService ContactPersonEmailService { get; private set; }
        
        /// <summary>
        /// CorrectionViewerService is held with the same non-abstracted type as its parameter,
        /// which fixes the type that registrations must provide.
        /// </summary>
        public CorrectionViewerService CorrectionViewerService { get; private set; }
        
        public IBonusCorrectionDocumentRelationRepository BonusCorrectionDocumentRelationRepository { get; private set; }

        public IDocumentNumberValidateService DocumentNumberValidateService { get; private set; }

        public IAmBasicDocumentService AmBasicDocumentService { get; private set; }

        public IKsefSettingsRepository KsefSettingsRepository { get; private set; }

        /// <summary>
        /// The KSeF-related members are stored independently: settings here, departments earlier,
        /// and the status verification near the top. This object does not keep them consistent with
        /// each other; that is up to the services themselves.
        /// </summary>
        public IKsefSaleDocumentRepository KsefSaleDocumentRepository { get; private set; }

        /// <summary>
        /// This is the final exposed collaborator. Its assignment is the last line of the
        /// constructor, so the constructor and the property list stay matched one to one at the end
        /// of the class.
        /// </summary>
        public IHMeArchiveDictionaryMapper HMeArchiveDictionaryMapper { get; private set; }
    }
}
