using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Extensions;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Purchases;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Services;
using System.Collections.Generic;
using DataOperationDescriptions = PrilaDex.Common.Metadata.API.DTO.DataOperations.Execution;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Serves the data operations of the purchase document screen. GetOperations lists the
    /// operation names, CanExecuteOperation gates them, and ExecuteOperation dispatches them. A new
    /// operation has to be added to all three switches and lists, or it falls through to the "not
    /// implemented" warning.
    /// </summary>
    public class PurchaseDocumentDataOperationsServiceWithGUI : IDataOperationsService
    {
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IContractorChecksUIService _contractorChecksUIService;
        private readonly ICancelDocService _cancelDocService;
        private readonly IHmfNavigator _hmfNavigator;
        private readonly IContractorService _contractorService;
        private readonly IPurchaseDocumentRepository _purchaseDocumentRepository;
        private readonly IKsefOperationValidationService _ksefOperationValidationService;

        public PurchaseDocumentDataOperationsServiceWithGUI(
            IMetadataDTOFactory metadataDTOFactory,
            IContractorChecksUIService contractorChecksUIService,
            ICancelDocService cancelDocService,
            IHmfNavigator hmfNavigator,
            IContractorService contractorService,
            IPurchaseDocumentRepository purchaseDocumentRepository,
            IKsefOperationValidationService ksefOperationValidationService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _contractorChecksUIService = contractorChecksUIService;
            _cancelDocService = cancelDocService;
            _hmfNavigator = hmfNavigator;
            _contractorService = contractorService;
            _purchaseDocumentRepository = purchaseDocumentRepository;
            _ksefOperationValidationService = ksefOperationValidationService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // An absent "IsEdited" entry, or null OperationParams, counts as not edited. The cast
            // needs the stored value to be a bool or null, otherwise it throws.
            bool editMode = ((bool?)operationArgs.OperationParams?["IsEdited"]).GetValueOrDefault();
            // The document is built before the switch, even for operations that never read it.
            PurchaseDocument doc = _metadataDTOFactory.Create<PurchaseDocument>(operationArgs, true);

            switch (operationArgs.OperationName)
            {
                case DataOperationNames.CancelDocument:
                    // Only cancelling has a real precondition. The lambda captures doc and
                    // editMode, so the check runs against this same snapshot.
                    return Result.CanExecute(operationArgs, () => _cancelDocService.CanCancel(doc, editMode));
                case DataOperationNames.ShowFPRPayments:
                case DataOperationNames.CheckBankAccountWithWhiteList:
                case DataOperationNames.ValueChanged:
                case DataOperationNames.Edit:
                    // These operations are always allowed here. Edit and cancel do their e-invoice
                    // status checks when they execute, not at this stage.
                    return new OperationResult(operationArgs, true);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case DataOperationNames.CancelDocument:
                    return ExecuteCancelDocument(operationArgs);

                case DataOperationNames.CheckBankAccountWithWhiteList:
                    return ExecuteCheckBankAccountWithWhiteList(operationArgs);

                case DataOperationNames.ShowFPRPayments:
                    return ExecuteShowFPRPayments(operationArgs);

                case DataOperationNames.ValueChanged:
                    return ExecuteValueChanged(operationArgs);

                case DataOperationNames.Edit:
                    return ExecuteEdit(operationArgs);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }


        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            PurchaseDocument doc = _metadataDTOFactory.Create<PurchaseDocument>(operationArgs, true);
            // ValueChanged without "EventParams" makes no change and returns the document as it
            // is. With "EventParams" present, the value is assumed to be
            // ExecuteEventOperationParams. Anything else gives null, and the next line throws.
            if (operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                ExecuteEventOperationParams param1 = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;

                // The two checks are independent ifs, so in principle one event could reach both
                // handlers. Both read the old and new values as int ids and hand them to the
                // contractor service, which updates doc.
                if (doc.ReceiverId.IsField(param1.FieldPath))
                {
                    ExecuteEventOperationParams<int> param = param1.CreateTyped<int>(true);
                    _contractorService.ChangeReceiver(param.OldTypedValue, param.NewTypedValue, doc);
                }

                if (doc.NonPayerContractorId.IsField(param1.FieldPath))
                {
                    ExecuteEventOperationParams<int> param = param1.CreateTyped<int>(true);
                    _contractorService.ChangeNonPayerContractor(param.OldTypedValue, param.NewTypedValue, doc);
                }
            }
            // The result is built from doc, so changes made by the contractor service go back to
            // the screen.
            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }





        public OperationResult ExecuteCancelDocument(ExecuteOperationArgs operationArgs)
        {
            PurchaseDocument doc = _metadataDTOFactory.Create<PurchaseDocument>(operationArgs, true);

            // Cancelling is stopped when the e-invoice status check reports an error or asks to
            // break the sequence. Otherwise the cancel service works from operationArgs, not from
            // the doc built here.
            OperationResult kSeFcheckResult = _ksefOperationValidationService.ValidateKsefStatus(operationArgs, doc);
            if (kSeFcheckResult.IsError || kSeFcheckResult.BreakOperationsSequence)
            {
                return kSeFcheckResult;
            }

            return _cancelDocService.CancelDoc(operationArgs);
        }

        private OperationResult ExecuteShowFPRPayments(ExecuteOperationArgs operationArgs)
        {
            PurchaseDocument doc = _metadataDTOFactory.Create<PurchaseDocument>(operationArgs, true);
            // The caption is the document name and number joined with a space, for example "FZ" +
            // " " + "12/2024" gives "FZ 12/2024". Id.Value is unwrapped without a check, so the
            // document must already have an id.
            _hmfNavigator.ShowFPRPayments(doc.Id.Value, doc.Name.Value + " " + doc.DocumentNumber.Value);

            return _metadataDTOFactory.GetResult(doc, operationArgs);
        }

        private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs)
        {
            PurchaseDocument doc = _metadataDTOFactory.Create<PurchaseDocument>(operationArgs, true);

            // The e-invoice status check runs first, so its error or break wins over the
            // correction check below.
            OperationResult kSeFcheckResult = _ksefOperationValidationService.ValidateKsefStatus(operationArgs, doc);
            if (kSeFcheckResult.IsError || kSeFcheckResult.BreakOperationsSequence)
            {
                return kSeFcheckResult;
            }

            // Only issued documents are checked. A pending correction of an issued document blocks
            // editing, and drafts skip the repository query.
            if (doc.IsIssued.Value && IsCorrectionInBuffer(doc.Id.Value))
            {
                return Result.Error(operationArgs, BaseDocumentMessages.CannotEditDocumentHasCorrectionInBuffer(doc.Name.Value, doc.DocumentNumber.Value));
            }

            return Result.Ok(operationArgs);
        }

        private OperationResult ExecuteCheckBankAccountWithWhiteList(ExecuteOperationArgs operationArgs)
        {
            PurchaseDocument doc = _metadataDTOFactory.Create<PurchaseDocument>(operationArgs, true);

            // The check uses the account's display text, not its id. An empty display means no
            // account is selected, and that only raises a warning.
            var contractorAccountNumber = doc.BankAccountId.DisplayValue;
            if (string.IsNullOrEmpty(contractorAccountNumber))
            {
                return new OperationResult(operationArgs, "Nie wybrano rachunku bankowego na dokumencie.", MessageSeverity.Warning);
            }

            // A missing contractor id is sent as 0. Only one pair is sent, so only the first
            // response is read below.
            var parameters = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(doc.ContractorId.Value ?? 0, contractorAccountNumber)
            };

            var checkResponses = _contractorChecksUIService.CheckContractorsBankAccountsInTaxPayersRegistry(parameters);
            // A null or empty response counts as a failed check, which is reported differently
            // from an error returned by the registry.
            if (checkResponses == null || checkResponses.Count < 1)
            {
                return Result.Error(operationArgs, "Sprawdzanie rachunku nie powiodło się.");
            }
            else if (checkResponses[0].IsError)
            {
                return Result.Error(operationArgs, checkResponses[0].ErrorMessage);
            }

            return Result.Ok(operationArgs, "Rachunek poprawnie zweryfikowany z rejestrem podatników.");
        }

        private bool IsCorrectionInBuffer(int documentId)
        {
            // Any positive value from the buffer lookup counts as a pending correction. Zero or a
            // negative value does not.
            return _purchaseDocumentRepository.GetCorrectionFromBuff(documentId) > 0;
        }
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Warning);
        }



        #region DataOperationService
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var foundOperations = new List<DataOperation>();

            // All five operations share the same description flags: built in and with UI.
            var operationTypes = new[]{ DataOperationDescriptions.BuildIn, DataOperationDescriptions.WithUI };

            foundOperations.Add(new DataOperation(dataXPath, DataOperationNames.CancelDocument, operationTypes));
            foundOperations.Add(new DataOperation(dataXPath, DataOperationNames.CheckBankAccountWithWhiteList, operationTypes));
            foundOperations.Add(new DataOperation(dataXPath, DataOperationNames.ShowFPRPayments, operationTypes));
            foundOperations.Add(new DataOperation(dataXPath, DataOperationNames.ValueChanged, operationTypes));
            foundOperations.Add(new DataOperation(dataXPath, DataOperationNames.Edit, operationTypes));
            return foundOperations;
        }

        /// <summary>
        /// A new array is created on every access, so callers cannot change a shared list.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot(PurchaseDocumentMetadataNames.PurchaseDocument)
        };

        #endregion DataOperationService
    }
}
