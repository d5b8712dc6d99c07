/*
 * Handles three operations on the sale-document data path: Edit, CancelDocument and ValueChanged.
 * GetOperations lists them only for the sale-document XPath. CanExecuteOperation and
 * ExecuteOperation choose a branch by operation name and return a not-implemented error for any
 * other name. Edit runs a series of guard checks, including one that can ask the user a question,
 * and returns the first result that is an error or breaks the sequence. Cancelling asks for
 * confirmation before passing the work to the injected cancel service. ValueChanged forwards
 * receiver and non-payer contractor changes to the contractor service. The only state is the
 * injected services, held in readonly fields.
 */
using PrilaDex.Users.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.InvoiceTemplate;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Services.ExternalPlatform;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class SaleDocumentDataOperationsServiceWithGUI : IDataOperationsService
    {

        /// <summary>
        /// Compared by exact string equality in GetOperations, so only this exact path gets any
        /// operations. It is also the only entry returned by DataXPaths.
        /// </summary>
        private static readonly string SALE_DOCUMENT_XPATH = XPathExtensions.JoinWithRoot("SaleDocument");

        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IShowMessage _showMessage;
        private readonly ILoginService _loginService;
        private readonly IOperationsPermissionsService _permissionsService;
        private readonly ICancelDocService _cancelDocService;

        private readonly ISaleDocumentRepository _saleDocumentRepository;
        private readonly IKsefOperationValidationService _ksefOperationValidationService;
        private readonly IInvoiceTemplateRepository _invoiceTemplateRepository;
        private readonly ISaleDocumentConditionalConfirmationService _saleDocumentConditionalConfirmationService;
        private readonly IFiscalizedDocumentHelperService _fiscalizedDocumentHelperService;
        private readonly IContractorService _contractorService;
        private readonly IExternalPlatformOperationValidationService _externalPlatformOperationValidationService;


        /// <summary>
        /// The cancel service is resolved by Unity under the name nameof(SaleDocument), which picks
        /// the implementation registered under that key.
        /// </summary>
        public SaleDocumentDataOperationsServiceWithGUI(IMetadataDTOFactory metadataDTOFactory, IShowMessage showMessage, ILoginService loginService, IOperationsPermissionsService permissionsService,
            [Dependency(nameof(SaleDocument))] ICancelDocService cancelDocService, ISaleDocumentRepository saleDocumentRepository,
            IKsefOperationValidationService ksefOperationValidationService, IInvoiceTemplateRepository invoiceTemplateRepository,
            ISaleDocumentConditionalConfirmationService saleDocumentConditionalConfirmationService, IFiscalizedDocumentHelperService fiscalizedDocumentHelperService,
            IContractorService contractorService, IExternalPlatformOperationValidationService externalPlatformOperationValidationService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _showMessage = showMessage;
            _loginService = loginService;
            _permissionsService = permissionsService;
            _cancelDocService = cancelDocService;
            _saleDocumentRepository = saleDocumentRepository;
            _ksefOperationValidationService = ksefOperationValidationService;
            _invoiceTemplateRepository = invoiceTemplateRepository;
            _saleDocumentConditionalConfirmationService = saleDocumentConditionalConfirmationService;
            _fiscalizedDocumentHelperService = fiscalizedDocumentHelperService;
            _contractorService = contractorService;
            _externalPlatformOperationValidationService = externalPlatformOperationValidationService;
        }
        
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The "IsEdited" parameter is read as a nullable bool. If OperationParams is null or
            // the value is null, editMode is false.
            var editMode = ((bool?)operationArgs.OperationParams?["IsEdited"]) ?? false;
            var doc = _metadataDTOFactory.Create<SaleDocument>(operationArgs, true);
            switch (operationArgs.OperationName)
            {
                // Edit and ValueChanged are always allowed at this stage; their real checks run in
                // ExecuteOperation.
                case "Edit":
                case "ValueChanged":
                    return new OperationResult(operationArgs, true);
                case "CancelDocument":
                    // editMode is passed through so the cancel service can tell whether the
                    // document is currently open for editing.
                    return Result.CanExecute(operationArgs, () => _cancelDocService.CanCancel(doc, editMode));
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "Edit":
                    return ExecuteEdit(operationArgs);
                case "CancelDocument":
                    // If the user declines, the result breaks the operation sequence and the
                    // document is not cancelled.
                    if (!_saleDocumentConditionalConfirmationService.ConfirmCancellingDocument(operationArgs))
                        return Result.BreakOperations<SaleBaseDocument>(operationArgs);
                    return _cancelDocService.CancelDoc(operationArgs);
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Serves as the default branch of both CanExecuteOperation and ExecuteOperation. It builds
        /// an error-severity result whose message names the operation and the data path.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Error);
        }

        private bool HasAccess(string permissionId)
        {
            // Asks for a single permission id and reads only the first entry. If no entry comes
            // back, the null-conditional falls through to false, so a missing permission means no
            // access.
            return _permissionsService.GetPermissionsData(new List<string> { permissionId })
                       .FirstOrDefault()?.Access ?? false;
        }

        private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs)
        {
            var doc = _metadataDTOFactory.Create<SaleDocument>(operationArgs, true);

            // The fiscalization check runs first. Its result goes back unchanged, so the caller
            // sees that service's own message or break.
            var fiscalizeProtectionResult = _fiscalizedDocumentHelperService.ShouldProtectFiscalizedDocuments(operationArgs, doc);
            if (fiscalizeProtectionResult.IsError || fiscalizeProtectionResult.BreakOperationsSequence)
            {
                return fiscalizeProtectionResult;
            }

            var permissionReschedule = "HMF2051";
            // Only issued documents with FiscalizationState above 1 need the permission. For
            // example, an issued document in state 2 whose user lacks the permission gets an error
            // naming the current login; state 1, or any document not issued, passes this check.
            if (doc.IsIssued.Value && doc.FiscalizationState.Value > 1 && !HasAccess(permissionReschedule))
            {
                var user = _loginService.CurrentUser.Login;
                return Result.Error(operationArgs, SaleDocumentMessages.UserHasNoPermissionToEditFiscalizedDocument(user));
            }

            // An issued document that still has a correction waiting in the buffer cannot be
            // edited.
            if (doc.IsIssued.Value && IsCorrectionInBuffer(doc.Id.Value))
            {
                return Result.Error(operationArgs, BaseDocumentMessages.CannotEditDocumentHasCorrectionInBuffer(doc.Name.Value, doc.DocumentNumber.Value));
            }

            // KSeF status is checked only after the local checks above, and its result is passed
            // on unchanged.
            var ksefValidationResultEdit = _ksefOperationValidationService.ValidateKsefStatus(operationArgs, doc);
            if (ksefValidationResultEdit.IsError || ksefValidationResultEdit.BreakOperationsSequence)
            {
                return ksefValidationResultEdit;
            }

            // External-source validation applies only when TypeExternal is nonzero and the
            // document is issued.
            if (doc.TypeExternal.Value != 0)
            {
                if (doc.IsIssued.Value)
                {
                    var validationResult = _externalPlatformOperationValidationService.ValidateExternalSource(operationArgs, doc);
                    if (validationResult.IsError || validationResult.BreakOperationsSequence)
                    {
                        return validationResult;
                    }
                }
            }

            // Any positive RelatedForeignOrderVersionId blocks editing with an error saying the
            // linked order has changed.
            if (doc.RelatedForeignOrderVersionId.Value > 0)
            {
                return Result.Error(operationArgs, "Zamówienie powiązane zostało zmienione. Edycja dokumentu nie jest możliwa.");
            }

            // The recurring-invoice question comes last, so the user is asked only once every
            // other check has passed. Declining gives a break result that carries no error.
            if (ShouldProtectRecurringInvoice(doc, operationArgs))
            {
                return new OperationResult(operationArgs)
                {
                    BreakOperationsSequence = true
                };
            }
            return Result.Ok(operationArgs);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            var doc = _metadataDTOFactory.Create<SaleDocument>(operationArgs, true);
            // The fields are checked only when the parameters carry EventParams. Otherwise the
            // document goes back through GetResult unchanged.
            if(operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
                // The receiver and non-payer checks are independent ifs. Each compares the event's
                // field path with its own DTO field.
                if (doc.ReceiverId.IsField(eventParams.FieldPath))
                {
                    // CreateTyped<int> gives the old and new contractor ids as ints for the
                    // contractor service.
                    var typedEventParams = eventParams.CreateTyped<int>(true);
                    _contractorService.ChangeReceiver(typedEventParams.OldTypedValue, typedEventParams.NewTypedValue, doc);
                }
                if (doc.NonPayerContractorId.IsField(eventParams.FieldPath))
                {
                    var typedEventParams = eventParams.CreateTyped<int>(true);
                    _contractorService.ChangeNonPayerContractor(typedEventParams.OldTypedValue, typedEventParams.NewTypedValue, doc);
                }
            }
            // Packs the document, possibly changed by the contractor service, back into the result
            // so the caller gets those changes.
            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }

        private bool IsCorrectionInBuffer(int id)
        {
            // The repository returns a number, and any value above zero counts as a correction
            // held in the buffer.
            var correctionInBuffer = _saleDocumentRepository.GetCorrectionFromBuff(id);
            return correctionInBuffer > 0;
        }

        private bool ShouldProtectRecurringInvoice(SaleDocument doc, ExecuteOperationArgs operationArgs)
        {
            if (_invoiceTemplateRepository.IsDocumentReccuringInvoice(doc.Id.Value))
            {
                // Picks the wording for the question: "Edit" gets the edit label and any other
                // operation name gets the cancel label.
                var operationDisplayNameEditCancel = operationArgs.OperationName == "Edit" ? "Edycja" : "Anulowanie";
                var message = $"Na podstawie dokumentu '{doc.DocumentNumber.Value}' został zdefiniowany wzorzec dla faktur cyklicznych. {operationDisplayNameEditCancel} dokumentu spowoduje wprowadzenie zmian dla wygenerowanych oraz przyszłych szablonów faktur cyklicznych. Kontynuować?";
                var result = _showMessage.ShowQuestion(message);
                // No and Cancel both stop the operation. Yes, or any other answer, lets it
                // continue.
                if (result == MessageResult.No || result == MessageResult.Cancel)
                {
                    return true;
                }
            }
            return false;
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Looks the name up in the list from GetOperations; a path other than the
            // sale-document XPath gives an empty list to search.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operationList = new List<DataOperation>();
            if (dataXPath == SALE_DOCUMENT_XPATH)
            {
                // Edit is added without categories. CancelDocument and ValueChanged share the
                // BuildIn and WithUI categories.
                var operationCategories = new[] { "BuildIn", "WithUI" };

                // Edit and CancelDocument get ExecutionPriority 100, while ValueChanged keeps its
                // default priority.
                operationList.Add(new DataOperation(dataXPath, "Edit") { ExecutionPriority = 100 });
                operationList.Add(new DataOperation(dataXPath, "CancelDocument", operationCategories) { ExecutionPriority = 100 });
                operationList.Add(new DataOperation(dataXPath, "ValueChanged", operationCategories));
            }

            return operationList;
        }

        /// <summary>
        /// Lista wspieranych rodzajów danych
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                // Each call to the getter builds a new one-element array.
                return new[] { SALE_DOCUMENT_XPATH };
            }
        }
    }
}
