/*
 * Backs the document forms for sale, foreign order, inventory and purchase documents with data
 * operations: GetOperations tells the metadata UI which operations exist for a given data XPath,
 * CanExecuteOperation decides whether each one is enabled, and ExecuteOperation dispatches by
 * operation name to a private handler. Nearly every path first rebuilds a BaseDocument from the
 * incoming ExecuteOperationArgs through the document allocator. It then acts on that document
 * through the injected services (popups, permissions, numbering, navigation, repositories) and
 * returns a result built by the metadata DTO factory, so the form can refresh its data. Edit mode
 * is read from the "IsEdited" entry of the operation parameters. When a dynamic factory object is
 * resolved, the XML preview operations translate document XML into AmBasic script, store it as a
 * temporary report and run a procedure from it.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.IORec;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Enums;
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
using PrilaDex.Handel.Interfaces.Services.History;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using Unity;
using static PrilaDex.Common.Metadata.API.Extensions.XPathExtensions;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
   
    /// <summary>
    /// Implements the metadata IDataOperationsService contract for document roots and some of their
    /// fields. CanExecuteOperation, ExecuteOperation, ValueChanged, DeleteFromBuffer and
    /// GetOperations are virtual, and several services are protected, so a document-specific
    /// subclass can extend the operation set while reusing these handlers and CopyDimensions.
    /// </summary>
    public class BaseDocumentDataOperationsServiceWithGUI : PrilaDex.Common.Metadata.API.Services.IDataOperationsService
    {
        protected readonly IPopupUIService _popupUIService;

        protected readonly IDataMetadataService _dataMetadataService;

        protected readonly IUIMetadataRepository _uIMetadataRepository;

        protected readonly IMetadataDTOFactory _metadataDTOFactory;

        protected readonly IMetadataFormOpener _metadataFormOpener;

        private readonly IServiceFactory _serviceFactory;

        private readonly IWorkParametersRepository _workParametersRepository;

        private readonly IPositionsDimensionsViewer _positionsDimensionsViewer;

       /// <summary>
       /// Maps a document type shortcut to its type record; ShowPositionsDimensions reads BaseType
       /// from it to tell the dimensions viewer which kind of document it opens.
       /// </summary>
       private readonly PrilaDex.Handel.Core.Interfaces.Repositories.Orders.IDocumentTypeRepository _documentTypeRepository;

        /// <summary>
        /// Every handler obtains its BaseDocument through this allocator, and GetOperations uses it
        /// to turn a data XPath into the document data name it compares against.
        /// </summary>
        protected readonly IDocumentAllocator _documentAllocator;
        /// <summary>
        /// Usługa służąca do określenia, czy zalogowany użytkownik posiada prawo księgowe.
        /// </summary>
        private readonly IOperationsPermissionsService _permissionsService;
        /// <summary>
        /// Supplies the current user's Login for the permission messages and the user Id passed
        /// when dimensions are copied.
        /// </summary>
        protected readonly ILoginService _loginService;

        private readonly IRelatedDocumentsViewer _relatedDocumentsViewer;

        private readonly ICancelDocService _cancelDocService;

        private readonly PrilaDex.Handel.Interfaces.Services.Documents.IDocumentContractorDataViewer _documentContractorDataViewer;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IDocumentsInFkProtectionServiceWithGui _documentsInFkProtectionService;
        private readonly IEditDocumentServiceWithGui _editDocumentService;
        /// <summary>
        /// A second IWorkParametersRepository, separate from _workParametersRepository;
        /// ShouldReloadPrices reads the periodic-price settings from this one, while the numeration
        /// kind and buffer auto-save settings come from the other.
        /// </summary>
        private readonly IWorkParametersRepository _parametersRepository;
        private readonly ISaleDocumentRepository _saleDocumentRepository;
        private readonly IShowMessage _showMessage;
        private readonly ISalePositionCalculationService _salePositionCalculationService;
        private readonly IForeignOrderRepository _foreignOrderRepository;
        private readonly IModuleLicenceCodeProvider _moduleLicenceCodeProvider;
        private readonly IIncompleteReservationsServiceWithGui _incompleteReservationsService;
        private readonly IXmlCreationService _xmlCreationService;
        private readonly IMainDataOperationsService _mainDataOperationsService;
        private readonly IAmBasicDocumentService _amBasicDocumentService;
        private readonly IHmfNavigator _hmfNavigator;
        protected readonly IPublishDocDataOperationService _publishDocDataOperationService;
        private readonly ICopyPositionsFromClipboardService _copyPositionsFromClipboardService;
        private readonly IEntityHistoryService _entityHistoryViewer;
        protected readonly IOfferDocumentsRepository _offerDocumentsRepository;
        protected readonly IDimensioningService _dimensioningService;
        protected readonly IDataToValuesService _dataToValuesService;
        /// <summary>
        /// Dynamic object taken from the optional resolver, so every member call on it is bound at
        /// run time. It is null when no resolver was injected or the resolver returned null, and
        /// both methods that use it check for that first.
        /// </summary>
        private dynamic _xFactory;
        /// <summary>
        /// Used only by ExecuteReadExt, to tell the form whether the document's base type is a KSeF
        /// document type.
        /// </summary>
        private readonly IHMeArchiveDictionaryMapper _eArchiveMapper;

        /// <summary>
        /// Stores the injected collaborators and does no other work apart from fetching the dynamic
        /// factory. The resolver parameter carries Unity's OptionalDependency attribute, so the
        /// container passes null instead of failing when no IXFactoryResolver is registered.
        /// </summary>
        public BaseDocumentDataOperationsServiceWithGUI(IPopupUIService popupUIService,
                                                        IDataMetadataService dataMetadataService,
                                                        IMetadataDTOFactory metadataDTOFactory,
                                                        IUIMetadataRepository uIMetadataRepository,
                                                        IMetadataFormOpener metadataFormOpener,
                                                        IServiceFactory serviceFactory,
                                                        IWorkParametersRepository workParametersRepository,
                                                        IPositionsDimensionsViewer positionsDimensionsViewer,
                                                        PrilaDex.Handel.Core.Interfaces.Repositories.Orders.IDocumentTypeRepository documentTypeRepository,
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
                                                        IHMeArchiveDictionaryMapper eArchiveMapper)
        {
            _popupUIService = popupUIService;
            _dataMetadataService = dataMetadataService;
            _uIMetadataRepository = uIMetadataRepository;
            _metadataDTOFactory = metadataDTOFactory;
            _metadataFormOpener = metadataFormOpener;
            _serviceFactory = serviceFactory;
            _workParametersRepository = workParametersRepository;
            _positionsDimensionsViewer = positionsDimensionsViewer;
            _documentTypeRepository = documentTypeRepository;
            _documentAllocator = documentAllocator;
            _permissionsService = permissionsService;
            _loginService = loginService;
            _relatedDocumentsViewer = relatedDocumentsViewer;
            _cancelDocService = cancelDocService;
            _documentContractorDataViewer = documentContractorDataViewer;
            _appSettingsProvider = appSettingsProvider;
            _documentsInFkProtectionService = documentsInFkProtectionService;
            _editDocumentService = editDocumentService;
            _parametersRepository = parametersRepository;
            _saleDocumentRepository = saleDocumentRepository;
            _showMessage = showMessage;
            _salePositionCalculationService = salePositionCalculationService;
            _dataToValuesService = dataToValuesService;
            _foreignOrderRepository = foreignOrderRepository;
            _moduleLicenceCodeProvider = moduleLicenceCodeProvider;
            _incompleteReservationsService = incompleteReservationsService;
            _xmlCreationService = xmlCreationService;
            _amBasicDocumentService = amBasicDocumentService;
            _mainDataOperationsService = mainDataOperationsService;
            _hmfNavigator = hmfNavigator;
            _publishDocDataOperationService = publishDocDataOperationService;
            _copyPositionsFromClipboardService = copyPositionsFromClipboardService;
            _entityHistoryViewer = entityHistoryViewer;
            _offerDocumentsRepository = offerDocumentsRepository;
            _dimensioningService = dimensioningService;
            // The null-conditional call leaves _xFactory null when no resolver was supplied; the
            // XML preview and AmBasic report paths then return early instead of calling into it.
            _xFactory = xFactoryResolver?.GetXFactory();
            _eArchiveMapper = eArchiveMapper;
        }

        /// <summary>
        /// Answers, per operation name, whether the operation is currently available for the
        /// document described by operationArgs. Most operations are unconditionally enabled; the
        /// rest depend on edit mode, the issued flag, the contractor or a delegated service. Names
        /// not listed fall to ExecuteOperationNotImplemented, so any name added to GetOperations
        /// also needs a case here to be enabled.
        /// </summary>
        public virtual OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // If OperationParams is null, the null-conditional indexer yields null and the
            // cast-and-coalesce makes editMode false. A stored null also becomes false.
            bool editMode = (bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"] ?? false;
            // The document is built before the switch because several cases below inspect it; the
            // always-enabled cases ignore it.
            var doc = CreateInstance(operationArgs);

            switch (operationArgs.OperationName)
            {
                case Operations.ShowContractorAddress:
                case Operations.ShowContractorDetails:
                case Operations.IncompleteReservation:
                case Operations.ChangeDocumentNumber:
                case Operations.ValueChanged:
                case Operations.ReadExt:
                case Operations.Edit:
                case Operations.CustomClose:
                    return new OperationResult(operationArgs, true);

                case Operations.CancelDocument:
                    // The lambda is handed to Result.CanExecute, which builds the result from the
                    // cancel service's verdict for this document and edit mode.
                    return Result.CanExecute(operationArgs, () => _cancelDocService.CanCancel(doc, editMode));

                case Operations.ShowPositionsDimensions:
                    // Dimensions are available when the form is only viewing the document. While
                    // editing, they are available only if the work parameters say the document is
                    // auto-saved to the buffer.
                    return new OperationResult(operationArgs, !editMode || _workParametersRepository.AutoSaveDocumentToBuffer());
                case Operations.ShowRelatedDocument:
                case Operations.ShowXMLDMwithAMBasicForm:
                case Operations.SaveViaBIORec:
                case Operations.ChangeHistory:
                case Operations.CompareDocuments:
                case Operations.SaveAndIssueDocumentViaBIORec:
                case Operations.TranslationXMLDataMetadataToBIORec:
                    return new OperationResult(operationArgs, true);

                case Operations.DeleteFromBuffer:
                    // Only a document that has not been issued can be deleted from the buffer.
                    // Issued documents report the operation as disabled.
                    return new OperationResult(operationArgs, !doc.IsIssued.Value);

                case Operations.PublishDocToolbar:
                    // Publishing has its own rules, so the decision and the result are left
                    // entirely to the publish service.
                    return _publishDocDataOperationService.CanExecutePublishDoc
                    (
                        operationArgs,
                        doc,
                        editMode
                     );
                case Operations.ContractorDeliveryAddresses:
                    // Enabled only when the document yields a positive contractor id for delivery
                    // addresses; zero or a negative id disables it.
                    return Result.CanExecute(operationArgs, () => doc.GetDeliveryAddressesContractorId() > 0);

                default:
                    // Reached for unknown names; the result carries an error severity instead of a
                    // plain false.
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Builds the error result used for unknown operation names. The Polish message quotes both
        /// the operation name and the data XPath. It is virtual, so a subclass can answer
        /// differently before falling back here.
        /// </summary>
        public virtual OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        /// <summary>
        /// Runs the handler for the named operation. The edit flag and the document are derived
        /// once here and passed to the handlers that take them; other handlers re-read
        /// operationArgs themselves. Each handler returns an OperationResult, which can carry
        /// refreshed document data, a command string or an error.
        /// </summary>
        public virtual OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            bool editMode = (bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"] ?? false;
            var doc = CreateInstance(operationArgs);
            switch (operationArgs.OperationName)
            {
                case Operations.ShowContractorAddress:
                    return ShowContractorAddress(operationArgs, editMode);

                case Operations.ChangeDocumentNumber:
                    return ExecuteChangeDocumentNumber(operationArgs, editMode);

                case Operations.ReadExt:
                    return ExecuteReadExt(operationArgs);

                case Operations.Edit:
                    // Edit receives the document built above, so its guard checks use the same
                    // instance that is later passed to the edit service.
                    return ExecuteEdit(operationArgs, doc);

                case Operations.CancelDocument:
                    return ExecuteCancelDocument(operationArgs);

                case Operations.ShowContractorDetails:
                    return ShowContractorDetails(operationArgs);

                case Operations.ValueChanged:
                    return ValueChanged(operationArgs, editMode);

                case Operations.ShowPositionsDimensions:
                    return ShowPositionsDimensions(operationArgs, editMode);

                case Operations.ShowRelatedDocument:
                    return ShowRelatedDocument(operationArgs);

                case Operations.CompareDocuments:
                    return CompareDocuments(operationArgs);

                case Operations.SaveAndIssueDocumentViaBIORec:
                    return SaveAndIssueDocumentViaBIORec(operationArgs);

                case Operations.ShowXMLDMwithAMBasicForm:
                    return ShowXMLDMwithAMBasicForm(operationArgs);
                case Operations.TranslationXMLDataMetadataToBIORec:
                    return TranslationXMLDataMetadataToBIORec(operationArgs);

                case Operations.SaveViaBIORec:
                    return SaveViaBIORec(operationArgs);

                case Operations.IncompleteReservation:
                    return IncompleteReservations(operationArgs, doc);

                case Operations.CustomClose:
                    return ExecuteCustomClose(operationArgs);

                case Operations.DeleteFromBuffer:
                    return DeleteFromBuffer(operationArgs);

                case Operations.PublishDocToolbar:
                    // Publishing is executed entirely by the publish service, matching the
                    // delegation in CanExecuteOperation.
                    return _publishDocDataOperationService.ExecutePublishDoc(operationArgs);

                case Operations.ContractorDeliveryAddresses:
                    return ShowContractorDeliveryAddresses(operationArgs, doc);
                case Operations.ChangeHistory:
                    return ShowChangeHistory(operationArgs, doc);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }
        /// <summary>
        /// Asks the history service to show the change log for this document id, keyed by the name
        /// taken from the document's XPath. A false answer means there was nothing to show, and an
        /// informational popup is raised instead. The document result is returned in both cases.
        /// </summary>
        private OperationResult ShowChangeHistory(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            if (!_entityHistoryViewer.ShowHistory(doc.Id.Value, doc.XPath.Name()))
            {
                _popupUIService.ShowMessage
                (
                    $"{doc.HistoryEntryDocumentName} nie zawiera wpisów w historii zmian.",
                    PossibleResults.OK,
                    MessageType.Information
                );
            }
            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }
        /// <summary>
        /// Opens the delivery addresses of the contractor chosen for this document.
        /// CanExecuteOperation has already required that id to be positive.
        /// </summary>
        private OperationResult ShowContractorDeliveryAddresses(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            _hmfNavigator.ShowContractorDeliveryAddresses(doc.GetDeliveryAddressesContractorId());
            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Shows the incomplete reservation message for one selected position. Only the first
        /// selected index is used. For example, with four positions and SelectedItems {3, 5}, the
        /// position at index 3 is shown. With {4}, or with no selection, the result is the error
        /// "Nie wybrano pozycji."
        /// </summary>
        private OperationResult IncompleteReservations(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            // Reads all positions through the light position view so that the selected index can
            // be resolved against them.
            var positions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLight.Props);
            var selectedItems = operationArgs.GetParam<IEnumerable<int>>("SelectedItems");
            if (selectedItems == null || selectedItems.Count() == 0 || selectedItems.ElementAt(0) >= positions.Count)
            {
                return Result.Error(operationArgs, "Nie wybrano pozycji.");
            }

            var basePosition = positions[selectedItems.ElementAt(0)];
            // The whole position list is passed along with the chosen position, so the service can
            // relate it to the other positions of the document.
            _incompleteReservationsService.ShowIncompleteReservationsMessage(positions, basePosition);
            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Opens the related document in the row that has focus in the related-documents grid. A
        /// missing or negative FocusedItem returns an error result with the message "Brak aktywnego
        /// wiersza". Nothing opens when no table id can be derived from the arguments.
        /// </summary>
        private OperationResult ShowRelatedDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateInstance(operationArgs);
            int? currentRowIndex = ((Dictionary<string, object>)operationArgs.OperationParams)["FocusedItem"] as int?;

            if (currentRowIndex == null || currentRowIndex < 0)
            {
                return new OperationResult(operationArgs, "Brak aktywnego wiersza", MessageSeverity.Error);
            }

            // The focused row index is taken as a position in the related-document list, so the
            // grid order and the list order must match.
            var relDoc = doc.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>().ElementAt(currentRowIndex.Value);
            if (relDoc == null)
            {
                return new OperationResult(operationArgs);
            }

            // GetTableId is pattern-matched against Tables. The viewer is called only when a
            // Tables value comes back, and it receives the source document id and table together
            // with the related id and its character id.
            if (TableNameConverter.GetTableId(operationArgs) is Tables tableId)
            {
                _relatedDocumentsViewer.OpenRelatedDocument(doc.Id.Value, tableId, relDoc.Id.Value, relDoc.CharacterId.Value);
            }
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Opens the per-position dimensions editor only if the user holds the right permission for
        /// the document's state. Four permissions are fetched in one call. A missing permission
        /// entry counts as denied. If access is refused, the accumulated Polish message is attached
        /// as an error to the document's Id field, and the document result is returned so the form
        /// can display it.
        /// </summary>
        private OperationResult ShowPositionsDimensions(ExecuteOperationArgs operationArgs, bool editMode)
        {
            var doc = CreateInstance(operationArgs);
            var shortcut = doc.DocumentTypeShortcut.Value;

            var editInBuffer = "HMF2372";
            var editIssued = "HMF2373";
            var editExported = "HMF2374";
            var displayPriceAndWarehouseValues = "HMF2357";

            // The message starts with the user's login and is extended below with the specific
            // right that is missing, so every branch has to append its own ending.
            var permissionsData = _permissionsService.GetPermissionsData(new List<string>() { editInBuffer, editIssued, editExported, displayPriceAndWarehouseValues });
            var messageBuilder = new StringBuilder($"Użytkownik '{_loginService.CurrentUser.Login}' nie ma prawa ");

            // Denial of the price and warehouse value preview takes precedence over everything
            // else: the handler returns at once with a message that analytic information cannot be
            // entered.
            if (permissionsData.Any(p => p.Id == displayPriceAndWarehouseValues && p.Access == false))
            {
                messageBuilder.Append($"do podglądu cen i wartości magazynowych. {Environment.NewLine}Nie jest możliwe wprowadzanie dodatkowej informacji analitycznej.");
                doc.Id.AddError(messageBuilder.ToString());
                return _metadataDTOFactory.GetResult(doc, operationArgs);
            }

            messageBuilder.Append("zmieniać wartości wymiarów pozycji dokumentów ");
            bool hasAccess = false;

            // Buffer documents need only the in-buffer edit right.
            if (!doc.IsIssued.Value)
            {
                hasAccess = permissionsData.FirstOrDefault(x => x.Id == editInBuffer)?.Access ?? false;
                messageBuilder.Append("w buforze.");
            }
            else if (doc.IsIssued.Value)
            {
                // Issued documents need the issued-edit right. If it is granted and the document
                // has been exported to FK, the exported-edit right decides instead. Example:
                // issued, exported, issued-edit granted, exported-edit denied gives hasAccess
                // false and a message ending "przekazanych do FK." If issued-edit itself is
                // denied, the message ends "wystawionych."
                hasAccess = permissionsData.FirstOrDefault(x => x.Id == editIssued)?.Access ?? false; ;
                if (hasAccess && doc.FkExported.Value)
                {
                    hasAccess = permissionsData.FirstOrDefault(x => x.Id == editExported)?.Access ?? false;
                    messageBuilder.Append("przekazanych do FK.");
                }
                else
                {
                    messageBuilder.Append("wystawionych.");
                }
            }

            if (hasAccess)
            {
                // The document type is looked up by its shortcut to obtain BaseType, cast to
                // DocumentBaseTypeEnum for the viewer.
                var docType = _documentTypeRepository.GetByDocumentCode(shortcut);
                // The IsEdited parameter, defaulting to false, chooses a modal editor while the
                // document is being edited and a modeless one otherwise.
                if (operationArgs.GetParam("IsEdited", false))
                {
                    _positionsDimensionsViewer.OpenModalPositionsDimensions(doc.Id.Value, (DocumentBaseTypeEnum)docType.BaseType, false);
                }
                else
                {
                    _positionsDimensionsViewer.OpenModlessPositionsDimensions(doc.Id.Value, (DocumentBaseTypeEnum)docType.BaseType);
                }
            }
            else
            {
                doc.Id.AddError(messageBuilder.ToString());
            }
            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Opens a modeless preview window that shows the current document data XML next to an
        /// empty AmBasic field. This service is passed as the window's data operations service, so
        /// the translate and save operations triggered in that window come back to this class. With
        /// no dynamic factory, it returns a result with null data and opens nothing.
        /// </summary>
        public OperationResult ShowXMLDMwithAMBasicForm(ExecuteOperationArgs operationArgs)
        {
            if (_xFactory == null)
            {
                return new OperationResult(operationArgs, (Dictionary<string, object>)null);
            }

            // The document XML is given to XElement as string content, so LINQ to XML stores it as
            // escaped text; the translate and save methods later recover it unchanged through the
            // element's Value.
            var dmWithAMBasicFormData = new XDocument(
                new XElement("TranslationXMLDataMetadataToBIORec",
                    new XElement("XMLDataMetadata", operationArgs.Data.ToString()),
                    new XElement("AmBasic", "")
                    ));

            var popupServicePresentationArgs = new PopupServicePresentationArgs
            {
                Title = "DataMetadata XML",
                Width = 1080,
                Height = 600,
                WindowType = WindowType.ModelessDialog,
                IsSingleInstanceWindow = false,
            };

            // Data and UI metadata are both loaded through the data metadata service by name;
            // their element paths must match the /TranslationXMLDataMetadataToBIORec/... paths
            // used by the handlers below.
            var popupServiceArgs = new PopupServiceArgs
            {
                DataMetadata = _dataMetadataService.GetDataMetadataXml("TranslationXMLtoBIORec"),
                UiMetadata = _dataMetadataService.GetDataMetadataXml("TranslationXMLtoBIORecUI"),
                DataOperationsService = this,
                InitialData = dmWithAMBasicFormData.ToString(),
                PossibleButtons = PossibleResults.OK,
            };

            _popupUIService.Show(popupServiceArgs, popupServicePresentationArgs);

            // The calling form gets back its own data unchanged; the preview window works on its
            // own copy.
            return new OperationResult(operationArgs, operationArgs.Data);
        }
        /// <summary>
        /// Translates the document XML held in the preview window into AmBasic script and shows it.
        /// The XMLDataMetadata text is parsed out of operationArgs.Data and passed to the sale
        /// invoice translator. The script is written into the AmBasic node of the data and also
        /// returned in a dictionary keyed by that XPath, so the window updates the field. It does
        /// not use the dynamic factory.
        /// </summary>
        public OperationResult TranslationXMLDataMetadataToBIORec(ExecuteOperationArgs operationArgs)
        {
            string strAmBasic = XmlToBIORecTranslator.TranslateSaleInvoice(
                    XDocument.Parse(operationArgs.Data.ToString())                
                    .XPathSelectElement("/TranslationXMLDataMetadataToBIORec/XMLDataMetadata")
                    .Value);
            _dataToValuesService.SetValueByXPath(operationArgs.Data, "/TranslationXMLDataMetadataToBIORec/AmBasic", strAmBasic);
            var result = new Dictionary<string, object>
            {
                {"/TranslationXMLDataMetadataToBIORec/AmBasic", strAmBasic }
            };
            return new OperationResult(operationArgs, result);
        }

        /// <summary>
        /// Runs one procedure from a throw-away AmBasic report and returns the id the procedure
        /// leaves in XParams. With no factory it returns 0, which both callers treat as failure.
        /// The order matters: the report is put into edit mode and saved before it is reloaded by
        /// its code and compiled with LoadReport, and the id is read before the report is deleted
        /// and the COM objects are released.
        /// </summary>
        private int SaveAndRunAmBasicReport(string strAmBasic, string strProcName)
        {
            if (_xFactory == null)
            {
                return 0;
            }            
            var objectAmBasic = _xFactory.NewObject("BRaport");
            objectAmBasic.Edit();

            // The report code is unique per call apart from hash collisions, for example
            // "XmlDataMetadata: -184467"; the GUID hash can be negative. The same string is used
            // below to load the saved report back.
            string Catalog = $"XmlDataMetadata: {Guid.NewGuid().GetHashCode()}";

            objectAmBasic.kod = Catalog;
            objectAmBasic.UstawKatalog("Raporty");
            objectAmBasic.tresc = strAmBasic;
            objectAmBasic.Save();
            // The report is reloaded by the code set above, so kod and the filter text must stay
            // identical.
            objectAmBasic.Load($"kod = '{Catalog}'");
            objectAmBasic.LoadReport();
            var xParams = _xFactory.NewObject("XParams");
            // The procedure writes its outcome into the id property of the XParams object, which
            // is read immediately afterwards.
            objectAmBasic.RunProcedure(strProcName, xParams);
            int result = xParams.id;

            // The report is deleted and both COM references are released once the id has been
            // read, so the stored report exists only for the duration of this call.
            objectAmBasic.Delete();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(objectAmBasic);
            objectAmBasic = null;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(xParams);
            xParams = null;
            return result;
        }
        /// <summary>
        /// Translates the preview XML into AmBasic script, appends a SaveViaBIORec procedure that
        /// imports the document through FillIORec and stores the new id in xParams.id, and runs
        /// that procedure from a temporary report. A 0 result is only traced as a warning. The
        /// AmBasic field in the data and in the returned dictionary then holds the full script,
        /// including the appended procedure.
        /// </summary>
        public OperationResult SaveViaBIORec(ExecuteOperationArgs operationArgs)
        {
            string strAmBasic = XmlToBIORecTranslator.TranslateSaleInvoice(
                   XDocument.Parse(operationArgs.Data.ToString())
                   .XPathSelectElement("/TranslationXMLDataMetadataToBIORec/XMLDataMetadata")
                   .Value);
            _dataToValuesService.SetValueByXPath(operationArgs.Data, "/TranslationXMLDataMetadataToBIORec/AmBasic", strAmBasic);

            // The appended Sub must be named exactly like the procedure name passed to
            // SaveAndRunAmBasicReport below, because the report runs it by that name.
            strAmBasic = strAmBasic + @"

long Sub SaveViaBIORec(Dispatch xParams)
    Dispatch xFunkcja = xFactory.NewObject(""BFunkcja"")
    xParams.id = xFunkcja.ImportSP(FillIORec())
    WriteStatusBar(Using ""Zapisano dokument o id=%l"",xParams.id)
EndSub

//odkomentuj mnie przed wykonaniem :-)
//Dispatch xParams = xFactory.NewObject(""XParams"")
//SaveViaBIORec(xParams)

error """"";

            var nResult = SaveAndRunAmBasicReport(strAmBasic, "SaveViaBIORec");
            if (nResult == 0)
            {
                System.Diagnostics.Trace.TraceWarning("PrilaDex.Handel.ApplicationLayer.Documents.Services SaveViaBIORec - zapis nie powiódł się.");
            }
            _dataToValuesService.SetValueByXPath(operationArgs.Data, "/TranslationXMLDataMetadataToBIORec/AmBasic", strAmBasic);
            var result = new Dictionary<string, object>
            {
                {"/TranslationXMLDataMetadataToBIORec/AmBasic", strAmBasic }
            };
            return new OperationResult(operationArgs, result);
        }

        /// <summary>
        /// Same flow as SaveViaBIORec, but the appended procedure also calls WystawDokument for the
        /// imported id, so the document is saved and issued in one run. The procedure name passed
        /// below must match the appended Sub, and the AmBasic field ends up holding the full
        /// script.
        /// </summary>
        public OperationResult SaveAndIssueDocumentViaBIORec(ExecuteOperationArgs operationArgs)
        {
            string strAmBasic = XmlToBIORecTranslator.TranslateSaleInvoice(
                   XDocument.Parse(operationArgs.Data.ToString())
                   .XPathSelectElement("/TranslationXMLDataMetadataToBIORec/XMLDataMetadata")
                   .Value);

            strAmBasic = strAmBasic + @"

long Sub SaveAndIssueDocumentViaBIORec(Dispatch xParams)
    Dispatch xFunkcja = xFactory.NewObject(""BFunkcja"")
    xParams.id = xFunkcja.ImportSP(FillIORec())
    xFunkcja.WystawDokument(using ""idDk=%l baza=16 komunikaty=0"", xParams.id)
    WriteStatusBar(Using ""Wystawiono dokument o id=%l"",xParams.id)
EndSub

//odkomentuj mnie przed wykonaniem :-)
//Dispatch xParams = xFactory.NewObject(""XParams"")
//SaveAndIssueDocumentViaBIORec(xParams)

error """"";

            var nResult = SaveAndRunAmBasicReport(strAmBasic, "SaveAndIssueDocumentViaBIORec");
            if (nResult == 0)
            {
                System.Diagnostics.Trace.TraceWarning("PrilaDex.Handel.ApplicationLayer.Documents.Services SaveViaBIORec - zapis nie powiódł się.");
            }
            _dataToValuesService.SetValueByXPath(operationArgs.Data, "/TranslationXMLDataMetadataToBIORec/AmBasic", strAmBasic);
            var result = new Dictionary<string, object>
            {
                {"/TranslationXMLDataMetadataToBIORec/AmBasic", strAmBasic }
            };
            return new OperationResult(operationArgs, result);
        }

        public OperationResult CompareDocuments(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        /// <summary>
        /// Reacts to a field change reported in EventParams while editing. The checks run in a
        /// fixed order and the first match returns. A numeration shortcut change regenerates the
        /// series number. A change of contractor, department, currency or warehouse regenerates the
        /// document number. An issue or operation date change may regenerate the number and, on
        /// sale documents, recalculate positions. Outside edit mode, or without EventParams, only
        /// the current document result is returned.
        /// </summary>
        protected virtual OperationResult ValueChanged(ExecuteOperationArgs operationArgs, bool editMode)
        {
            var doc = CreateInstance(operationArgs);

            // Only events carry EventParams; other ValueChanged calls skip every check and fall
            // through to the plain result.
            if (((Dictionary<string, object>)operationArgs.OperationParams).ContainsKey("EventParams"))
            {
                var eventParams = ((Dictionary<string, object>)operationArgs.OperationParams)["EventParams"] as ExecuteEventOperationParams;

                if (editMode && doc.DocumentNumerationShortcut.IsField(eventParams.FieldPath))
                {
                    return DocumentNumerationShortcutValueChanged(operationArgs, doc);
                }

                if (editMode && doc.ContractorId.IsField(eventParams.FieldPath))
                {
                    // Contractor changes regenerate the number without a popup, because
                    // showMessage keeps its default of false.
                    RegenerateDocNo(doc, "kontrahenta", operationArgs);
                    return _metadataDTOFactory.GetResult(doc, operationArgs);
                }

                // Department and currency exist only on trade documents, and the warehouse only on
                // inventory documents, so the type pattern decides which fields are compared with
                // the changed path.
                if (doc is TradeBaseDocument tradeBaseDocument && editMode)
                {
                    if (tradeBaseDocument.DepartmentId.IsField(eventParams.FieldPath))
                    {
                        // For department, warehouse and issue date, showMessage is true, so the
                        // user is told when the number actually changed. Currency changes stay
                        // silent.
                        RegenerateDocNo(doc, "działu", operationArgs, true);
                        return _metadataDTOFactory.GetResult(doc, operationArgs);
                    }
                    if (tradeBaseDocument.Currency.IsField(eventParams.FieldPath))
                    {
                        RegenerateDocNo(doc, "waluty", operationArgs);
                        return _metadataDTOFactory.GetResult(doc, operationArgs);
                    }
                }
                else if (doc is InventoryDocument inventoryDocument && editMode)
                {
                    if (inventoryDocument.InventoryId.IsField(eventParams.FieldPath))
                    {
                        RegenerateDocNo(doc, "magazynu", operationArgs, true);
                        return _metadataDTOFactory.GetResult(doc, operationArgs);
                    }
                }
                if (editMode)
                {
                    // Both date fields lead into the price logic below, but only an issue date
                    // change regenerates the document number.
                    if (doc.IssueDate.IsField(eventParams.FieldPath) || doc.OperationDate.IsField(eventParams.FieldPath))
                    {
                        if (doc.IssueDate.IsField(eventParams.FieldPath))
                        {
                            RegenerateDocNo(doc, "daty wystawienia", operationArgs, true);
                        }
                        if (doc is SaleBaseDocument saleBaseDocument)
                        {
                            // ShouldReloadPrices may ask the user a question, so it is evaluated
                            // once and kept.
                            var shouldReloadPrices = ShouldReloadPrices(saleBaseDocument, eventParams);
                            var docPositionsHasAnyFirmPricePosition = false;
                            // Checked only when no periodic-price reload was accepted and the
                            // document is still in the buffer: a position whose original
                            // price-list currency differs from the document's Currency also
                            // triggers recalculation. Example: document currency EUR with one
                            // position priced from a PLN list sets the flag, and PriceFromPosition
                            // is passed as true.
                            if (!shouldReloadPrices && !saleBaseDocument.IsIssued.Value)
                            {
                                var firmCurrency = saleBaseDocument.Currency.Value;
                                docPositionsHasAnyFirmPricePosition = saleBaseDocument.DocumentPositions.GetItems<SaleBasePosition>().Any(
                                    x => x.OriginalPriceListPriceCurrency.Value != firmCurrency
                                );
                            }
                            
                            if (shouldReloadPrices || docPositionsHasAnyFirmPricePosition)
                            {
                                // The changed field path selects the recalculation variant, and
                                // RecalculateOnceVatAfterExchangeRateChanged is always requested
                                // on this path.
                                _salePositionCalculationService.ExecutePositionsRecalculate(new PositionsRecalculateRequest
                                {
                                    Document = saleBaseDocument,
                                    FieldPath = eventParams.FieldPath,
                                    Calculation = GetCalculationVariant(saleBaseDocument, eventParams.FieldPath),
                                    PriceFromPosition = docPositionsHasAnyFirmPricePosition,
                                    RecalculateOnceVatAfterExchangeRateChanged = true
                                });

                                return _metadataDTOFactory.GetResult(saleBaseDocument, operationArgs);
                            }
                        }
                        return _metadataDTOFactory.GetResult(doc, operationArgs);
                    }
                }
            }

            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }
        /// <summary>
        /// Regenerates number, series number, period and department for the new numeration
        /// shortcut, then returns the refreshed document.
        /// </summary>
        private OperationResult DocumentNumerationShortcutValueChanged(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            RegenerateSeriesNo(doc, operationArgs);

            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }


        /// <summary>
        /// Asks the repository matching the concrete document type whether any of its positions use
        /// a periodic price on the given date. Other document types always answer false.
        /// </summary>
        private bool BaseDocumentHasPositionWithPeriodicPrice(BaseDocument doc, DateTime? date)
        {
            if (doc is SaleDocument)
            {
                return _saleDocumentRepository.SaleDocumentUsePeriodicPrice(doc.Id.Value, date);
            }
            else if (doc is ForeignOrderDocument)
            {
                return _foreignOrderRepository.ForeignOrderUsePeriodicPrice(doc.Id.Value, date);
            }
            else if (doc is OfferDocument)
            {
                return _offerDocumentsRepository.OfferDocumentUsePeriodicPrice(doc.Id.Value, date);
            }
            return false;
        }

        /// <summary>
        /// Decides whether a date change should reload periodic prices. Advance invoices never do.
        /// Foreign orders and offers do only when the work parameter allows periodic prices for
        /// them. Then the changed field must be the date chosen as the periodic-price date: with
        /// SaleDate configured, changing IssueDate returns false at once. Finally, a position with
        /// a periodic price must exist for the new date or the old one, and the user must answer
        /// Yes.
        /// </summary>
        private bool ShouldReloadPrices(SaleBaseDocument doc, ExecuteEventOperationParams eventParams) {
            if (doc is SaleDocument){
                if (doc.IsAdvanceInvoice())
                {
                    return false;
                }
            }
            else if (!_parametersRepository.ApplyPeriodicPriceToForeignOrdersAndOffers())
            {
                return false;
            }

            var dateType = _parametersRepository.DateOfPeriodicPrice();
            var fieldPath = eventParams.FieldPath;

            if ((
                    dateType == TypeOfDateOfPeriodicPrice.IssueDate && doc.IssueDate.IsField(fieldPath)
                ) || (
                    dateType == TypeOfDateOfPeriodicPrice.SaleDate && doc.OperationDate.IsField(fieldPath)
                ))
            {
                // The issue date is used directly; for the sale (operation) date the document's
                // normalized operation date is used.
                var loadPricesForDate = dateType == TypeOfDateOfPeriodicPrice.IssueDate ? (DateTime?)doc.IssueDate.Value : doc.NormalizedOperationDate;

                var positionHasPeriodicPrice = BaseDocumentHasPositionWithPeriodicPrice(doc, loadPricesForDate);

                if (!positionHasPeriodicPrice)
                {
                    // If the new date has no periodic price, the old value is tried, so leaving a
                    // periodic price period also offers recalculation. A null OldValue gives a
                    // null string, and TryParse returns false for it.
                    if (DateTime.TryParse(eventParams.OldValue?.ToString(), out var dataParsed))
                    {
                        positionHasPeriodicPrice = BaseDocumentHasPositionWithPeriodicPrice(doc, dataParsed);
                    }
                }

                var docPositionsHasAnyPeriodicPrice = positionHasPeriodicPrice;

                // The question is shown only when a periodic price was found, thanks to the
                // short-circuit &&; only a Yes answer returns true.
                return docPositionsHasAnyPeriodicPrice && MessageResult.Yes == _showMessage.ShowQuestion(
                    "Na dokumencie wprowadzono pozycje towarowe, dla których utworzono cenniki okresowe. Zmiana daty dokumentu może spowodować przeliczenie cen i rabatów dla tych pozycji na podstawie cenników. Czy przeliczyć pozycje?",
                    null);
            }
            return false;
        }

        /// <summary>
        /// Maps the changed field to the recalculation variant: issue date, operation date, or
        /// otherwise the price list.
        /// </summary>
        private RecalculateVariant GetCalculationVariant(SaleBaseDocument doc, string fieldPath) 
        {
            if (doc.IssueDate.IsField(fieldPath))
            {
                return RecalculateVariant.AccordingToIssueDate;
            }
            if (doc.OperationDate.IsField(fieldPath))
            {
                return RecalculateVariant.AccordingToOperationDate;
            }
            return RecalculateVariant.AccordingToPriceList;
        }

        /// <summary>
        /// Requests a fresh number from a newly constructed numbering service and copies number,
        /// series number, period and department into the document. NumberInSeries is set to 0
        /// before the request, while RegenerateDocNo keeps the value taken from the document. A
        /// null answer leaves the document unchanged.
        /// </summary>
        private void RegenerateSeriesNo(BaseDocument doc, ExecuteOperationArgs operationArgs)
        {
            var docNoService = (DocumentNumberDataOperationsService)_serviceFactory.ConstructService(typeof(DocumentNumberDataOperationsService));
            DocumentNumberDataOperationsService.DocAndSerieParametersClass docAndSerieNoParameters = docNoService.CreateDocAndSerieParametersClass(doc, operationArgs);
            docAndSerieNoParameters.NumberInSeries = 0;

            GetDocAndSerieNoResult getDocAndSerieNoResult = docNoService.GetDocumentNumber(docAndSerieNoParameters);

            if (getDocAndSerieNoResult != null)
            {
                doc.DocumentNumber.Value = getDocAndSerieNoResult.DocumentNumber;
                doc.SeriesNo.Value = getDocAndSerieNoResult.SeriesNo;
                doc.Period.Value = getDocAndSerieNoResult.Period;
                doc.DepartmentInSeries.Value = getDocAndSerieNoResult.DepartmentInSeries;
            }
        }

        /// <summary>
        /// Recomputes the document number after a field that affects numbering has changed. Number,
        /// series number and department are copied, but not the period. If the period has changed,
        /// RegenerateSeriesNo runs a second request with NumberInSeries 0 and also writes the
        /// period. The caller must have supplied EventParams in OperationParams, which ValueChanged
        /// checks before calling.
        /// </summary>
        private void RegenerateDocNo(BaseDocument doc, string reasonElement, ExecuteOperationArgs operationArgs, bool showMessage = false)
        {
            var docNoService = (DocumentNumberDataOperationsService)_serviceFactory.ConstructService(typeof(DocumentNumberDataOperationsService));
            // The old number is kept so that the popup below appears only when the visible number
            // really changed.
            string oldDocNo = doc.DocumentNumber.Value;
            DocumentNumberDataOperationsService.DocAndSerieParametersClass docAndSerieNoParameters = docNoService.CreateDocAndSerieParametersClass(doc, operationArgs);

            GetDocAndSerieNoResult getDocAndSerieNoResult = docNoService.GetDocumentNumber(docAndSerieNoParameters);

            if (getDocAndSerieNoResult != null)
            {
                doc.DocumentNumber.Value = getDocAndSerieNoResult.DocumentNumber;
                doc.SeriesNo.Value = getDocAndSerieNoResult.SeriesNo;
                doc.DepartmentInSeries.Value = getDocAndSerieNoResult.DepartmentInSeries;

                if (doc.Period.Value != getDocAndSerieNoResult.Period)
                {
                    RegenerateSeriesNo(doc, operationArgs);
                }
            }
            var eventParams = (ExecuteEventOperationParams)((Dictionary<string, object>)operationArgs.OperationParams)["EventParams"];
            // An event whose new value equals its old value suppresses the popup, even for a
            // caller that asked for it. Example: department 3 reported as changed to 3 gives no
            // message.
            showMessage &= !object.Equals(eventParams.NewValue, eventParams.OldValue);

            if (showMessage && oldDocNo != doc.DocumentNumber.Value)
            {
                _popupUIService.ShowMessage($"Zmiana {reasonElement} spowodowała zmianę numeru dokumentu.");
            }
        }

        /// <summary>
        /// Builds the extended read result used when the form loads the document. FullAddress is
        /// recomputed from the address parts before the result is created, so the result carries
        /// the recomputed text. Four extra keys follow: the module licence code, whether the
        /// clipboard has nothing pasteable, the initial department id and whether the base type is
        /// a KSeF document type.
        /// </summary>
        private OperationResult ExecuteReadExt(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateInstance(operationArgs);
            doc.ContractorData.Address.FullAddress.Value = doc.ContractorData.Address.GetFullAddress();
            var result = _metadataDTOFactory.GetResult(doc, operationArgs);
            result["ProductLine"] = _moduleLicenceCodeProvider.ModuleLicenceCode;
            result["IsClipboardEmpty"] = !_copyPositionsFromClipboardService.CanPaste();
            result["InitialDepartmentId"] = doc.DepartmentId.Value;
            result["IsKsefDocumentType"] = _eArchiveMapper.IsKsefDocumentType((int)doc.BaseType.Value);
            
            return result;
        }

        /// <summary>
        /// Puts the document into edit mode after refusing cancelled, department-imported and
        /// corrected documents, in that order, each with its own message. For issued documents, the
        /// FK protection service may stop the sequence by returning a result with
        /// BreakOperationsSequence set. On success, the result directs the form to the
        /// DocumentPositions grid at row 0.
        /// </summary>
        private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            if (doc.Canceled.Value)
            {
                return Result.Error(operationArgs, BaseDocumentMessages.CannotEditDocumentIsCanceled(doc.Name.Value, doc.DocumentNumber.Value));
            }
            if (doc.HmImported.Value)
            {
                return Result.Error(operationArgs, BaseDocumentMessages.CannotEditDocumentImportedFromDepartment(doc.Name.Value, doc.DocumentNumber.Value));
            }
            if (doc.Corrected.Value)
            {
                return Result.Error(operationArgs, BaseDocumentMessages.CannotEditDocumentIsCorrected(doc.Name.Value, doc.DocumentNumber.Value));
            }
            if (doc.IsIssued.Value == true)
            {
                if (_documentsInFkProtectionService.ShouldProtectDecreedDocumentsInFK(doc, operationArgs.OperationName))
                {
                    return new OperationResult(operationArgs) { BreakOperationsSequence = true };
                }
            }
            // The edit service returns a success flag and a message; the message is used only as
            // the error text when the flag is false.
            var (result, message) = _editDocumentService.EditDocument(doc);
            if (result)
            {
                return _metadataDTOFactory.GetResult(doc, operationArgs, new Dictionary<string, object>() { { "GridPath", JoinWithRoot(doc.DataXPath, "DocumentPositions") }, { "CurrentRowIndex", 0 } });
            }
            else
            {
                return Result.Error(operationArgs, message);
            }
        }

        /// <summary>
        /// This handler only applies the FK protection check for decreed documents: a protected
        /// document breaks the operation sequence, and any other document returns Ok.
        /// </summary>
        private OperationResult ExecuteCancelDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateInstance(operationArgs);
            if (_documentsInFkProtectionService.ShouldProtectDecreedDocumentsInFK(doc, operationArgs.OperationName))
            {
                return new OperationResult(operationArgs) { BreakOperationsSequence = true };
            }
            return Result.Ok(operationArgs);
        }

        /// <summary>
        /// Opens the contractor card. If the user lacks the preview right, a warning is shown and
        /// Ok is returned rather than an error. A missing or zero contractor id returns an empty
        /// result. When the document is being edited, the contractor can still be changed and the
        /// caller supplied an Action&lt;OperationResult&gt;, the card opens with a callback that
        /// writes the picked contractor's id back to this field; otherwise it opens as a plain
        /// preview.
        /// </summary>
        private OperationResult ShowContractorDetails(ExecuteOperationArgs operationArgs)
        {
            if (!CanPreviewConractorDetails())
            {
                return Result.Ok(operationArgs);
            }

            var doc = CreateInstance(operationArgs);
            if (doc.ContractorId.Value == null || doc.ContractorId.Value == 0)
            {
                return new OperationResult(operationArgs);
            }

            var linkClient = operationArgs.GetParam("LinkClient", default(ILinkClient));
            var editAction = operationArgs.GetParam("UseLinkAction", default(object));

            //Ustawienie ścieżki XPath do danych
            string dataXPath = operationArgs.DataXPath;

            // All three conditions are required for the link mode. A non-null UseLinkAction of
            // another delegate type opens nothing at all.
            if (operationArgs.GetParam("IsEdited", false) && doc.CanChangeContractor() && editAction != null)
            {
                if (editAction is Action<OperationResult> action)
                {
                    // The callback ignores a null pick and otherwise reports a result whose only
                    // value is the picked Id under the XPath captured above.
                    Action<UseLinkData> useLinkAction = (UseLinkData data) =>
                    {
                        if (data != null)
                        {
                            var parameters = new Dictionary<string, object>
                        {
                            {dataXPath, data.Id},
                        };
                            var result = new OperationResult(operationArgs, parameters);
                            action(result);
                        }
                    };
                    _hmfNavigator.OpenContractor(doc.ContractorId.Value.Value, linkClient, useLinkAction, false);
                }
            }
            else
            {
                _hmfNavigator.OpenContractor(doc.ContractorId.Value.Value, false);
            }

            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Checks one permission identifier, passed exactly as written. Any returned entry with
        /// Access false shows a warning naming the user and returns false. If no entry comes back,
        /// preview is allowed.
        /// </summary>
        private bool CanPreviewConractorDetails()
        {
            var permissionData = _permissionsService.GetPermissionsData(new string[] { "{'Symfonia':'2140','SymfoniaERP':'6b12c9e0-7dde-425d-949b-e1bac2a03886'}" })
                .FirstOrDefault(p => p.Access == false);

            if (permissionData != null)
            {
                _showMessage.ShowWarning($"Użytkownik '{_loginService.CurrentUser.Login}' nie ma prawa przeglądania danych kontrahenta.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the contractor data editor for the document. canBrosweFiscalCode is true only when
        /// no contractor is chosen, that is when the id is null or 0. Edit mode and the receipt and
        /// advance invoice flags are passed on to the viewer.
        /// </summary>
        private OperationResult ShowContractorAddress(ExecuteOperationArgs operationArgs, bool editMode)
        {
            var doc = CreateInstance(operationArgs);
            bool canBrosweFiscalCode = doc.ContractorId.Value == null || doc.ContractorId.Value == 0;

            _documentContractorDataViewer.ShowContractorData(doc.ContractorData, canBrosweFiscalCode, editMode, doc.CreatedFromReceipt.Value, false, doc.IsAdvanceInvoice());

            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Shows the modal number-change dialog. A separate numbering service instance is created
        /// and given this document's parameters before the popup opens, because that instance
        /// handles the dialog's operations. The dialog starts from the XML of the DocumentNumber
        /// DTO and offers OK and Cancel.
        /// </summary>
        private PopupServiceResult ShowNewDocumentNumberWindow(DocumentNumber docNo, BaseDocument doc, ExecuteOperationArgs operationArgs)
        {
            var docNoService = (DocumentNumberDataOperationsService)_serviceFactory.ConstructService(typeof(DocumentNumberDataOperationsService));
            docNoService.DocAndSerieNoParameters = docNoService.CreateDocAndSerieParametersClass(doc, operationArgs);

            var popupServiceArgs = new PopupServiceArgs()
            {
                DataMetadata = _dataMetadataService.GetDataMetadataXml("DocumentNumber"),
                UiMetadata = _uIMetadataRepository.GetUIMetadata("DocumentNumber"),
                InitialData = docNo.Xml,
                PossibleButtons = PossibleResults.OKCancel,
                DataOperationsService = docNoService
            };

            var popupServicePresentationArgs = new PopupServicePresentationArgs
            {
                Title = "Zmiana numeru dokumentu",
                Width = 400,
                Height = 150,
                WindowType = WindowType.ModalDialog,
                IsSingleInstanceWindow = false
            };

            return _popupUIService.Show(popupServiceArgs, popupServicePresentationArgs);
        }

        /// <summary>
        /// With automatic numeration, a document still in the buffer cannot be renumbered by hand;
        /// a warning is shown and null is returned. Otherwise the dialog runs, and on OK the DTO's
        /// XML is replaced with the dialog's result and the same DTO is returned. Cancel returns
        /// null.
        /// </summary>
        private DocumentNumber ChangeDocumentNumberByUser(DocumentNumber docNo, BaseDocument doc, ExecuteOperationArgs operationArgs)
        {
            if (_workParametersRepository.DocumentNumerationKind() == DocumentNumerationKind.Auto && !doc.IsIssued.Value)
            {
                _popupUIService.ShowWarning(BaseDocumentMessages.AutomaticDocumentNumerationConfigWarningMessage);
                return null;
            }

            var popupResult = ShowNewDocumentNumberWindow(docNo, doc, operationArgs);

            if (popupResult.OperationResult == MessageResult.OK)
            {
                docNo.Xml = popupResult.ResultData;
                return docNo;
            }

            return null;
        }

        /// <summary>
        /// Lets the user change the number of a document being edited. Outside edit mode, or when
        /// the permission is explicitly denied, it returns a plain true result with no change. A
        /// missing permission entry does not block, because a null Access is not equal to false. On
        /// success, number and series number are written back (the period is not) and the full data
        /// result is returned.
        /// </summary>
        private OperationResult ExecuteChangeDocumentNumber(ExecuteOperationArgs operationArgs, bool editMode)
        {
            if (!editMode)
            {
                return new OperationResult(operationArgs, true);
            }

            var editPermissionName = "HMF2262";
            var editPermissionData = _permissionsService.GetPermissionsData(new List<string> { editPermissionName }).FirstOrDefault();
            if (editPermissionData?.Access == false)
            {
                _popupUIService.ShowError(BaseDocumentMessages.NoChangeDocumentNumberPermission(_loginService.CurrentUser.Login));
                return new OperationResult(operationArgs, true);
            }

            var doc = CreateInstance(operationArgs);

            // The DTO starts from the document's current number, series number and issued flag, so
            // the dialog opens with the existing values.
            DocumentNumber docNo = _metadataDTOFactory.Create<DocumentNumber>("DocumentNumber");

            docNo.Number.Value = doc.DocumentNumber.Value;
            docNo.NumberInSeries.Value = doc.SeriesNo.Value;
            docNo.IsIssued.Value = doc.IsIssued.Value;

            docNo = ChangeDocumentNumberByUser(docNo, doc, operationArgs);

            if (docNo != null)
            {
                doc.DocumentNumber.Value = docNo.Number.Value;
                doc.SeriesNo.Value = docNo.NumberInSeries.Value;

                return _metadataDTOFactory.GetFullDataResult(doc, operationArgs);
            }

            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// Handles closing a form. If nothing was modified, it answers "LeaveInBuffer". Otherwise
        /// it builds a small message box from inline data and UI metadata and maps the answer to a
        /// command string: Yes gives "LeaveInBuffer", No gives "Undo" for issued documents and
        /// "DeleteFromBuffer" for buffer documents, and Cancel or anything else gives an empty
        /// result. Any exception becomes an error result carrying its message.
        /// </summary>
        private OperationResult ExecuteCustomClose(ExecuteOperationArgs operationArgs)
        {
            try
            {
                if (operationArgs.GetParam("IsModified", false))
                {
                    var doc = _metadataDTOFactory.Create<BaseDocument>(operationArgs, true);
                    string dataMetadataXml = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
                     <ComplexDataMetadata DataType=""DocumentCloseActionMessageBox"">
                        <Name>DocumentCloseActionMessageBox</Name>
                        <InnerElements>
                            <SimpleDataMetadata DataType=""System.String"">
                                <Name>MessageType</Name>
                            </SimpleDataMetadata>
                            <SimpleDataMetadata DataType=""System.String"">
                                <Name>Message</Name>
                            </SimpleDataMetadata>
                        </InnerElements>
                    </ComplexDataMetadata>";

                    // The second label, asking whether to keep the changes, is added only for
                    // issued documents, so buffer documents show only the first line.
                    var port = $@"<?xml version=""1.0"" encoding=""utf-8"" ?>
                     <MainGroup DataXPath=""DocumentCloseActionMessageBox"" IsHeaderVisible=""false"" IsLabelVisible=""false"" ScrollContent=""true"">
                        <TopToolbar></TopToolbar>
                        <BottomToolbar></BottomToolbar>
                        <GroupOptions>
		                    <Columns>
						        <Column Index=""0"" Width=""10"" />
						        <Column Index=""1"" Width=""40"" />
						        <Column Index=""2"" Width=""10"" />
						        <Column Index=""3"" Width=""*"" />
	                    </Columns>
	                    </GroupOptions>
                        <IconItem DataXPath=""MessageType"" Column=""1"">
                            <IconOptions ImageSetName=""MessageTypeIcons"" ImageFieldName=""Value""/>
                        </IconItem>
                        <SimpleLabelItem DataXPath=""Message"" VisibleName=""Dane wystawianego dokumentu '{doc.DocumentNumber.Value}' zostały zmienione"" Column=""3"" />
                        {(doc.IsIssued.Value ? @" <SimpleLabelItem DataXPath=""Message"" VisibleName=""Czy chcesz je zachować?"" Column=""3"" />" : "")}</MainGroup>";

                    var xPath = JoinWithRoot("DocumentCloseActionMessageBox");
                    // Button captions depend on the issued flag: "Tak"/"Nie" for issued documents,
                    // "Pozostaw w buforze"/"Usuń z bufora" for buffer documents.
                    var buttonOK = new UIDataOperationExt(xPath, "Update", doc.IsIssued.Value ? "Tak" : "Pozostaw w buforze", "");
                    var buttonCloseAction = new UIDataOperationExt(xPath, "Close", doc.IsIssued.Value ? "Nie" : "Usuń z bufora", "");

                    // Initial data is generated from the inline data metadata, and MessageType is
                    // set to Alert so the icon item shows the alert image.
                    XDocument initialData = _xmlCreationService.GetInitialDataFromXml(dataMetadataXml);
                    _dataToValuesService.SetValueByXPath(
                        initialData, 
                        JoinWithRoot( new object[] { "DocumentCloseActionMessageBox", "MessageType"} ),
                        MessageType.Alert.ToString());

                    // Both buttons map to the same command, which only returns an empty result for
                    // its arguments; the popup's OperationResult is what decides the outcome
                    // below.
                    var popupCmd = new Func<ExecuteOperationArgs, OperationResult>((args) => new OperationResult(args));
                    var popupServiceArgs = new PopupServiceArgs
                    {
                        DataMetadata = dataMetadataXml,
                        UiMetadata = port,
                        InitialData = initialData.ToString(),
                        DataOperationsService = new DelegatesToDataOperationsService(
                            new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>()
                            {
                                { buttonOK, popupCmd },
                                { buttonCloseAction, popupCmd }
                            }),
                        PossibleButtons = PossibleResults.YesNoCancel
                    };

                    var popupServicePresentationArgs = new PopupServicePresentationArgs()
                    {
                        Title = $"Zmieniono dane dla {doc.DocumentNumber.Value}",
                        Width = 570,
                        Height = 120
                    };

                    var popupResult = _popupUIService.Show(popupServiceArgs, popupServicePresentationArgs);

                    switch (popupResult.OperationResult)
                    {
                        case MessageResult.Yes:
                            {
                                return new OperationResult(operationArgs, "LeaveInBuffer");
                            }
                        case MessageResult.No:
                            {
                                if (doc.IsIssued.Value)
                                {
                                    return new OperationResult(operationArgs, "Undo");
                                }
                                else
                                {
                                    return new OperationResult(operationArgs, "DeleteFromBuffer");
                                }
                            }
                        case MessageResult.Cancel:
                        default:
                            {
                                return new OperationResult(operationArgs);
                            }
                    }
                }
                return new OperationResult(operationArgs, "LeaveInBuffer");
            }
            catch (Exception ex)
            {
                return new OperationResult(operationArgs, ex.Message, MessageSeverity.Error);
            }
        }

        /// <summary>
        /// Deletes a buffer document after a Yes/No confirmation; any answer other than Yes returns
        /// False. If the form is editing, an "Undo" marked IsUnderClosing is run first through the
        /// main data operations service. The OnBeforeBuforDelete report procedure can veto the
        /// deletion with an error. The navigator call for the document's type returns 0 on success,
        /// and only then does OnAfterBuforDelete run. Every collected result is merged into the
        /// returned result.
        /// </summary>
        protected virtual OperationResult DeleteFromBuffer(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateInstance(operationArgs);
            if (_popupUIService.ShowMessage($"Czy na pewno usunąć z bufora dokument {doc.DocumentNumber.Value}?", PossibleResults.YesNo, MessageType.Question) != PrilaDex.Common.Interfaces.MessageResult.Yes)
            {
                return Result.False(operationArgs);
            }

            List<OperationResult> opResults = new List<OperationResult>();

            if (operationArgs.GetParam<bool>("IsEdited", false))
            {
                // The undo request is a clone of the incoming arguments with its name and the
                // IsUnderClosing flag changed.
                var undoOperationArgs = operationArgs.Clone();
                undoOperationArgs.OperationName = "Undo";
                ((Dictionary<string, object>)undoOperationArgs.OperationParams)["IsUnderClosing"] = true;
                var undoResult = _mainDataOperationsService.ExecuteOperation(undoOperationArgs);
                opResults.Add(undoResult);
            }

            var onBeforeBuforDeleteResult = _amBasicDocumentService.RunReportProc(Operations.OnBeforeBuforDelete, operationArgs, doc, false);
            opResults.Add(onBeforeBuforDeleteResult);
            // An error from the before-delete procedure returns the merged results at once, so the
            // navigator is never called.
            if (onBeforeBuforDeleteResult.IsError)
            {
                return Result.Merge(operationArgs, opResults);
            }

            int result;
            // Only sale, foreign order, inventory and purchase documents can be deleted here; any
            // other type returns False with the results gathered so far.
            switch (doc)
            {
                case SaleDocument:
                    {
                        result = _hmfNavigator.DeleteSaleDocumentFromBuffer(doc.Id.Value);
                        break;
                    }
                case ForeignOrderDocument:
                    {
                        result = _hmfNavigator.DeleteForeignOrderDocumentFromBuffer(doc.Id.Value);
                        break;
                    }
                case InventoryDocument:
                    {
                        result = _hmfNavigator.DeleteInventoryDocumentFromBuffer(doc.Id.Value);
                        break;
                    }
                case PurchaseDocument:
                    {
                        result = _hmfNavigator.DeletePurchaseDocumentFromBuffer(doc.Id.Value);
                        break;
                    }
                default:
                    {
                        return Result.False(operationArgs, opResults);
                    }
            }

            if (result == 0)
            {
                var onAfterBuforyDeleteResult = _amBasicDocumentService.RunReportProc(Operations.OnAfterBuforDelete, operationArgs, doc, false);
                opResults.Add(onAfterBuforyDeleteResult);
            }
            else
            {
                return Result.False(operationArgs, opResults);
            }

            return Result.Ok(operationArgs, opResults);
        }

        /// <summary>
        /// Helper for subclasses run after a document was created from another one. If creation
        /// succeeded and creationResult[paramName] holds an int, the dimensions of that source
        /// document are copied to the current document by the dimensioning service chosen for
        /// dataName, under the current user's id. An error or a missing id returns the creation
        /// result untouched.
        /// </summary>
        protected OperationResult CopyDimensions(ExecuteOperationArgs operationArgs, OperationResult creationResult, string paramName, string dataName)
        {
            if (!creationResult.IsError)
            {
                var doc = CreateInstance(operationArgs);
                var oldDokId = creationResult[paramName] as int?;
                if (oldDokId.HasValue)
                {
                    _dimensioningService.GetDimensioningHMService(JoinWithRoot(dataName)).CopyDimensionsFromBaseDocument(oldDokId.Value, _loginService.CurrentUser.Id, doc.Id.Value, null);
                }
            }
            return creationResult;
        }

        /// <summary>
        /// Treats two contractor blocks as identical when the full address, the name and the NIP
        /// all match. A null name or NIP counts as an empty string, so null and "" compare equal.
        /// The comparisons use string.Equals, which is ordinal and case-sensitive, so "ABC" and
        /// "abc" differ.
        /// </summary>
        public bool AreIdenticalContractors(DocumentContractorData contractor1st, DocumentContractorData contractor2nd)
        {
            var address1 = contractor1st.Address.GetFullAddress();
            var address2 = contractor2nd.Address.GetFullAddress();
            if (!address1.Equals(address2))
            {
                return false;
            }
            var n1 = contractor1st.Name.Value != null ? contractor1st.Name.Value : "";
            var n2 = contractor2nd.Name.Value != null ? contractor2nd.Name.Value : "";
            if (!n1.Equals(n2))
            {
                return false;
            }
            var nip1 = contractor1st.NIP.Value != null ? contractor1st.NIP.Value : "";
            var nip2 = contractor2nd.NIP.Value != null ? contractor2nd.NIP.Value : "";
            return nip1.Equals(nip2);
        }

        /// <summary>
        /// Same rule as the inline checks above: IsEdited read from the parameters, with null
        /// parameters or a null value giving false.
        /// </summary>
        protected bool EditMode(ExecuteOperationArgs operationArgs)
        {
            return (bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"] ?? false;
        }


        /// <summary>
        /// Builds the full operation list for the XPath and then picks the one with the given name.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Public and static, read every time GetOperations runs, so changing it affects the
        /// ValueChanged priority for every instance from then on.
        /// </summary>
        public static int ValueChangedExecutionPriority = 0;

        /// <summary>
        /// Lists the operations offered for one data XPath. The XPath is first resolved to a
        /// document data name; if none is found, the list is empty. Field paths such as contractor
        /// name, contractor id, document number, related document, position quantity and receiver
        /// address each add their own operation. The document root adds the main set. Cancel, the
        /// XML preview set when enabled in app settings, and CompareDocuments are added across
        /// paths as shown below.
        /// </summary>
        public virtual IList<DataOperation> GetOperations(string dataXPath)
        {
            var dataOperations = new List<DataOperation>();
            var documentData = this.GetDocumentDataName(dataXPath);

            // Operations built with these record names are the MainOperations, DeleteFromBuffer,
            // CancelDocument, IncompleteReservation and ContractorDeliveryAddresses entries below.
            string[] useRecords = new[] { "BuildIn", "WithUI" };

            if (string.IsNullOrEmpty(documentData))
            {
                return dataOperations;
            }
            // przypisanie do defaultowych labelek na panelu z kontrahentem
            if (dataXPath == JoinWithRoot(documentData, "ContractorData", "Name"))
            {
                    dataOperations.Add(new DataOperation(dataXPath, Operations.ShowContractorAddress));
            }
            if (dataXPath == JoinWithRoot(documentData, "ContractorId"))
            {
                    dataOperations.Add(new DataOperation(dataXPath, Operations.ShowContractorDetails)
                    { LinkType = LinkType.Contractor });
            }
            if (dataXPath == JoinWithRoot(documentData, "DocumentNumber"))
            {
                    dataOperations.Add(new DataOperation(dataXPath, Operations.ChangeDocumentNumber));
            }
            if (dataXPath == JoinWithRoot(documentData))
            {

                // The root receives the main operations, ValueChanged with the configurable
                // priority, ReadExt with int.MinValue, Edit with 100, and dimensions with
                // UpdateRecordBeforeExecution set, followed by close, publish, buffer delete and
                // history.
                dataOperations.Add(new DataOperation(dataXPath, Operations.MainOperations, useRecords));
                dataOperations.Add(new DataOperation(dataXPath, Operations.ValueChanged)
                { ExecutionPriority = ValueChangedExecutionPriority });
                dataOperations.Add(new DataOperation(dataXPath, Operations.ReadExt)
                { ExecutionPriority = int.MinValue });
                dataOperations.Add(new DataOperation(dataXPath, Operations.Edit)
                { ExecutionPriority = 100 });

                dataOperations.Add(new DataOperation(dataXPath, Operations.ShowPositionsDimensions)
                { UpdateRecordBeforeExecution = true });
                dataOperations.Add(new DataOperation(dataXPath, Operations.CustomClose));
                dataOperations.Add(new DataOperation(dataXPath, Operations.PublishDocToolbar));
                dataOperations.Add(new DataOperation(dataXPath, Operations.DeleteFromBuffer, useRecords));
                dataOperations.Add(new DataOperation(dataXPath, Operations.ChangeHistory));
            }
            // CancelDocument is added for every XPath except the foreign order and offer roots, as
            // a toolbar button in Form/Toolbar/OperationsToolbar with DisplayOrder 50.
            if (dataXPath != ForeignOrderDocumentRoot && dataXPath != OfferDocumentRoot)
            { 
                var formXPath = Join("Form", "Toolbar");
                var xPath = Join(formXPath, "OperationsToolbar");
                dataOperations.Add(new UIDataOperationExt(dataXPath, Operations.CancelDocument, "Anuluj dokument", "", xPath, useRecords)
                {
                    DisplayOrder = 50,
                });
            }

            if (dataXPath == SP_RelatedDocument_XPath || dataXPath == FO_RelatedDocument_XPath || dataXPath == MG_RelatedDocument_XPath || dataXPath == ZK_RelatedDocument_XPath)
            {
                dataOperations.Add(new DataOperation(dataXPath, Operations.ShowRelatedDocument));
            }

            // The four XML preview operations are offered only when the app setting enables the
            // DataMetadata XML preview.
            if (_appSettingsProvider.UseDataMetadataXMLPreview)
            {
                dataOperations.Add(new DataOperation(dataXPath, Operations.ShowXMLDMwithAMBasicForm));
                dataOperations.Add(new DataOperation(dataXPath, Operations.TranslationXMLDataMetadataToBIORec));
                dataOperations.Add(new DataOperation(dataXPath, Operations.SaveViaBIORec));
                dataOperations.Add(new DataOperation(dataXPath, Operations.SaveAndIssueDocumentViaBIORec));
            }

            if (dataXPath == SP_DP_Quantity_XPath || dataXPath == FO_DP_Quantity_XPath || dataXPath == MG_DP_Quantity_XPath)
            {
                dataOperations.Add(new DataOperation(dataXPath, Operations.IncompleteReservation, useRecords));
            }
            if (dataXPath == JoinWithRoot(documentData, "ReceiverAddressName"))
            {
                dataOperations.Add(new DataOperation(dataXPath, Operations.ContractorDeliveryAddresses, useRecords));
            }

            dataOperations.Add(new DataOperation(dataXPath, Operations.CompareDocuments));
            return dataOperations;
        }

        /// <summary>
        /// The XPaths this service serves: for each of the four document types its contractor name,
        /// number, contractor id and root, then the related-document number paths, the position
        /// quantity paths and the delivery address paths, 27 entries in all. A new array is built
        /// on every read.
        /// </summary>
        public static IList<string> DataXPaths
        {

            get
            {
                return new string[]
                {
                    JoinWithRoot("SaleDocument", "ContractorData", "Name"),
                    JoinWithRoot("SaleDocument", "DocumentNumber"),
                    JoinWithRoot("SaleDocument", "ContractorId"),
                    SaleDocumentRoot,

                    JoinWithRoot("ForeignOrderDocument", "ContractorData", "Name"),
                    JoinWithRoot("ForeignOrderDocument", "DocumentNumber"),
                    JoinWithRoot("ForeignOrderDocument", "ContractorId"),
                    ForeignOrderDocumentRoot,

                    JoinWithRoot("InventoryDocument", "ContractorData", "Name"),
                    JoinWithRoot("InventoryDocument", "DocumentNumber"),
                    JoinWithRoot("InventoryDocument", "ContractorId"),
                    InventoryDocumentRoot,

                    JoinWithRoot("PurchaseDocument", "ContractorData", "Name"),
                    JoinWithRoot("PurchaseDocument", "DocumentNumber"),
                    JoinWithRoot("PurchaseDocument", "ContractorId"),
                    PurchaseDocumentRoot,

                    SP_RelatedDocument_XPath,
                    FO_RelatedDocument_XPath,
                    MG_RelatedDocument_XPath,
                    ZK_RelatedDocument_XPath,

                    SP_DP_Quantity_XPath ,
                    FO_DP_Quantity_XPath ,
                    MG_DP_Quantity_XPath,

                    SP_DeliveryAdresses_XPath,
                    FO_DeliveryAdresses_XPath,
                    MG_DeliveryAdresses_XPath,
                    ZK_DeliveryAdresses_XPath
                };
            }
        }

        /// <summary>
        /// Static readonly fields initialise in textual order when the class is first used;
        /// DataXPaths is a property, so it reads them only after they are set.
        /// </summary>
        private static readonly string SaleDocumentRoot = JoinWithRoot("SaleDocument");
        private static readonly string ForeignOrderDocumentRoot = JoinWithRoot("ForeignOrderDocument");
        private static readonly string InventoryDocumentRoot = JoinWithRoot("InventoryDocument");
        private static readonly string PurchaseDocumentRoot = JoinWithRoot("PurchaseDocument");
        private static readonly string OfferDocumentRoot = JoinWithRoot("OfferDocument");

        /// <summary>
        /// Number columns of the related-document grids; GetOperations offers ShowRelatedDocument
        /// only on these paths.
        /// </summary>
        private static readonly string SP_RelatedDocument_XPath = JoinWithRoot("SaleDocument", "RelatedDocuments", "RelatedDocument", "Number");
        private static readonly string FO_RelatedDocument_XPath = JoinWithRoot("ForeignOrderDocument", "RelatedDocuments", "RelatedDocument", "Number");
        private static readonly string MG_RelatedDocument_XPath = JoinWithRoot("InventoryDocument", "RelatedDocuments", "RelatedDocument", "Number");
        private static readonly string ZK_RelatedDocument_XPath = JoinWithRoot("PurchaseDocument", "RelatedDocuments", "RelatedDocument", "Number");

        /// <summary>
        /// Quantity columns of the position grids; GetOperations offers IncompleteReservation only
        /// on these three paths.
        /// </summary>
        private static readonly string SP_DP_Quantity_XPath = JoinWithRoot("SaleDocument", "DocumentPositions", "SalePosition", "Quantity");
        private static readonly string FO_DP_Quantity_XPath = JoinWithRoot("ForeignOrderDocument", "DocumentPositions", "ForeignOrderPosition", "Quantity");
        private static readonly string MG_DP_Quantity_XPath = JoinWithRoot("InventoryDocument", "DocumentPositions", "InventoryPosition", "Quantity");

        /// <summary>
        /// Delivery address paths listed in DataXPaths; GetOperations builds its own
        /// ReceiverAddressName path from the resolved document data name instead of using these
        /// fields.
        /// </summary>
        private static readonly string SP_DeliveryAdresses_XPath = JoinWithRoot("SaleDocument", "ReceiverAddressName");
        private static readonly string FO_DeliveryAdresses_XPath = JoinWithRoot("PurchaseDocument", "ReceiverAddressName");
        private static readonly string ZK_DeliveryAdresses_XPath = JoinWithRoot("ForeignOrderDocument", "ReceiverAddressName");
        private static readonly string MG_DeliveryAdresses_XPath = JoinWithRoot("InventoryDocument", "AddressName");

        /// <summary>
        /// Delegates to the allocator. ExecuteOperation builds one document before dispatch, and
        /// several handlers call this again themselves.
        /// </summary>
        private BaseDocument CreateInstance(ExecuteOperationArgs operationArgs)
        {
            return _documentAllocator.Create<BaseDocument>(operationArgs);
        }

        /// <summary>
        /// Returns the document data name that GetOperations joins with field names; an empty or
        /// null value makes GetOperations return no operations.
        /// </summary>
        private string GetDocumentDataName(string dataXPath)
        {
            return _documentAllocator.GetDocumentDataName(dataXPath);
        }
    }
}
