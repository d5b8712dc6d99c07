/*
 * Handles script data operations on foreign order documents. CanExecuteOperation says whether an
 * operation may run and ExecuteOperation runs it, both switching on the operation name. Only Edit
 * and CreateSaleDocument are handled, and every other name gets a not-implemented result.
 * GetOperations and DataXPaths tie the service to the single root path of ForeignOrderDocument.
 * Each handler builds its document afresh from the operation arguments through the metadata DTO
 * factory, so no document state is kept between calls.
 */
using PrilaDex.Users.Interfaces.Services;
using Prism.Regions;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Services.DataOperations;
using PrilaDex.Common.Wpf.Controls.Common.Navigation;
using PrilaDex.Common.Wpf.Controls.Metadata.Screens.XmlDataViewer;
using PrilaDex.Company.Interfaces.Repositories;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.DocumentsSystem.Client.Repositories;
using PrilaDex.Handel.ApplicationLayer.Constants;
using PrilaDex.Handel.ApplicationLayer.Extensions;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Support;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.HmfInterop;
using IXFactoryResolver = PrilaDex.Handel.Interfaces.HmfInterop.IXFactoryResolver;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Offers;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.ExternalPlatform;
using PrilaDex.Handel.Interfaces.Services.History;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Views;
using PrilaDex.Subjects.Interfaces.DTO;
using PrilaDex.Subjects.Interfaces.Repositories.Subjects;
using Symfonia.Common.Clasifications;
using System.Collections.Generic;
using System.Windows;
using PrilaDex.Common.Interfaces;
using PrilaDex.DocumentList.Interfaces.Services;
using PrilaDex.EDocuments.Interfaces.Services;
using PrilaDex.Interactions.Interfaces.Constants;
using PrilaDex.Interactions.Interfaces.Services.Projects;
using PrilaDex.Notifications.Interfaces.Services;
using PrilaDex.App.Interfaces.BasUpdate;
using Symfonia.PL.KSeF.Client.Streams.Exporter.Interfaces;
using Unity;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class ForeignOrderDocumentDataOperationsServiceWithGUI : BaseDocumentDataOperationsServiceWithGUI
    {
        /// <summary>
        /// Read only by ExecuteEdit, to vet issued documents that came from an external platform
        /// before editing goes on.
        /// </summary>
        private readonly IExternalPlatformOperationValidationService _externalPlatformOperationValidationService;

        /// <summary>
        /// Every dependency up to eArchiveMapper is forwarded to the base in the same order, and
        /// only the external platform validation service is stored here.
        /// </summary>
        public ForeignOrderDocumentDataOperationsServiceWithGUI(
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IMetadataDTOFactory metadataDTOFactory,
            IUIMetadataRepository uIMetadataRepository,
            IMetadataFormOpener metadataFormOpener,
            IServiceFactory serviceFactory,
            IWorkParametersRepository workParametersRepository,
            IPositionsDimensionsViewer positionsDimensionsViewer,
            IDocumentTypeRepository documentTypeRepository,
            IDocumentAllocator documentAllocator,
            IOperationsPermissionsService permissionsService,
            ILoginService loginService,
            IRelatedDocumentsViewer relatedDocumentsViewer,
            ICancelDocService cancelDocService,
            IDocumentContractorDataViewer documentContractorDataViewer,
            IDataToValuesService dataToValuesService,
            IAppSettingsProvider appSettingsProvider,
            IDocumentsInFkProtectionServiceWithGui documentsInFkProtectionService,
            IEditDocumentServiceWithGui editDocumentService,
            IWorkParametersRepository parametersRepository,
            ISaleDocumentRepository saleDocumentRepository,
            IShowMessage showMessage,
            ISalePositionCalculationService salePositionCalculationService,
            IForeignOrderRepository foreignOrderRepository,
            IModuleLicenceCodeProvider moduleLicenceCodeProvider,
            IIncompleteReservationsServiceWithGui incompleteReservationsService,
            IXmlCreationService xmlCreationService,
            IMainDataOperationsService mainDataOperationsService,
            IAmBasicDocumentService amBasicDocumentService,
            IHmfNavigator hmfNavigator,
            IPublishDocDataOperationService publishDocDataOperationService,
            ICopyPositionsFromClipboardService copyPositionsFromClipboardService,
            [OptionalDependency] IXFactoryResolver xFactoryResolver,
            IDimensioningService dimensioningService,
            IEntityHistoryService entityHistoryViewer,
            IOfferDocumentsRepository offerDocumentsRepository,
            IHMeArchiveDictionaryMapper eArchiveMapper,
            IBasUpdateSubscription basUpdateSubscription,
            IExternalPlatformOperationValidationService externalPlatformOperationValidationService
        ) : base(popupUIService, dataMetadataService, metadataDTOFactory, uIMetadataRepository, metadataFormOpener, serviceFactory,
            workParametersRepository, positionsDimensionsViewer, documentTypeRepository, documentAllocator, permissionsService,
            loginService, relatedDocumentsViewer, cancelDocService, documentContractorDataViewer, dataToValuesService,
            appSettingsProvider, documentsInFkProtectionService, editDocumentService, parametersRepository,
            saleDocumentRepository, showMessage, salePositionCalculationService, foreignOrderRepository, moduleLicenceCodeProvider,
            incompleteReservationsService, xmlCreationService, mainDataOperationsService, amBasicDocumentService, hmfNavigator, publishDocDataOperationService,
            copyPositionsFromClipboardService, xFactoryResolver, dimensioningService, entityHistoryViewer, offerDocumentsRepository, eArchiveMapper)
        {
            _externalPlatformOperationValidationService = externalPlatformOperationValidationService;
        }

        /// <summary>
        /// Answers whether an operation is allowed without running it, and ExecuteOperation then
        /// performs the operation that was allowed.
        /// </summary>
        public override OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var isEdited = ((bool?)((Dictionary<string, object>)operationArgs.OperationParams)?[KnownOperationParameters.IsEdited]).GetValueOrDefault();
            _metadataDTOFactory.Create<ForeignOrderDocument>(operationArgs, true);
            switch (operationArgs.OperationName)
            {
                // Edit is always allowed at this stage; the external source check happens later,
                // in ExecuteEdit.
                case KnownScriptOperations.Edit:
                    return new OperationResult(operationArgs, true);
                case KnownScriptOperations.CreateSaleDocument:
                    return CanExecuteCreateSaleDocument(operationArgs);
                // Any other name, ValueChanged included, lands here and gets the not-implemented
                // result.
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Dispatches on the same names as CanExecuteOperation, so the two switches must stay in
        /// step when an operation is added.
        /// </summary>
        public override OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case KnownScriptOperations.Edit:
                    return ExecuteEdit(operationArgs);
                case KnownScriptOperations.CreateSaleDocument:
                    return ExecuteCreateSaleDocument(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Builds a result that carries only a message naming the operation and the data XPath; for
        /// example, an operation named Delete would get a message naming Delete and the document's
        /// path.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana");
        }

        /// <summary>
        /// Only an issued document whose external type is not Manual goes through external platform
        /// validation; a manual or unissued document is accepted at once.
        /// </summary>
        private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs)
        {
            var document = _metadataDTOFactory.Create<ForeignOrderDocument>(operationArgs, true);

            if (document.TypeExternal.Value != DocumentTypesExternal.Manual && document.IsIssued.Value)
            {
                var validationWarningResult = _externalPlatformOperationValidationService.ValidateExternalSource(operationArgs, document);
                // If the validator reports an error or asks to break the operation sequence, its
                // result is returned unchanged so the caller stops. A plain warning that does
                // neither is dropped, and the method goes on to Ok.
                if (validationWarningResult.IsError || validationWarningResult.BreakOperationsSequence)
                {
                    return validationWarningResult;
                }
            }

            // Reached for manual or unissued documents and for documents that passed validation;
            // editing may then go ahead.
            return Result.Ok(operationArgs);
        }


        /// <summary>
        /// Allows the sale document only when the document is not being edited, is issued, and is
        /// not HmImported. For example, issued=true, HmImported=false and not editing gives true,
        /// while editing or an imported flag gives false.
        /// </summary>
        private OperationResult CanExecuteCreateSaleDocument(ExecuteOperationArgs operationArgs)
        {
            var document = (BaseDocument)CreateForeignOrderDocument(operationArgs);

            // EditMode comes from the base class and reads the edit state from the operation
            // arguments.
            var isEdit = EditMode(operationArgs);
            var isIssued = document.IsIssued.Value;
            var isHmImported = document.HmImported.Value;
            return new OperationResult(operationArgs, !isEdit && isIssued && !isHmImported);
        }

        private OperationResult ExecuteCreateSaleDocument(ExecuteOperationArgs operationArgs)
        {
            // Creating the sale document is left to the publish service; this class passes null
            // and true as its fixed second and third arguments.
            var result = _publishDocDataOperationService.ExecuteCreateSaleDocument(operationArgs, null, true);
            // The publish result is passed to the base CopyDimensions together with the operation
            // name and the "SaleDocument" label, and whatever CopyDimensions returns is the final
            // result.
            return CopyDimensions(operationArgs, result, KnownScriptOperations.CreateSaleDocument, "SaleDocument");
        }

        /// <summary>
        /// Uses the same factory call, with true as its second argument, that CanExecuteOperation
        /// and ExecuteEdit make inline.
        /// </summary>
        private ForeignOrderDocument CreateForeignOrderDocument(ExecuteOperationArgs operationArgs)
        {
            return _metadataDTOFactory.Create<ForeignOrderDocument>(operationArgs, true);
        }

        /// <summary>
        /// Lists operations only for the exact root path of ForeignOrderDocument; any other path,
        /// including a child path, gets a new empty list.
        /// </summary>
        public override IList<DataOperation> GetOperations(string dataXPath)
        {
            if (dataXPath == XPathExtensions.JoinWithRoot(nameof(ForeignOrderDocument)))
            {
                // Only CreateSaleDocument is limited to these two invokers; Edit and ValueChanged
                // are given null invokers.
                var invokers = new string[] { KnownScriptInvokers.BuildIn, KnownScriptInvokers.WithUI };

                List<DataOperation> operations = new List<DataOperation>();
                // The list names ValueChanged as well as the two operations that the switches
                // handle.
                operations.AddRange(new[]
                {
                    new DataOperation(dataXPath, KnownScriptOperations.Edit, null),
                    new DataOperation(dataXPath, KnownScriptOperations.ValueChanged, null),
                    new DataOperation(dataXPath, KnownScriptOperations.CreateSaleDocument, invokers)
                });


                return operations;
            }
            return new List<DataOperation>();
        }

        /// <summary>
        /// Builds a new one-element array on each access, holding the same root path that
        /// GetOperations compares against.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot(nameof(ForeignOrderDocument)),
        };
    }
}
