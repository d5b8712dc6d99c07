/*
 * Serves the metadata-driven operations of a sale document. CanExecuteOperation and
 * ExecuteOperation both rebuild a TradeBaseDocument from the call arguments and dispatch on the
 * operation name. "ClearContractorId" goes to the contractor clearer. "ValueChanged" reacts to
 * edits of the contractor id, NIP or name. "New" fills the payment registry and client payment
 * form, trying three sources in turn: the document kind, then the current user's default, then the
 * document's department. Each source is gated by a registry-type permission and by department
 * validation. GetOperations advertises these same three operation names, and only for the
 * SaleDocument path.
 */
using PrilaDex.Users.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.DocumentsSystem.Definitions;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Handel.ApplicationLayer.Metadata.Interfaces;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Holds only injected dependencies, so each call works on its own document built from that
    /// call's arguments.
    /// </summary>
    public class TradeBaseDocumentDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IOperationsPermissionsService permissionsService;
        private readonly IDocumentsKindsRepository documentsKindsRepository;
        private readonly ICashRegistryRepository cashRegistryRepository;
        private readonly ILoginService loginService;
        private readonly IDepartmentRepository departmentRepository;
        private readonly IContractorsRepository contractorsRepository;
        private readonly IPaymentFormRepository paymentFormsRepository;
        /// <summary>
        /// Decides whether the contractor may be cleared from a document, and performs the
        /// clearing.
        /// </summary>
        private readonly IDocumentContractorClearer documentContractorClearer;
        /// <summary>
        /// Turns a requested registry id into the id stored on the document, checked against the
        /// document's department and given the error text to use when it fails.
        /// </summary>
        private readonly IPaymentRegistryValidationServiceWithGUI paymentRegistryValidationService;

        /// <summary>
        /// Stores the dependencies; the contractorIdClearer parameter is the one kept as
        /// documentContractorClearer.
        /// </summary>
        public TradeBaseDocumentDataOperationsService(
            IMetadataDTOFactory metadataDTOFactory,
            IOperationsPermissionsService permissionsService,
            IDocumentsKindsRepository documentsKindsRepository,
            ICashRegistryRepository cashRegistryRepository,
            ILoginService loginService,
            IDepartmentRepository departmentRepository,
            IContractorsRepository contractorsRepository,
            IPaymentFormRepository paymentFormsRepository,
            IDocumentContractorDataViewer documentContractorDataViewer,
            IDocumentContractorClearer contractorIdClearer,
            IPaymentRegistryValidationServiceWithGUI paymentRegistryValidationService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.permissionsService = permissionsService;
            this.documentsKindsRepository = documentsKindsRepository;
            this.cashRegistryRepository = cashRegistryRepository;
            this.loginService = loginService;
            this.departmentRepository = departmentRepository;
            this.documentContractorClearer = contractorIdClearer;
            this.contractorsRepository = contractorsRepository;
            this.paymentFormsRepository = paymentFormsRepository;
            this.paymentRegistryValidationService = paymentRegistryValidationService;
        }

        /// <summary>
        /// Answers whether an operation may run. "ValueChanged" and "New" are always allowed,
        /// "ClearContractorId" is decided by the clearer in the current edit mode, and any other
        /// name yields the not-implemented error result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var saleDocument = metadataDTOFactory.Create<TradeBaseDocument>(operationArgs, true);
            // When OperationParams is null, the null-conditional gives null and edit mode falls
            // back to false.
            var isEdited = (bool?)operationArgs
                .OperationParams?["IsEdited"] ??
                false;

            switch (operationArgs.OperationName)
            {
                case "ClearContractorId":
                    return CanClearContractorId(operationArgs, isEdited, saleDocument);

                case "ValueChanged":
                case "New":
                    return new OperationResult(operationArgs, true);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Runs the operation on a document rebuilt from the arguments. Each branch returns the
        /// factory's result for the changed document, except an unknown name, which returns the
        /// error result.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var saleDocument = metadataDTOFactory.Create<TradeBaseDocument>(operationArgs, true);
            var isEdited = (bool?)operationArgs
                .OperationParams?["IsEdited"] ??
                false;

            switch (operationArgs.OperationName)
            {
                case "ClearContractorId":
                    return ClearContractorId(operationArgs, isEdited, saleDocument);
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs, saleDocument);
                case "New":
                    return UpdatePaymentRegisterWithPermissions(operationArgs, saleDocument);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Wraps the clearer's yes or no answer in an OperationResult for the same arguments.
        /// </summary>
        private OperationResult CanClearContractorId(
            ExecuteOperationArgs operationArgs,
            bool editMode,
            TradeBaseDocument doc)
        {
            var result = documentContractorClearer.CanClearDocumentContractor(doc, editMode);
            return new OperationResult(operationArgs, result);
        }

        /// <summary>
        /// Clears the contractor in place and returns the document, so the caller receives the
        /// cleared state.
        /// </summary>
        private OperationResult ClearContractorId(
            ExecuteOperationArgs operationArgs,
            bool editMode,
            TradeBaseDocument doc)
        {
            documentContractorClearer.ClearDocumentContractor(doc, editMode);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Reads the changed field from the "EventParams" entry and handles at most one branch. If
        /// the contractor id field changed and now holds a value, the contractor's payment terms
        /// are applied. Otherwise a NIP or name edit is handled.
        /// </summary>
        private OperationResult ExecuteValueChanged(
            ExecuteOperationArgs operationArgs,
            TradeBaseDocument doc)
        {
            ExecuteEventOperationParams args = null;
            if (operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                args = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
            }

            // Matching uses the element name for the contractor id but the full field path for NIP
            // and name.
            if (doc.ContractorId.ElementName == args.FieldName && doc.ContractorId.Value != null)
            {
                // The new value is cast to int, so the event must carry the contractor's numeric
                // id.
                var contractor = contractorsRepository.GetContractor((int)args.NewValue);

                // A contractor without a payment registry, or with registry 0, leaves the registry
                // and payment form as they were.
                if (contractor != null && contractor.PayRegistryId != null && contractor.PayRegistryId != 0)
                {
                    doc.PayRegistryId.Value = paymentRegistryValidationService.DepartmentValidatedPaymentRegistryId(contractor.PayRegistryId.Value, doc.DepartmentId.Value,
                            "Brak uprawnień do rejestru płatności zdefiniowanego w warunkach sprzedaży wybranego kontrahenta lub rejestr jest nieaktywny.");

                    // The contractor's own payment form wins. Failing that, the form linked to the
                    // contractor's registry in the cash registry list is used. A missing id
                    // becomes 0 and is looked up as such.
                    var paymentForm = paymentFormsRepository.GetById(contractor.PaymentFormId ?? 0) ??
                        paymentFormsRepository.GetById(cashRegistryRepository.GetAll().FirstOrDefault(x => x.Id == contractor.PayRegistryId.GetValueOrDefault()).IdPaymentForm ?? 0);

                    if (paymentForm != null)
                    {
                        // A form whose Klient is null sets 0.
                        doc.PaymentFormClientId.Value = paymentForm.Klient ?? 0;
                    }
                }

                // Marked modified even when no payment terms were copied.
                doc.ContractorId.SetModified();
            }
            else if (doc.ContractorData.NIP.IsField(args.FieldPath))
            {
                ExecuteContractorNipValueChanged(args, doc);
            }
            else if (doc.ContractorData.Name.IsField(args.FieldPath))
            {
                ExecuteContractorNameValueChanged(args, doc);
            }

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// A NIP that matches a stored contractor fills the whole contractor through SetContractor.
        /// Otherwise only the receiver's NIP may follow the new value.
        /// </summary>
        private void ExecuteContractorNipValueChanged(ExecuteEventOperationParams eventParams, TradeBaseDocument doc)
        {
            var contractor = contractorsRepository.GetContractor((string)eventParams.NewValue, true);
            bool IsContractorFound() => contractor != null;

            if (IsContractorFound())
            {
                doc.SetContractor(contractor);
            }
            else
            {
                doc.ContractorData.NIP.Value = doc.ContractorData.NIP.Value;
                // Must run before the receiver is touched, since it compares the state from before
                // the edit.
                if (ShouldCopyNIP(eventParams, doc))
                {
                    doc.ReceiverData.NIP.Value = doc.ContractorData.NIP.Value;
                }
            }
        }

        /// <summary>
        /// The receiver's name follows the contractor's new name only when the two parties were
        /// identical before the edit.
        /// </summary>
        private void ExecuteContractorNameValueChanged(ExecuteEventOperationParams eventParams, TradeBaseDocument doc)
        {
            if (ShouldCopyName(eventParams, doc))
            {
                doc.ReceiverData.Name.Value = doc.ContractorData.Name.Value;
            }
        }

        /// <summary>
        /// Temporarily puts the old NIP back so that AreContractorAndReceiverIdentical judges the
        /// document as it was, then writes the new NIP. For example, if the old NIP was "123" and
        /// the receiver's NIP was "123", the parties match, so the new NIP is copied to the
        /// receiver. The contractor's NIP is always left at the new value.
        /// </summary>
        private bool ShouldCopyNIP(ExecuteEventOperationParams eventParams, TradeBaseDocument document)
        {
            document.ContractorData.NIP.Value = (string)eventParams.OldValue;
            bool result = document.AreContractorAndReceiverIdentical();
            document.ContractorData.NIP.Value = (string)eventParams.NewValue;

            return result;
        }

        /// <summary>
        /// Same old-value check as ShouldCopyNIP, applied to the name field.
        /// </summary>
        private bool ShouldCopyName(ExecuteEventOperationParams eventParams, TradeBaseDocument document)
        {
            document.ContractorData.Name.Value = (string)eventParams.OldValue;
            bool result = document.AreContractorAndReceiverIdentical();
            document.ContractorData.Name.Value = (string)eventParams.NewValue;
            return result;
        }

        /// <summary>
        /// Sets the payment registry and form for a new document from up to three sources. Each one
        /// applies only when its registry exists in the loaded list and the user holds the
        /// permission for that registry's type. The user default and department steps run only
        /// while doc.IsChanged is false, so an earlier source that changed the document takes
        /// precedence.
        /// </summary>
        private OperationResult UpdatePaymentRegisterWithPermissions(
            ExecuteOperationArgs operationArgs,
            TradeBaseDocument doc)
        {
            var docKind = documentsKindsRepository.GetDocumentKindForSaleDocument(doc.KindId.Value);
            // Loaded once and shared by all three lookups.
            var registryList = cashRegistryRepository.GetAll();
            if (docKind != null)
            {
                // A kind whose register id is absent from the list gives null here, which
                // HasPermissionToPayRegistry rejects.
                var paymentRegistryForDoc = registryList.FirstOrDefault(x => x.Id == docKind.PaymentRegisterId);
                if (HasPermissionToPayRegistry(paymentRegistryForDoc))
                {
                    doc.PayRegistryId.Value = paymentRegistryValidationService.DepartmentValidatedPaymentRegistryId(docKind.PaymentRegisterId ?? 0, doc.DepartmentId.Value,
                        "Brak uprawnień do rejestru płatności zdefiniowanego w rodzaju dokumentów sprzedaży lub rejestr jest nieaktywny.");
                    var paymentForm = paymentFormsRepository.GetById(docKind.PaymentMethodId ?? 0);
                    if (paymentForm != null)
                    {
                        doc.PaymentFormClientId.Value = paymentForm.Klient ?? 0;
                    }
                }
            }

            // Reached when the document kind gave nothing, or gave nothing that marked the
            // document changed.
            if (!doc.IsChanged)
            {
                // The default registry and payment form are both looked up for the logged-in user.
                var defaultRegId = cashRegistryRepository.GetDefaultRegistry(loginService.CurrentUser.Id);
                var registry = registryList.FirstOrDefault(x => x.Id == defaultRegId);
                if (HasPermissionToPayRegistry(registry))
                {
                    doc.PayRegistryId.Value = paymentRegistryValidationService.DepartmentValidatedPaymentRegistryId(defaultRegId.Value, doc.DepartmentId.Value,
                        "Brak uprawnień do rejestru płatności zdefiniowanego jako domyślny dla użytkownika lub rejestr jest nieaktywny.");
                    var paymentForm = paymentFormsRepository.GetById(paymentFormsRepository.GetDefaultPaymentForm(loginService.CurrentUser.Id) ?? 0);
                    if (paymentForm != null)
                    {
                        doc.PaymentFormClientId.Value = paymentForm.Klient ?? 0;
                    }
                }
            }

            // Department defaults are the last fallback and depend on the department already set
            // on the document.
            if (!doc.IsChanged)
            {
                var department = departmentRepository.GetById(doc.DepartmentId.Value);
                if (department != null)
                {
                    var paymentRegistryForDepartment = registryList.FirstOrDefault(x => x.Id == department.PaymentRegisterId);
                    if (HasPermissionToPayRegistry(paymentRegistryForDepartment))
                    {
                        doc.PayRegistryId.Value = paymentRegistryValidationService.DepartmentValidatedPaymentRegistryId(department.PaymentRegisterId ?? 0, doc.DepartmentId.Value,
                        "Brak uprawnień do rejestru płatności zdefiniowanego jako domyślny dla działu handlowego lub rejestr jest nieaktywny.");
                        var paymentForm = paymentFormsRepository.GetById(department.PaymentFormId ?? 0);
                        if (paymentForm != null)
                        {
                            doc.PaymentFormClientId.Value = paymentForm.Klient ?? 0;
                        }
                    }
                }
            }

            // The document is marked modified whether or not any source applied.
            doc.SetModified();

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Fetches the three registry-type permissions in one call. The registry's type then picks
        /// which one must grant access: type 0 needs the first id, 1 the second, 2 the third. A
        /// null registry, any other type, or a permission missing or without Access set to true all
        /// give false.
        /// </summary>
        private bool HasPermissionToPayRegistry(CashRegistry registry)
        {
            if (registry != null)
            {
                string cashPermId = "HMF2281";
                string bankPermId = "HMF2282";
                string otherPermId = "HMF2283";
                var permissions = permissionsService.GetPermissionsData(new List<string> { cashPermId, bankPermId, otherPermId });
                if (registry.RegistryType == 0 && permissions.FirstOrDefault(x => x.Id == cashPermId)?.Access == true)
                {
                    return true;
                }
                if (registry.RegistryType == 1 && permissions.FirstOrDefault(x => x.Id == bankPermId)?.Access == true)
                {
                    return true;
                }
                if (registry.RegistryType == 2 && permissions.FirstOrDefault(x => x.Id == otherPermId)?.Access == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds an error-severity result naming both the operation and the data path.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);
        }

        /// <summary>
        /// Builds the full list for the path and picks the entry by name, so it only finds names
        /// that GetOperations lists.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Only the SaleDocument path, joined with the root, gets operations; every other path gets
        /// an empty list.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operations = new List<DataOperation>();

            if (dataXPath == "SaleDocument".JoinWithRoot())
            {
                operations.Add(new DataOperation(dataXPath, "ClearContractorId"));
                // "New" is the only operation given an explicit execution priority.
                operations.Add(new DataOperation(dataXPath, "New") { ExecutionPriority = -100 });
                operations.Add(new DataOperation(dataXPath, "ValueChanged"));
            }

            return operations;
        }

        /// <summary>
        /// Returns a new array on each access. It lists the same path that GetOperations checks, so
        /// the two must stay in step.
        /// </summary>
        public static IList<string> DataXPaths => new string[]
        {
                "SaleDocument".JoinWithRoot(),
        };
    }
}
