/*
 * Applies changes of contractor, receiver and non-payer contractor to trade documents, loading the
 * contractor, writing it into the document and reporting problems through popups. After a change
 * on a sale document, RecalculateDiscount may ask the user whether to recalculate position
 * discounts from the new party's terms. The work parameter IsDiscountCalculatedForContractor picks
 * which change does this: the contractor change when it is set, and the receiver and non-payer
 * changes when it is not. The service also resolves a contractor's default bank account and opens
 * the bank-account view.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Company.Interfaces.Services.Lock;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Models;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Enum;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons {
    public partial class ContractorServiceWithUI : IContractorService {

        private readonly IContractorsRepository _contractorsRepository;
        private readonly IBufferDataServiceWithGui _bufferDataService;
        private readonly ISalePositionCalculationService _salePositionCalculationService;
        private readonly IContractorAddressInfoWithGui _contractorAddressInfo;
        private readonly IContractorBankAccountRepository _contractorBankAccountRepository;
        private readonly IHmfNavigator _hmfNavigator;
        private readonly IPopupUIService _popupUIService;
        private readonly IWorkParametersRepository _parametersRepository;

        /// <summary>
        /// These three suffixes are inserted into the discount recalculation question to name which
        /// party changed.
        /// </summary>
        private const string ContractorSufix = "kontrahenta";
        private const string ReceiverSufix = "odbiorcy";
        private const string NonPayerContractorSufix = "Podmiot 3";

        #region konstruktory

        public ContractorServiceWithUI(
            IContractorsRepository contractorsRepository,
            IBufferDataServiceWithGui bufferDataService,
            ISalePositionCalculationService salePositionCalculationService,
            IContractorAddressInfoWithGui contractorAddressInfo,
            IContractorBankAccountRepository contractorBankAccountRepository,
            IHmfNavigator hmfNavigator,
            IPopupUIService popupUIService,
            IWorkParametersRepository parametersRepository
        ) {
            _contractorsRepository = contractorsRepository;
            _bufferDataService = bufferDataService;
            _salePositionCalculationService = salePositionCalculationService;
            _contractorAddressInfo = contractorAddressInfo;
            _contractorBankAccountRepository = contractorBankAccountRepository;
            _hmfNavigator = hmfNavigator;
            _popupUIService = popupUIService;
            _parametersRepository = parametersRepository;
        }
        #endregion

        /// <summary>
        /// Sets the new contractor, includes buffer data and merges that result into the returned
        /// result. For sale documents it then may offer discount recalculation.
        /// </summary>
        public OperationResult ChangeContractor(ChangeContractorParams changeParams) {
            var result = new OperationResult(changeParams.OperationArgs);

            // A null or 0 new id clears the contractor and returns the result with nothing merged
            // into it.
            if (changeParams.NewContractorId.GetValueOrDefault() == 0) {
                changeParams.Document.ClearContractor(changeParams.OldContractorId);
                return result;
            }

            // Read before SetContractor, so the later comparison can tell whether setting the
            // contractor changed the receiver. It is null when the document is not a
            // TradeBaseDocument.
            var oldReceiverId = (changeParams.Document as TradeBaseDocument)?.ReceiverId.Value;

            // An unknown id throws instead of leaving the document half-changed; this differs from
            // the receiver path, which restores the old value and shows an error.
            Contractor contractor = _contractorsRepository.GetContractor((int)changeParams.NewContractorId)
                ?? throw new ArgumentException($"Brak kontrahenta z id {changeParams.NewContractorId}");
            changeParams.Document.SetContractor(contractor, changeParams.OldContractorId);
            OperationResult<bool> loadDataResult = _bufferDataService.IncludeBufferData(changeParams.Document, changeParams.OperationArgs);

            // The inactive-contractor warning and the address notice appear only when
            // IncludeBufferData reports false. The same flag later suppresses the discount
            // question through wareAnyDataUsed.
            if (loadDataResult.Value == false) {
                if (contractor.Status == ContractorStatus.Inactive) {
                    _popupUIService.ShowWarning($"Kontrahent o kodzie '{contractor.Shortcut}' jest nieaktywny.");
                }
                _contractorAddressInfo.InformIfNeeded(changeParams.Document);
            }

            result.MergePartialResults(loadDataResult);

            if (changeParams.Document is not SaleBaseDocument saleBaseDoc) {
                return result;
            }

            string fieldPath = changeParams.FieldPath ?? string.Empty;
            // With discounts per contractor, the question uses the caller's field path or an empty
            // string. Otherwise it is asked only when the contractor now equals the receiver and
            // the receiver differs from before. For example, old receiver 5, and contractor and
            // receiver both 7 after the change, gives a question that names the receiver.
            if (_parametersRepository.IsDiscountCalculatedForContractor()) {
                RecalculateDiscount(saleBaseDoc, contractor, fieldPath, ContractorSufix, loadDataResult.Value);
            } else if (saleBaseDoc.ContractorId.Value == saleBaseDoc.ReceiverId.Value && oldReceiverId != saleBaseDoc.ReceiverId.Value) {
                RecalculateDiscount(saleBaseDoc, contractor, saleBaseDoc.ReceiverId.XPath, ReceiverSufix, loadDataResult.Value);
            }

            return result;
        }

        public void SetContractorAddressData(InventoryDocument doc) {
            int? contractorId = doc.ContractorId.Value;

            if (!contractorId.HasValue) {
                return;
            }

            Contractor contractor = _contractorsRepository.GetContractor(contractorId.Value);

            doc.SetAddress(contractor, doc.AddressName.Value);
        }

        /// <summary>
        /// -1 is passed straight back; otherwise the result is the first account flagged IsDefault,
        /// or -1 when there is none.
        /// </summary>
        public int GetBankAccountId(int contractorId) {
            if (contractorId == -1) {
                return contractorId;
            }

            IEnumerable<ContractorBankAccount> bankAccounts = _contractorBankAccountRepository.GetBankAccounts(contractorId);
            ContractorBankAccount bankAccount = bankAccounts.FirstOrDefault(a => a.IsDefault);

            return bankAccount?.Id ?? -1;
        }

        /// <summary>
        /// A contractor id of 0 opens nothing.
        /// </summary>
        public void DisplayContractorBankAccounts(int contractorId) {
            if (contractorId == 0) {
                return;
            }

            _hmfNavigator.DisplayContractorBankAccounts(contractorId);
        }

        /// <summary>
        /// When the document has related documents the user must confirm first; No or Cancel
        /// restores the old receiver id and stops. An answer of Yes, or any other answer, proceeds.
        /// </summary>
        public void ChangeReceiver(int? oldReceiverId, int? newReceiverId, TradeBaseDocument doc) {
            if (doc.HasRelatedDocuments()) {
                string documentType = (doc is SaleDocument) ? ReceiverSufix : "dostawcy";
                MessageResult result = _popupUIService.ShowQuestion(TradeBaseDocumentMessages.ChangeReceiverOrSupplierInRelatedDocumentsQuestion(documentType));

                if (result == MessageResult.No || result == MessageResult.Cancel) {
                    doc.ReceiverId.Value = oldReceiverId;
                    return;
                }
            }

            if (!newReceiverId.HasValue) {
                doc.ClearReceiver();
                return;
            }

            Contractor contractor = _contractorsRepository.GetContractor(newReceiverId.Value);

            // An unknown id restores the previous receiver id so the field does not keep a value
            // with no contractor behind it.
            if (contractor == null) {
                doc.ReceiverId.Value = oldReceiverId;
                _popupUIService.ShowError($"Brak kontrahenta o id = {newReceiverId}");
                return;
            }

            doc.SetReceiver(contractor);

            // Receiver-driven recalculation applies only when discounts are not calculated per
            // contractor, which is the opposite case from ChangeContractor.
            if (doc is SaleBaseDocument saleBaseDoc && !_parametersRepository.IsDiscountCalculatedForContractor()) {
                RecalculateDiscount(saleBaseDoc, contractor, doc.ReceiverId.XPath, ReceiverSufix);
            }
        }

        /// <summary>
        /// The conditions short-circuit in order, so the question is shown only when
        /// CanRecalculateDiscount passes and wareAnyDataUsed is false. On Yes, the contractor's
        /// discount from the calculation service is applied to positions with the Discount variant.
        /// Callers from the receiver and non-payer paths rely on the false default.
        /// </summary>
        private void RecalculateDiscount(SaleBaseDocument saleBaseDoc, Contractor contractor, string fieldPath, string type, bool wareAnyDataUsed = false) {
            if (CanRecalculateDiscount(saleBaseDoc) && !wareAnyDataUsed && _popupUIService.ShowQuestion($"Czy przeliczyć rabaty dla wszystkich pozycji na podstawie warunków sprzedaży nowego {type}?") == MessageResult.Yes) {
                decimal discount = _salePositionCalculationService.GetContractorDiscount(contractor.Id);
                _salePositionCalculationService.ExecutePositionsRecalculate(new PositionsRecalculateRequest {
                    FieldPath = fieldPath,
                    Document = saleBaseDoc,
                    Calculation = RecalculateVariant.Discount,
                    NewDiscount = discount
                });
            }
        }

        /// <summary>
        /// This follows the receiver flow without the related-documents confirmation. A null id
        /// clears the non-payer, and an unknown id restores the old id and shows an error.
        /// </summary>
        public void ChangeNonPayerContractor(int? oldNonPayerContractorId, int? newNonPayerContractorId, TradeBaseDocument doc) {
            if (!newNonPayerContractorId.HasValue) {
                doc.ClearNonPayerContractor();
                return;
            }

            Contractor contractor = _contractorsRepository.GetContractor(newNonPayerContractorId.Value);

            if (contractor == null) {
                doc.NonPayerContractorId.Value = oldNonPayerContractorId;
                _popupUIService.ShowError($"Brak kontrahenta o id = {newNonPayerContractorId}");
                return;
            }

            doc.SetNonPayerContractor(contractor);

            if (doc is SaleBaseDocument saleBaseDoc && !_parametersRepository.IsDiscountCalculatedForContractor()) {
                RecalculateDiscount(saleBaseDoc, contractor, doc.NonPayerContractorId.XPath, NonPayerContractorSufix);
            }
        }

        /// <summary>
        /// A contractor change counts as long-running exactly when buffer data can be included for
        /// the document.
        /// </summary>
        public bool IsContractorChangeLongRunningOperation(BaseDocument doc) {
            return _bufferDataService.CanIncludeBufferData(doc);
        }
    }
}
