/*
 * Bundles twenty-one collaborators into one object, so a consumer that depends on
 * IBaseDocumentDataOperationsResolver receives all of them through a single constructor argument.
 * The constructor only copies each argument into a matching property. Nothing else runs: there are
 * no null checks, no calls on the services and no derived state. Every setter is private and only
 * the constructor assigns them, so the set of references is fixed once the object exists. The
 * class has no behaviour of its own; consumers read the properties and call the services directly.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.ApplicationLayer.Metadata.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using IChangeDocCharacterService = PrilaDex.Handel.Interfaces.Metadata.Services.IChangeDocCharacterService;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Code-coverage tools that honour this attribute skip the class, so its assignments never
    /// count toward coverage figures.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BaseDocumentDataOperationsResolver : IBaseDocumentDataOperationsResolver
    {
        /// <summary>
        /// Another resolver, stored as received; this class never calls it, so whatever it does
        /// comes only from consumers reading the property.
        /// </summary>
        public IDocumentDataOperationsResolver BaseResolver { get; private set; }
        public IDataMetadataService DataMetadataService { get; private set; }
        public IMetadataDTOFactory MetadataDTOFactory { get; private set; }
        public IUIMetadataRepository UIMetadataRepository { get; private set; }
        public IDocumentTypeRepository DocumentTypeRepository { get; private set; }
        public IWorkParametersRepository WorkParametersRepository { get; private set; }
        public ILoginService LoginService { get; private set; }
        public IOperationsPermissionsService PermissionsService { get; private set; }
        public IHmfContextManager HmfContextManager { get; private set; }
        public IDocumentContractorClearer DocumentContractorClearer { get; private set; }
        public IContractorService ContractorService { get; private set; }
        public IForeignCodeService ForeignCodeService { get; private set; }
        public IContractorsRepository ContractorsRepository { get; private set; }
        public IPaymentService PaymentService { get; private set; }
        public IChangeDocRealisationStateService ChangeDocRealisationStateService { get; private set; }
        public IBarCodeService BarCodeService { get; private set; }
        public IPositionQuantityChangeService PositionQuantityChangeService { get; private set; }
        /// <summary>
        /// Typed through the alias declared among the usings, not through any other
        /// IChangeDocCharacterService that may be in scope.
        /// </summary>
        public IChangeDocCharacterService ChangeDocCharacterService { get; private set; }
        public IBufferDataServiceWithGui BufferDataServiceWithGui { get; private set; }
        public IDatabaseChangesToXmlRepository DatabaseChangesToXmlRepository { get; private set; }
        public IGenericCRUDParamsService GenericCRUDParamsService { get; private set; }

        /// <summary>
        /// The parameter order differs from the property order: workParametersRepository comes
        /// before uiMetadataRepository. Callers that construct this class by position must follow
        /// this list. A null argument is stored as null and only fails later, when a consumer
        /// dereferences that property.
        /// </summary>
        public BaseDocumentDataOperationsResolver(
            IDocumentDataOperationsResolver baseResolver,
            IDataMetadataService dataMetadataService,
            IMetadataDTOFactory metadataDTOFactory,
            IWorkParametersRepository workParametersRepository,
            IUIMetadataRepository uiMetadataRepository,
            IDocumentTypeRepository documentTypeRepository,
            ILoginService loginService,
            IOperationsPermissionsService permissionsService,
            IHmfContextManager hmfContextManager,
            IDocumentContractorClearer documentContractorClearer,
            IContractorService contractorService,
            IForeignCodeService foreignCodeService,
            IContractorsRepository contractorsRepository,
            IPaymentService paymentService,
            IChangeDocRealisationStateService changeDocRealisationStateService,
            IBarCodeService barCodeService,
            IPositionQuantityChangeService positionQuantityChangeService,
            IChangeDocCharacterService changeDocCharacterService,
            IBufferDataServiceWithGui bufferDataServiceWithGui,
            IDatabaseChangesToXmlRepository databaseChangesToXmlRepository,
            IGenericCRUDParamsService genericCRUDParamsService)
        {
            // Each assignment stands alone, so their order has no effect; they only need to be
            // complete before the instance is handed out.
            this.BaseResolver = baseResolver;
            this.DataMetadataService = dataMetadataService;
            this.MetadataDTOFactory = metadataDTOFactory;
            this.WorkParametersRepository = workParametersRepository;
            this.UIMetadataRepository = uiMetadataRepository;
            this.DocumentTypeRepository = documentTypeRepository;
            this.LoginService = loginService;
            this.PermissionsService = permissionsService;
            this.HmfContextManager = hmfContextManager;
            this.DocumentContractorClearer = documentContractorClearer;
            this.ContractorService = contractorService;
            this.ForeignCodeService = foreignCodeService;
            this.ContractorsRepository = contractorsRepository;
            this.PaymentService = paymentService;
            this.ChangeDocRealisationStateService = changeDocRealisationStateService;
            this.BarCodeService = barCodeService;
            this.PositionQuantityChangeService = positionQuantityChangeService;
            this.ChangeDocCharacterService = changeDocCharacterService;
            this.BufferDataServiceWithGui = bufferDataServiceWithGui;
            this.DatabaseChangesToXmlRepository = databaseChangesToXmlRepository;
            this.GenericCRUDParamsService = genericCRUDParamsService;
        }
    }
}
