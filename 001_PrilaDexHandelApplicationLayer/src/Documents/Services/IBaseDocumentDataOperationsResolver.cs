/*
 * Bundles, as read-only properties, the common services and repositories that document data
 * operations use: metadata, work parameters, login, permissions, contractors, payments, bar codes,
 * quantity changes and database change export. It is the base of a resolver chain: the trade-base
 * and inventory resolvers hold it as BaseResolver, and it holds IDocumentDataOperationsResolver
 * the same way.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.ApplicationLayer.Metadata.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using IChangeDocCharacterService = PrilaDex.Handel.Interfaces.Metadata.Services.IChangeDocCharacterService;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface IBaseDocumentDataOperationsResolver
    {
        /// <summary>
        /// The lowest step of the chain, which gives the data-to-values service, the merger of
        /// data-operation lists and the BAS update subscription.
        /// </summary>
        IDocumentDataOperationsResolver BaseResolver { get; }

        IDataMetadataService DataMetadataService { get; }

        IUIMetadataRepository UIMetadataRepository { get; }

        IWorkParametersRepository WorkParametersRepository { get; }

        IMetadataDTOFactory MetadataDTOFactory { get; }


        IDocumentTypeRepository DocumentTypeRepository { get; }

        ILoginService LoginService { get; }

        IHmfContextManager HmfContextManager { get; }

        IOperationsPermissionsService PermissionsService { get; }

        IDocumentContractorClearer DocumentContractorClearer { get; }

        IContractorService ContractorService { get; }

        IForeignCodeService ForeignCodeService { get; }

        IContractorsRepository ContractorsRepository { get; }

        IPaymentService PaymentService { get; }

        IChangeDocRealisationStateService ChangeDocRealisationStateService { get; }

        IBarCodeService BarCodeService { get; }

        IPositionQuantityChangeService PositionQuantityChangeService { get; }

        /// <summary>
        /// The alias among the usings fixes this to
        /// PrilaDex.Handel.Interfaces.Metadata.Services.IChangeDocCharacterService, so a change to
        /// the usings must keep that alias.
        /// </summary>
        IChangeDocCharacterService ChangeDocCharacterService { get; }

        /// <summary>
        /// The foreign-order resolver exposes the same interface type under the name
        /// BufferDataService.
        /// </summary>
        IBufferDataServiceWithGui BufferDataServiceWithGui { get; }

        IDatabaseChangesToXmlRepository DatabaseChangesToXmlRepository { get; }

        IGenericCRUDParamsService GenericCRUDParamsService { get; }
    }
}
