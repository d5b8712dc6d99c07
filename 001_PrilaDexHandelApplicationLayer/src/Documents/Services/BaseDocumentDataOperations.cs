/*
 * Handles the named data operations of a document edit form: New, Edit, UpdateWithoutValidation,
 * LeaveInBuffer, Validation, ValueChanged, ClearContractorId, ChangeDocRealisationState and
 * GotoBarCode. CanExecuteOperation_ and ExecuteOperation_ switch on the operation name and route
 * each call to a handler. Most handlers first rebuild a BaseDocument from the operation args with
 * CreateDocument, then change it or pass it to a service, and return an OperationResult that
 * metadataDTOFactory usually builds. Private wrappers create the document and call protected
 * virtual overloads taking (args, doc), which subclasses can override. The only shared state is
 * the readonly services taken from the resolver; document data travels in the operation args.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.ApplicationLayer.Metadata.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using IChangeDocCharacterService = PrilaDex.Handel.Interfaces.Metadata.Services.IChangeDocCharacterService;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.InternalHost;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Subjects.Interfaces.Persons.DTO;
using PrilaDex.Subjects.Interfaces.Persons.Repositories;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services.Repositories;
using PrilaDex.App.Interfaces.Enums;
using System;
using Contractor = PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor;
using OperationTags = PrilaDex.Common.Metadata.API.DTO.DataOperations.Execution;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    //Podstawa full edit kartoteki 
    public abstract class BaseDocumentDataOperations : DocumentDataOperations
    {

        protected readonly IDataMetadataService dataMetadataService;
        protected readonly IUIMetadataRepository uIMetadataRepository;
        protected readonly IDocumentTypeRepository documentTypeRepository;
        protected readonly IWorkParametersRepository workParametersRepository;
        protected readonly IMetadataDTOFactory metadataDTOFactory;
        protected readonly ILoginService loginService;
        protected readonly IHmfContextManager hmfContextManager;
        protected readonly IOperationsPermissionsService permissionsService;
        protected readonly IDocumentContractorClearer documentContractorClearer;

        protected readonly IContractorService contractorService;
        protected readonly IForeignCodeService foreignCodeService;
        protected readonly IContractorsRepository contractorsRepository;
        protected readonly IPaymentService paymentService;

        protected readonly IChangeDocRealisationStateService changeDocRealisationStateService;

        protected readonly IBarCodeService barCodeService;


        protected readonly IPositionQuantityChangeService positionQuantityChangeService;

        /// <summary>
        /// In this class this service is used only by ChangeDocumentType, when the document type
        /// shortcut field changes.
        /// </summary>
        protected readonly IChangeDocCharacterService adz;

        protected readonly IBufferDataServiceWithGui _bufferDataService;

        /// <summary>
        /// These two services are used only by ExecuteNew, to build the stored procedure parameters
        /// and to load the new document's XML.
        /// </summary>
        private readonly IDatabaseChangesToXmlRepository _databaseChangesToXmlRepository;    
        private readonly IGenericCRUDParamsService _genericCRUDParamsService;


        /// <summary>
        /// Copies each service from the resolver into a readonly field and passes
        /// resolver.BaseResolver to the base class, so every dependency is set before any operation
        /// runs.
        /// </summary>
        public BaseDocumentDataOperations(IBaseDocumentDataOperationsResolver resolver) : base(resolver.BaseResolver)
        {
            this.hmfContextManager = resolver.HmfContextManager;
            this.dataMetadataService = resolver.DataMetadataService;
            this.uIMetadataRepository = resolver.UIMetadataRepository;
            this.workParametersRepository = resolver.WorkParametersRepository;
            this.metadataDTOFactory = resolver.MetadataDTOFactory;
            this.documentTypeRepository = resolver.DocumentTypeRepository;
            this.loginService = resolver.LoginService;
            this.permissionsService = resolver.PermissionsService;
            this.documentContractorClearer = resolver.DocumentContractorClearer;
            this.contractorService = resolver.ContractorService;
            this.foreignCodeService = resolver.ForeignCodeService;
            this.contractorsRepository = resolver.ContractorsRepository;
            this.paymentService = resolver.PaymentService;
            this.changeDocRealisationStateService = resolver.ChangeDocRealisationStateService;
            this.barCodeService = resolver.BarCodeService;
            this.positionQuantityChangeService = resolver.PositionQuantityChangeService;
            this.adz = resolver.ChangeDocCharacterService;
            this._bufferDataService = resolver.BufferDataServiceWithGui;
            this._databaseChangesToXmlRepository = resolver.DatabaseChangesToXmlRepository;
            this._genericCRUDParamsService = resolver.GenericCRUDParamsService;    

       
        }

        /// <summary>
        /// Returns null for any operation name not listed here, so this class gives no answer for
        /// it. The document is built first so that the ChangeDocRealisationState lambda can capture
        /// it.
        /// </summary>
        protected override OperationResult CanExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            

            var doc = CreateDocument(operationArgs);

            switch (operationArgs.OperationName) {
                case "New":
                case "Edit":
                case "UpdateWithoutValidation":
                case "LeaveInBuffer":
                    return Result.CanExecute(operationArgs);

                // Validation and GotoBarCode are allowed only while the form is in edit mode,
                // which IsEditMode checks.
                case "Validation":
                case "GotoBarCode":
                    return this.IsEditMode(operationArgs);

                case "ValueChanged":                   
                    return this.CanValueChanged(operationArgs);

                case "ClearContractorId":
                    return this.CanClearContractorId(operationArgs);                   
                case "ChangeDocRealisationState":
                    return Result.CanExecute(operationArgs, () => changeDocRealisationStateService.CanExecute(doc, operationArgs));   
                default:
                    return null;

            }
        }

        /// <summary>
        /// UpdateWithoutValidation and LeaveInBuffer share one handler. ChangeDocRealisationState
        /// is the only case that uses the document built above; every other handler builds its own.
        /// </summary>
        protected override OperationResult ExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            

            var doc = CreateDocument(operationArgs);

            switch (operationArgs.OperationName)
            {
                case "New":
                    return this.ExecuteNew(operationArgs);
                case "Edit":
                    return this.ExecuteEdit(operationArgs);
                case "UpdateWithoutValidation":
                case "LeaveInBuffer":
                    return ExecuteUpdateWithoutValidation(operationArgs);
                case "Validation":
                    return this.ExecuteValidate(operationArgs);

                case "ValueChanged":                   
                    return this.ExecuteValueChanged(operationArgs);
                case "ClearContractorId":
                    return this.ClearContractorId(operationArgs);
                case "ChangeDocRealisationState":
                    return changeDocRealisationStateService.ChangeDocState(doc, operationArgs);
                case "GotoBarCode":
                    return ExecuteGotoBarCode(operationArgs);
                default:
                    return null;

            }     
           
        }
        /// <summary>
        /// Lists the five parameters of the New stored procedure, with positions 0 to 4 and the
        /// names of their SQL and data fields. Subclasses override this to change the set.
        /// </summary>
        protected virtual OperationParam[] GetNewOperationParams() {
            return new OperationParam[] {
                    new OperationParam(Common.Metadata.API.Extensions.RepositoryParametersExtensions.SqlProcParamTag, 0, "@catalogId", "CatalogId", false),
                    new OperationParam(Common.Metadata.API.Extensions.RepositoryParametersExtensions.SqlProcParamTag, 1, "@kindId", "KindId", false),
                    new OperationParam(Common.Metadata.API.Extensions.RepositoryParametersExtensions.SqlProcParamTag, 2, "@documentTypeId", "DocumentTypeId", true),
                    new OperationParam(Common.Metadata.API.Extensions.RepositoryParametersExtensions.SqlProcParamTag, 3, "@departmentId", "DepartmentId", true),
                    new OperationParam(Common.Metadata.API.Extensions.RepositoryParametersExtensions.SqlProcParamTag, 4, "@userId", "UserId", true),
                    };
        }
        /// <summary>
        /// Derives the procedure name from the data path's name: if Name returns "SaleDocument",
        /// the procedure is [HM].[NewSaleDocumentChanges]. operationArgs.Data is replaced with the
        /// XML that the procedure returns before CreateDocument runs, so the document is built from
        /// the database defaults and not from the incoming data. The overload's result is
        /// discarded, and the response carries operationArgs.Data.
        /// </summary>
        protected virtual OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            var documentName = XPathExtensions.Name(operationArgs.DataXPath);
            var sqlProcName = $"[HM].[New{documentName}Changes]";           

            var operationParams = GetNewOperationParams();
            RepositoryParam[] repositoryParams = _genericCRUDParamsService.GetParams(operationArgs, operationParams);            
            operationArgs.Data = _databaseChangesToXmlRepository.GetXml(documentName, sqlProcName, repositoryParams);

            var doc = CreateDocument(operationArgs);

            this.ExecuteNew(operationArgs, doc);

            return new OperationResult(operationArgs, operationArgs.Data);           
        }

        /// <summary>
        /// Looks up the document type by its shortcut code, stores its Type in BaseType as a short,
        /// and sets the current user as issuer. ForceUpdateUIMetadata is set so that the UI reloads
        /// its metadata for the new document.
        /// </summary>
        protected virtual OperationResult ExecuteNew(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            var docShortcut = doc.DocumentTypeShortcut.Value;
            var docType = documentTypeRepository.GetByDocumentCode(docShortcut);       

            doc.BaseType.Value = (short)docType.Type;

            this.SetCurrentUser(doc);

            var result = metadataDTOFactory.GetResult(doc, operationArgs, null);
            result["ForceUpdateUIMetadata"] = true;

            return result;
        }

        private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateDocument(operationArgs);
            return this.ExecuteEdit(operationArgs, doc);
        }

        /// <summary>
        /// An issued correction document always gets an error. Any other issued document is passed
        /// to CanEditIssuedDocument. A document that is not issued is always editable and gets
        /// ForceUpdateUIMetadata, which the issued path does not set here.
        /// </summary>
        protected virtual OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {            
            if (doc.IsIssued.Value)
            {
                if (doc.IsCorrection.Value)
                {
                    return Result.Error(operationArgs, "Wystawiony dokument korekty jest nieedycyjny.");
                }
                return CanEditIssuedDocument(operationArgs, doc);  
            }
            else {
                var result = Result.Ok(operationArgs);
                result["ForceUpdateUIMetadata"] = true;
                return result;
            }
        }

        /// <summary>
        /// Asks for a single permission and reads Access from the first entry returned. An empty
        /// list, or a null first entry, gives false.
        /// </summary>
        protected bool HasAccess(string permissionId) {

            var access = permissionsService.GetPermissionsData(new List<string>() {  permissionId })
                .FirstOrDefault()?.Access ?? false;
           return access;

        }
        /// <summary>
        /// By default editing an issued document depends only on the work parameter, and the error
        /// text names that parameter. Subclasses can override this to add their own checks.
        /// </summary>
        protected virtual OperationResult CanEditIssuedDocument(ExecuteOperationArgs operationArgs, BaseDocument doc) {
     
            if (!workParametersRepository.CanEditIssuedDocument()) {
                return Result.Error(operationArgs, "Parametr pracy \"Możliwość edycji wystawionego dokumentu\" jest wyłączony, nie pozwala na edycję.");
            }
        return Result.Ok(operationArgs);
        }

        OperationResult CanClearContractorId(ExecuteOperationArgs operationArgs) {
            bool editMode = this.EditMode(operationArgs);
            var doc = this.CreateDocument(operationArgs);
            return this.CanClearContractorId(operationArgs, editMode, doc);
        }

        /// <summary>
        /// Wraps the clearer's bool answer, which depends on both the document and whether the form
        /// is in edit mode, in the result.
        /// </summary>
        protected virtual OperationResult CanClearContractorId(ExecuteOperationArgs operationArgs, bool editMode, BaseDocument doc)
        {          
            var canclear = documentContractorClearer.CanClearDocumentContractor(doc, editMode);
            return new OperationResult(operationArgs, canclear);
        }

        private OperationResult ClearContractorId(ExecuteOperationArgs operationArgs)
        {
            bool editMode = this.EditMode(operationArgs);
            var doc = this.CreateDocument(operationArgs);
            return this.ClearContractorId(operationArgs, editMode, doc);
        }

        /// <summary>
        /// Clears the contractor first and then the positions' foreign codes, in that order. It
        /// then forces a UI metadata refresh, because the visible fields may depend on the
        /// contractor.
        /// </summary>
        protected virtual OperationResult ClearContractorId(ExecuteOperationArgs operationArgs, bool editMode,BaseDocument doc)
        {
            documentContractorClearer.ClearDocumentContractor(doc, editMode);
            foreignCodeService.ClearPositionForeignCodes(doc);
            var result = metadataDTOFactory.GetResult(doc, operationArgs);
            result["ForceUpdateUIMetadata"] = true;
            return result;
        }

        private OperationResult ExecuteUpdateWithoutValidation(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateDocument(operationArgs);
            return ExecuteUpdateWithoutValidation(operationArgs, doc);
        }

        /// <summary>
        /// Stamps the issuer and fills in missing position Guids, then returns the document's raw
        /// XML data. No validation runs and the metadata factory is not used.
        /// </summary>
        protected virtual OperationResult ExecuteUpdateWithoutValidation(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            this.SetCurrentUser(doc);
            EnsurePositionGuids(doc);
            return new OperationResult(operationArgs, doc.MetadataService.GetXmlData());
        }

        /// <summary>
        /// Copies the logged-in user's Id and Login into the document's issuer fields. New and
        /// UpdateWithoutValidation both call this.
        /// </summary>
        void SetCurrentUser(BaseDocument doc) {
            doc.IssuerId.Value = this.loginService.CurrentUser.Id;
            doc.IssuerLogin.Value = this.loginService.CurrentUser.Login;
        }

        /// <summary>
        /// Reads the positions with their Guid column and gives each position whose Guid is
        /// Guid.Empty a new one, marking it modified. Items are written back only when at least one
        /// changed. With three positions where only the second has an empty Guid, only that one
        /// gets a new Guid and SetItems runs once.
        /// </summary>
        protected static void EnsurePositionGuids(BaseDocument doc)
        {
            var changed = false;
            var positions = doc.DocumentPositions.GetItems<BasePositionLight>(nameof(ILightDataRow.Guid));
            for (int i = 0; i < positions.Count; i++)
            {
                var p = positions[i];
                if (p.Guid == Guid.Empty)
                {
                    p.Guid = Guid.NewGuid();
                    // The chained assignment sets both the row's _Modified flag and the local
                    // changed flag to true.
                    p._Modified = changed = true;
                }
            }
            if (changed)
            {
                doc.DocumentPositions.SetItems(positions, nameof(ILightDataRow.Guid));
            }
        }
        private OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateDocument(operationArgs);
            return this.ExecuteValidate(operationArgs, doc);
        }

        /// <summary>
        /// In the base class, validation only returns the factory result for the document.
        /// Subclasses override this to add checks.
        /// </summary>
        protected virtual OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
          
            return this.metadataDTOFactory.GetResult(document, operationArgs);
        }

        /// <summary>
        /// Always allows ValueChanged. IsLongOperation is true only when the changed field is
        /// ContractorId and the contractor service reports that this contractor change is long
        /// running, so the caller can treat it as a long operation.
        /// </summary>
        private OperationResult CanValueChanged(ExecuteOperationArgs operationArgs)
        {
         
            var doc = CreateDocument(operationArgs);
            var eventParams = operationArgs.GetParam<ExecuteEventOperationParams>("EventParams");
            var isLongoperation = doc.ContractorId.IsField(eventParams.FieldPath) && this.contractorService.IsContractorChangeLongRunningOperation(doc);
            return new OperationResult(operationArgs, true, new Dictionary<string, object>() { { "IsLongOperation", isLongoperation } });
        }
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateDocument(operationArgs);
            return this.ExecuteValueChanged(operationArgs, doc);
        }

        /// <summary>
        /// Hook for subclasses. The base version delegates to the shared handler below.
        /// </summary>
        protected virtual OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
       
            return this.ExecuteValueChanged_(operationArgs, document);
        }



        /// <summary>
        /// Checks the changed field in a fixed order. A bar code change or a document type change
        /// returns at once. A contractor change, or a contractor NIP change, stores its partial
        /// result in result2 and goes on. A department change then refreshes buffer data. A fresh
        /// factory result, merged with result2, is returned last. Without EventParams an empty
        /// result is returned, and any exception becomes an error result that carries its message.
        /// </summary>
        OperationResult ExecuteValueChanged_(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            try
            {
                if (operationArgs.OperationParams.ContainsKey("EventParams")) { 
                    var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
                    OperationResult result = null, result2 = null;
                    if (doc.BarCode.IsField(eventParams.FieldPath))
                    {
                        result = barCodeService.SetProductByBarCode(doc, operationArgs);
                        // GridPath points the client at the positions grid, where the product set
                        // from the bar code appears.
                        result["GridPath"] = doc.DocumentPositions.XPath;
                        return result;
                    }

                    if (doc.DocumentTypeShortcut.IsField(eventParams.FieldPath))
                    {
                        return ChangeDocumentType(operationArgs, doc, eventParams);
                    }

                    if (doc.ContractorId.IsField(eventParams.FieldPath))
                    {
                        // A null NewValue means the contractor was cleared. The contractor then
                        // stays null, and BeforeContractorChange receives null.
                        Contractor contractor = null;
                        if (eventParams.NewValue != null) {
                            contractor = contractorsRepository.GetContractor((int)eventParams.NewValue);
                        }

                        BeforeContractorChange(contractor, doc);

                        // The typed copy of the event params supplies the int contractor ids and
                        // the field path for the change request.
                        var eventParams2 = eventParams.CreateTyped<int>(true);
                        var changeContractorParams = new ChangeContractorParams()
                        {
                            Document = doc,
                            OperationArgs = operationArgs,
                            NewContractorId = eventParams2.NewTypedValue,
                            OldContractorId = eventParams2.OldTypedValue,
                            FieldPath = eventParams2.FieldPath
                        };
                        result2 = contractorService.ChangeContractor(changeContractorParams);
                        // Position foreign codes are cleared after every contractor change,
                        // because they belong to the previous contractor.
                        foreignCodeService.ClearPositionForeignCodes(doc);
                    }
                    else if (doc.ContractorData.NIP.IsField(eventParams.FieldPath))
                    {
                        result2 = this.SetContractorByNip(operationArgs, doc, eventParams);
                    }

                    // Runs only for a document that is not issued, whose department change allows
                    // the external window, and where the changed field is DepartmentId.
                    // doc.Update() runs before IncludeBufferData, so the buffer data is gathered
                    // from the updated document.
                    if (!doc.IsIssued.Value && doc.CanUseExternalWindowByDepartmentIdChange() &&
                        doc.DepartmentId.IsField(eventParams.FieldPath))
                    {
                        doc.Update();
                        result = this.metadataDTOFactory.GetResult(doc, operationArgs);
                        this._bufferDataService.IncludeBufferData(doc, operationArgs);
                    }
                    // The final result is built after all the changes above, so it reflects the
                    // document's current state, and the contractor partial result is merged into
                    // it.
                    result = metadataDTOFactory.GetResult(doc, operationArgs);
                    result.MergePartialResults(result2);
                    return result;
                }
                else {
                    return new OperationResult(operationArgs);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the services becomes an Error-severity result that carries
                // the exception message, so the caller receives a result and not the exception.
                var result = new OperationResult(operationArgs, ex.Message, MessageSeverity.Error, null);
                return result;
            }

        }

        /// <summary>
        /// Hook that is empty by default. It is called before a contractor change with the found
        /// contractor, or with null when the id was cleared or no contractor matched the NIP.
        /// </summary>
        protected virtual void BeforeContractorChange(Contractor contractor, BaseDocument baseDoc)
        {

        }
        /// <summary>
        /// Looks up a contractor by the new NIP. If one is found, it changes the document's
        /// contractor from its current ContractorId. Otherwise, on a trade document, it copies the
        /// NIP to the receiver and non-payer when they matched the contractor before the edit. The
        /// payment is set for any trade document, even when the contractor is null. The result
        /// wraps the contractor change result, which is null when no contractor was found.
        /// </summary>
        private OperationResult SetContractorByNip(ExecuteOperationArgs operationArgs, BaseDocument doc, ExecuteEventOperationParams eventParams)
        {
            var contractor = contractorsRepository.GetContractor((string)eventParams.NewValue, true, true);
            BeforeContractorChange(contractor, doc);
            OperationResult result = null;
            if (contractor != null)
            {
                result = contractorService.ChangeContractor(new ChangeContractorParams()
                {
                    Document = doc,
                    OperationArgs = operationArgs,
                    NewContractorId = contractor.Id,
                    OldContractorId = doc.ContractorId.Value
                });
            }
            else {
                if (doc is TradeBaseDocument tradeDoc) {
                    if (ShouldCopyNIP(eventParams, tradeDoc)) {
                        tradeDoc.ReceiverData.NIP.Value = doc.ContractorData.NIP.Value;
                        tradeDoc.NonPayerContractorData.NIP.Value = doc.ContractorData.NIP.Value;
                    }
                       
                }
            }
            if (doc is TradeBaseDocument td) {
                paymentService.SetPayment(td, contractor);
            }
            
                return Result.Ok(operationArgs, result);

        }

        /// <summary>
        /// Puts the old NIP back briefly so that the comparison sees the contractor as it was
        /// before the edit, then restores the new NIP. If the contractor and receiver both held old
        /// NIP A and the user typed B, the comparison is true, so the caller copies B to the
        /// receiver and non-payer. A side effect is that ContractorData.NIP always ends up holding
        /// NewValue.
        /// </summary>
        private bool ShouldCopyNIP(ExecuteEventOperationParams eventParams, TradeBaseDocument document)
        {
            document.ContractorData.NIP.Value = (string)eventParams.OldValue;
            var areContractorAndReceiverIdentical = document.AreContractorAndReceiverIdentical();
            document.ContractorData.NIP.Value = (string)eventParams.NewValue;
            return areContractorAndReceiverIdentical;
        }

        /// <summary>
        /// Passes the old and new shortcut values as strings to the type change service, with null
        /// values staying null, and returns its result unchanged.
        /// </summary>
        OperationResult ChangeDocumentType(ExecuteOperationArgs operationArgs, BaseDocument doc, ExecuteEventOperationParams eventParams) {

            var result = adz.ChangeType(eventParams.OldValue?.ToString(), eventParams.NewValue?.ToString(), doc, operationArgs);
        
            return result;
        }

        /// <summary>
        /// By default adding an item to a list only forwards the positions operation. Subclasses
        /// override this to add the item.
        /// </summary>
        protected virtual OperationResult ExecuteAddItemToList(ExecuteOperationArgs operationArgs)
        {
            return this.ForwardDocumentPositionsOperation(operationArgs);
        }


        protected OperationResult ForwardDocumentPositionsOperation(ExecuteOperationArgs operationArgs) {
            var doc = CreateDocument(operationArgs);
            return this.ForwardDocumentPositionsOperation(operationArgs, doc);
        }
        /// <summary>
        /// When the current tab is PositionsTab, focus moves to the DocumentPositions grid under
        /// the document root. A Continuation is also attached, carrying the operation name, that
        /// focus path, the command tags and the link type. On any other tab, or when the tab is
        /// missing, the plain factory result is returned.
        /// </summary>
        protected OperationResult ForwardDocumentPositionsOperation(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            var result = metadataDTOFactory.GetResult(doc, operationArgs);
            var currentTabPage = operationArgs.GetParam<string>("CurrentTabPage");
            if (!String.IsNullOrEmpty(currentTabPage) && currentTabPage == "PositionsTab") {
                string documentDataName = DocumentDataName(operationArgs);
                var focus = XPathExtensions.JoinWithRoot(documentDataName, "DocumentPositions");
                result["SetFocus"] = focus;

                var linkType = operationArgs.GetParam<LinkType?>("LinkType");
                var commandOperationTags = operationArgs.GetParam<string>("CommandOperationTags");
                result["Continuation"] = new Continuation(operationArgs.OperationName, focus, commandOperationTags, linkType);
            }
            return result;
        }

        private OperationResult ExecuteGotoBarCode(ExecuteOperationArgs operationArgs) {
            var doc = CreateDocument(operationArgs);
            return this.ExecuteGotoBarCode(operationArgs, doc);
        }
        /// <summary>
        /// Like the forwarding method, but it only moves focus to the BarCode field, and only on
        /// PositionsTab. No continuation is added.
        /// </summary>
        private OperationResult ExecuteGotoBarCode(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            var result = metadataDTOFactory.GetResult(doc, operationArgs);
            var currentTabPage = operationArgs.GetParam<string>("CurrentTabPage");
            if (!String.IsNullOrEmpty(currentTabPage) && currentTabPage == "PositionsTab")
            {
                string documentDataName = DocumentDataName(operationArgs);
                var focus = XPathExtensions.JoinWithRoot(documentDataName, "BarCode");
                result["SetFocus"] = focus;
            }
            return result;
        }
        public override IList<DataOperation> GetOperations(string dataXPath)
        {
            var operations = new List<DataOperation>();
            var operationTags = new string[] { nameof(OperationTags.BuildIn), nameof(OperationTags.WithUI) };
            if (XPathGlobbing.Match("/*Document", dataXPath)) {
                operations.Add(new DataOperation(dataXPath, "New") { ExecutionPriority = -100 });
                operations.Add(new DataOperation(dataXPath, "Edit") { ExecutionPriority = 100 });
                operations.Add(new DataOperation(dataXPath, "UpdateWithoutValidation") { ExecutionPriority = 100 });
                operations.Add(new DataOperation(dataXPath, "LeaveInBuffer") { ExecutionPriority = 100 });
                operations.Add(new DataOperation(dataXPath, "Validation"));
                operations.Add(new DataOperation(dataXPath, "ValueChanged") { ExecutionPriority = Services.BaseDocumentDataOperationsServiceWithGUI.ValueChangedExecutionPriority +1 });
                operations.Add(new DataOperation(dataXPath, "ClearContractorId"));
                operations.Add(new DataOperation(dataXPath, "ChangeDocRealisationState"));
                operations.Add(new DataOperation(dataXPath, "GotoBarCode", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "OperationsToolbar", operationTags));
                operations.Add(new DataOperation(dataXPath, "DocCorrection", operationTags));
                operations.Add(new DataOperation(dataXPath, "KsefOperations", operationTags));
            }
            return operations;
        }


    }
}
