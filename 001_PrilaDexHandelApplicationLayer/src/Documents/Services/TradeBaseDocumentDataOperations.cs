/*
 * Extends the base document data-operation handler for trade documents with two built-in
 * operations (clearing the receiver and clearing the non-payer contractor), reactions to edited
 * fields, and default payment registry and payment form on a new document. Each override defers to
 * the base class first, then either returns the base's non-null result or merges it with this
 * class's own result. Handlers rebuild the document from the operation arguments through
 * CreateDocument, turn anything that is not a TradeBaseDocument into an invalid-type error, change
 * the document and return a result built by metadataDTOFactory. Subclasses supply the document
 * kind that seeds payment defaults and may override the virtual check and clear steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Services.Documents;
using Address = PrilaDex.Common.Business.Interfaces.Metadata.DTO.Address;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Abstract because a subclass must say which TradeBaseDocumentKind applies to a document; it
    /// can also override the virtual CanClear and Clear methods.
    /// </summary>
    public abstract class TradeBaseDocumentDataOperations : BaseDocumentDataOperations
    {
        protected readonly IDocumentsKindsRepository documentsKindsRepository;
        protected readonly ICashRegistryRepository cashRegistryRepository;
        protected readonly IDepartmentRepository departmentRepository;
        protected readonly IPaymentFormRepository paymentFormsRepository;

        protected readonly IPaymentRegistryValidationServiceWithGUI paymentRegistryValidationService;
        protected readonly IExchangeRateGetterAndSetterService exchangeRateGetterAndSetterService;
        protected readonly ISalePositionCalculationService salePositionCalculationService;
        protected readonly ISaleDocumentCorrectionService correctionDocService;
        protected readonly IShowMessage ael;
        protected readonly Common.Metadata.API.Services.IPopupUIService _popupUIService;
        protected readonly ITradeBasePositionCalculationService _tradeBasePositionCalculationService;

        /// <summary>
        /// The returned kind is the first source of payment registry and payment form for a new
        /// document; returning null skips that source and leaves the user and department defaults.
        /// </summary>
        protected abstract TradeBaseDocumentKind GetDocumentKind(BaseDocument doc);

        /// <summary>
        /// Every dependency is read from the one resolver, and its BaseResolver goes to the base
        /// class, so adding a dependency means extending the resolver interface too.
        /// </summary>
        public TradeBaseDocumentDataOperations(ITradeBaseDocumentDataOperationsResolver resolver)
            : base(resolver.BaseResolver)
        {
            documentsKindsRepository = resolver.DocumentsKindsRepository;
            cashRegistryRepository = resolver.CashRegistryRepository;
            departmentRepository = resolver.DepartmentRepository;
            paymentFormsRepository = resolver.PaymentFormsRepository;

            paymentRegistryValidationService = resolver.PaymentRegistryValidationService;
            exchangeRateGetterAndSetterService = resolver.ExchangeRateGetterAndSetterService;
            salePositionCalculationService = resolver.SalePositionCalculationService;
            correctionDocService = resolver.CorrectionDocService;
            ael = resolver.ShowMessage;
            _popupUIService = resolver.PopupUIService;
            _tradeBasePositionCalculationService = resolver.TradeBasePositionCalculationService;
        }

        protected override OperationResult CanExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            // The base class gets first chance at every operation name; a non-null result means it
            // recognised the name, and this class's names are checked only after that.
            OperationResult result = base.CanExecuteOperation_(operationArgs);
            if (result != null)
            {
                return result;
            }

            switch (operationArgs.OperationName)
            {
                case "ClearReceiverId":
                    return CanExecuteClearReceiverId(operationArgs);
                case "ClearNonPayerContractorId":
                    return CanExecuteClearNonPayerContractorId(operationArgs);
                // Null marks the name as not handled at this level.
                default:
                    return null;
            }
        }

        OperationResult CanExecuteClearReceiverId(ExecuteOperationArgs operationArgs)
        {
            bool editMode = EditMode(operationArgs);
            // The document is rebuilt from the arguments on each call; the as-cast gives null for
            // other document types, which becomes an invalid-type error instead of an exception.
            TradeBaseDocument doc = CreateDocument(operationArgs) as TradeBaseDocument;
            if (doc == null)
            {
                return InvalidDocumentTypeError(operationArgs);
            }
            return CanClearReceiverId(operationArgs, editMode, doc);
        }

        /// <summary>
        /// Virtual hook; the default asks documentContractorClearer whether the receiver may be
        /// cleared in the current edit mode and wraps that bool in the result.
        /// </summary>
        protected virtual OperationResult CanClearReceiverId(ExecuteOperationArgs operationArgs, bool editMode, TradeBaseDocument doc)
        {
            bool canClear = documentContractorClearer.CanClearDocumentReceiver(doc, editMode);
            return new OperationResult(operationArgs, canClear);
        }

        OperationResult CanExecuteClearNonPayerContractorId(ExecuteOperationArgs operationArgs)
        {
            bool editMode = EditMode(operationArgs);
            TradeBaseDocument doc = CreateDocument(operationArgs) as TradeBaseDocument;
            if (doc == null)
            {
                return InvalidDocumentTypeError(operationArgs);
            }
            return CanClearNonPayerContractorId(operationArgs, editMode, doc);
        }

        /// <summary>
        /// Virtual hook mirroring CanClearReceiverId, asking the clearer about the non-payer
        /// contractor instead.
        /// </summary>
        protected virtual OperationResult CanClearNonPayerContractorId(ExecuteOperationArgs operationArgs, bool editMode, TradeBaseDocument doc)
        {
            bool canClear = documentContractorClearer.CanClearDocumentNonPayerContractor(doc, editMode);
            return new OperationResult(operationArgs, canClear);
        }


        /// <summary>
        /// True when fieldPath names any of the five address parts, meaning the stored full address
        /// must be rebuilt; FullAddress itself is not among them.
        /// </summary>
        protected bool ShouldChangeFullAddress(Address address, string fieldPath)
        {
            return
                address.Street.IsField(fieldPath) ||
                address.HouseNo.IsField(fieldPath) ||
                address.ApartmentNo.IsField(fieldPath) ||
                address.PostalCode.IsField(fieldPath) ||
                address.Place.IsField(fieldPath);
        }


        protected void ExecuteNonPayerContractorAddressNameValueChanged(ExecuteEventOperationParams eventParams, TradeBaseDocument doc)
        {
            // With no non-payer contractor selected there is no address list to look up, so the
            // change is ignored.
            if (doc.NonPayerContractorId.Value == null)
            {
                return;
            }
            // Takes the first address of the contractor whose Name equals the new value; when none
            // matches, FirstOrDefault gives null and that null is what
            // SetNonPayerContractorAddress receives.
            PrilaDex.Subjects.Interfaces.Contractors.DTO.Address address = contractorsRepository.GetContractor(doc.NonPayerContractorId.Value.Value).Addresses.FirstOrDefault(a => a.Name.Equals(eventParams.NewValue));
            doc.SetNonPayerContractorAddress(address);
        }

        protected override OperationResult ExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            OperationResult result = base.ExecuteOperation_(operationArgs);
            if (result != null)
            {
                return result;
            }

            switch (operationArgs.OperationName)
            {
                case "ClearReceiverId":
                    return ClearReceiverId(operationArgs);
                case "ClearNonPayerContractorId":
                    return ClearNonPayerContractorId(operationArgs);
                default:
                    return null;
            }
        }

        OperationResult ClearReceiverId(ExecuteOperationArgs operationArgs)
        {
            bool editMode = EditMode(operationArgs);
            TradeBaseDocument doc = CreateDocument(operationArgs) as TradeBaseDocument;
            if (doc == null)
            {
                return InvalidDocumentTypeError(operationArgs);
            }
            return ClearReceiverId(operationArgs, editMode, doc);
        }

        /// <summary>
        /// Virtual; when related documents exist the user must confirm, and any answer other than
        /// Yes returns the document untouched. The word inserted into the question is "dostawcy"
        /// for a purchase document and "odbiorcy" for every other type.
        /// </summary>
        protected virtual OperationResult ClearReceiverId(ExecuteOperationArgs operationArgs, bool editMode, TradeBaseDocument doc)
        {
            if (doc.HasRelatedDocuments())
            {
                string odYlubDoString = doc is PurchaseDocument ? "dostawcy" : "odbiorcy";
                var result = _popupUIService.ShowQuestion(TradeBaseDocumentMessages.ChangeReceiverOrSupplierInRelatedDocumentsQuestion(odYlubDoString));
                if (result != MessageResult.Yes)
                {
                    // The cancelled path returns the current state without ForceUpdateUIMetadata,
                    // since nothing changed.
                    return metadataDTOFactory.GetResult(doc, operationArgs);
                }
            }
            documentContractorClearer.ClearDocumentReceiver(doc, editMode);
            OperationResult operationResult = metadataDTOFactory.GetResult(doc, operationArgs);
            // Set only after the clear has run, so the client rebuilds its UI metadata for the
            // changed contractor fields.
            operationResult["ForceUpdateUIMetadata"] = true;
            return operationResult;
        }

        OperationResult ClearNonPayerContractorId(ExecuteOperationArgs operationArgs)
        {
            bool editMode = EditMode(operationArgs);
            TradeBaseDocument doc = CreateDocument(operationArgs) as TradeBaseDocument;
            if (doc == null)
            {
                return InvalidDocumentTypeError(operationArgs);
            }
            return ClearNonPayerContractorId(operationArgs, editMode, doc);
        }

        /// <summary>
        /// Unlike the receiver clear, this path asks no confirmation about related documents.
        /// </summary>
        protected virtual OperationResult ClearNonPayerContractorId(ExecuteOperationArgs operationArgs, bool editMode, TradeBaseDocument doc)
        {
            documentContractorClearer.ClearDocumentNonPayerContractor(doc, editMode);
            OperationResult operationResult = metadataDTOFactory.GetResult(doc, operationArgs);
            operationResult["ForceUpdateUIMetadata"] = true;
            return operationResult;
        }

        /// <summary>
        /// Base value-change handling runs first and trade handling second on the same document
        /// instance, so trade rules see any change the base made; both results are merged.
        /// </summary>
        protected override OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is TradeBaseDocument doc)
            {
                OperationResult baseOperationResult = base.ExecuteValueChanged(operationArgs, document);
                OperationResult result = ExecuteValueChanged_(operationArgs, doc);
                return Merge(baseOperationResult, result);
            }
            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// Handles one edited field per event: the if/else-if chain stops at the first matching
        /// branch, so its order decides which rule wins when a path could match more than one.
        /// </summary>
        OperationResult ExecuteValueChanged_(ExecuteOperationArgs operationArgs, TradeBaseDocument doc)
        {
            ExecuteEventOperationParams eventParams = null;
            if (operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
            }
            // A null FieldPath becomes an empty string here; the contractor-name branch uses this
            // value, while the later branches pass eventParams.FieldPath directly.
            string fieldPath = eventParams.FieldPath ?? string.Empty;


            // The contractor id is matched by element name, not by field path like the other
            // branches.
            if (doc.ContractorId.ElementName == eventParams.FieldName)
            {
                // Payment settings are applied only when a contractor is still set; clearing the
                // contractor leaves payment data as it was.
                if (doc.ContractorId.Value != null)
                {
                    // The contractor is loaded by the new value cast to int and handed to
                    // paymentService.SetPayment, then the id field is marked modified.
                    PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor contractor = contractorsRepository.GetContractor((int)eventParams.NewValue);
                    paymentService.SetPayment(doc, contractor);
                    doc.ContractorId.SetModified();
                }
            }
            else if (doc.ContractorData.Name.IsField(fieldPath))
            {
                ExecuteContractorNameValueChanged(eventParams, doc);
            }
            else if (ShouldChangeFullAddress(doc.ContractorData.Address, eventParams.FieldPath))
            {
                // Editing street, house, apartment, postal code or place rebuilds the contractor's
                // full address from those parts; the receiver and non-payer branches below do the
                // same for their addresses.
                doc.ContractorData.Address.FullAddress.Value = doc.ContractorData.Address.GetFullAddress();
            }
            else if (ShouldChangeFullAddress(doc.ReceiverData.Address, eventParams.FieldPath))
            {
                doc.ReceiverData.Address.FullAddress.Value = doc.ReceiverData.Address.GetFullAddress();
            }
            else if (doc.ReceiverAddressName.IsField(eventParams.FieldPath))
            {
                // Choosing a receiver address by name loads the receiver contractor and applies
                // the matching address.
                ExecuteReceiverAddressNameValueChanged(eventParams, doc);
            }
            else if (ShouldChangeFullAddress(doc.NonPayerContractorData.Address, eventParams.FieldPath))
            {
                doc.NonPayerContractorData.Address.FullAddress.Value = doc.NonPayerContractorData.Address.GetFullAddress();
            }
            else if (doc.NonPayerContractorAddressName.IsField(eventParams.FieldPath))
            {
                ExecuteNonPayerContractorAddressNameValueChanged(eventParams, doc);
            }
            else if (doc.PriceKind.IsField(eventParams.FieldPath))
            {
                // A change of price kind recalculates the document's positions through the trade
                // position calculation service.
                _tradeBasePositionCalculationService.CalculateDocumentAfterPriceKindValueChanged(doc);
            }

            // The result reflects the document after whichever branch ran, or unchanged when no
            // branch matched.
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }


        /// <summary>
        /// Receiver and non-payer names follow the contractor name only if they matched it before
        /// the edit. Example: if with the old name "A" restored the document reports contractor and
        /// receiver identical, the receiver name becomes the new name "B"; otherwise it keeps its
        /// own value.
        /// </summary>
        void ExecuteContractorNameValueChanged(ExecuteEventOperationParams eventParams, TradeBaseDocument doc)
        {
            if (ShouldCopyName(eventParams, doc))
            {
                doc.ReceiverData.Name.Value = doc.ContractorData.Name.Value;
            }

            // The non-payer name is copied only on documents flagged as non-payer contractor
            // documents.
            if (doc.IsNonPayerContractorDocument.Value
                && ShouldCopNonPayerContractorName(eventParams, doc)
            )
            {
                doc.NonPayerContractorData.Name.Value = doc.ContractorData.Name.Value;
            }
        }

        void ExecuteReceiverAddressNameValueChanged(ExecuteEventOperationParams eventParams, TradeBaseDocument doc)
        {
            // With no receiver selected there is no contractor to read addresses from.
            if (doc.ReceiverId.Value == null)
            {
                return;
            }
            PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor contractor = contractorsRepository.GetContractor(doc.ReceiverId.Value.Value);
            // Only a string new value is treated as an address name; any other value leaves the
            // address unchanged.
            if (eventParams.NewValue is string str)
            {
                doc.SetReceiverAddress(contractor, str);
            }
        }

        /// <summary>
        /// Briefly restores the old contractor name so the identity check compares the pre-edit
        /// state, then writes the new name back; the caller relies on the name being NewValue again
        /// before it copies it to the receiver.
        /// </summary>
        bool ShouldCopyName(ExecuteEventOperationParams eventParams, TradeBaseDocument document)
        {
            document.ContractorData.Name.Value = (string)eventParams.OldValue;
            bool identical = document.AreContractorAndReceiverIdentical();
            document.ContractorData.Name.Value = (string)eventParams.NewValue;
            return identical;
        }

        /// <summary>
        /// Same restore-check-restore sequence as ShouldCopyName, but compared against the
        /// non-payer contractor.
        /// </summary>
        bool ShouldCopNonPayerContractorName(ExecuteEventOperationParams eventParams, TradeBaseDocument document)
        {
            document.ContractorData.Name.Value = (string)eventParams.OldValue;
            bool identical = document.AreContractorAndNonPayerContractorIdentical();
            document.ContractorData.Name.Value = (string)eventParams.NewValue;
            return identical;
        }

        /// <summary>
        /// Base new-document setup runs before payment defaults, so the defaults work on the
        /// department and other values the base has already set.
        /// </summary>
        protected override OperationResult ExecuteNew(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is TradeBaseDocument doc)
            {
                OperationResult baseOperationResult = base.ExecuteNew(operationArgs, doc);
                OperationResult result = UpdatePaymentRegisterWithPermissionsForNewDocument(operationArgs, doc);
                return Merge(baseOperationResult, result);
            }

            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// Picks a payment registry from three sources in priority order: the document kind, the
        /// current user's default, then the department's default. Each later source is tried only
        /// while PayRegistryId is not yet changed. Everything is skipped when the
        /// NotSetPaymentRegistersOnNewDoc parameter is present and converts to true.
        /// </summary>
        OperationResult UpdatePaymentRegisterWithPermissionsForNewDocument(ExecuteOperationArgs operationArgs, TradeBaseDocument doc)
        {
            if (!operationArgs.OperationParams.TryGetValue(nameof(OperationParamsName.NotSetPaymentRegistersOnNewDoc), out object param)
                    || !Convert.ToBoolean(param))
            {
                // The registry list is read once and reused for all three sources; a registry id
                // missing from it yields null, which never passes the permission check.
                var paymentRegistries = cashRegistryRepository.GetAll();
                TradeBaseDocumentKind docKind = GetDocumentKind(doc);
                if (docKind != null)
                {
                    var registry = paymentRegistries.FirstOrDefault(x => x.Id == docKind.PaymentRegisterId);
                    if (HasPermissionToPayRegistry(registry))
                    {
                        // The service validates the registry against the document's department and
                        // is given the message shown when access is missing or the registry is
                        // inactive.
                        doc.PayRegistryId.Value = paymentRegistryValidationService.DepartmentValidatedPaymentRegistryId(
                                docKind.PaymentRegisterId.GetValueOrDefault(),
                                doc.DepartmentId.Value,
                                "Brak uprawnień do rejestru płatności zdefiniowanego w rodzaju dokumentów sprzedaży lub rejestr jest nieaktywny.");

                        // A client payment form set on the kind wins; otherwise the form is looked
                        // up by the kind's payment method id (0 when absent) and its Klient value
                        // is used, 0 when that is null.
                        if (docKind.PaymentFormClientId != null)
                        {
                            doc.PaymentFormClientId.Value = docKind.PaymentFormClientId.Value;
                        }
                        else
                        {
                            var paymentForm = paymentFormsRepository.GetById(docKind.PaymentMethodId.GetValueOrDefault());
                            if (paymentForm != null)
                            {
                                doc.PaymentFormClientId.Value = paymentForm.Klient.GetValueOrDefault();
                            }
                        }
                    }
                }

                // Second source: the current user's default registry and default payment form.
                if (!doc.PayRegistryId.IsChanged)
                {
                    int? defaultRegId = cashRegistryRepository.GetDefaultRegistry(loginService.CurrentUser.Id);
                    var registry = paymentRegistries.FirstOrDefault(x => x.Id == defaultRegId);
                    if (HasPermissionToPayRegistry(registry))
                    {
                        doc.PayRegistryId.Value = paymentRegistryValidationService.DepartmentValidatedPaymentRegistryId(
                            defaultRegId.Value,
                            doc.DepartmentId.Value,
                            "Brak uprawnień do rejestru płatności zdefiniowanego jako domyślny dla użytkownika lub rejestr jest nieaktywny.");

                        int? defaultPaymentFormId = paymentFormsRepository.GetDefaultPaymentForm(loginService.CurrentUser.Id);
                        var paymentForm = paymentFormsRepository.GetById(defaultPaymentFormId.GetValueOrDefault());
                        if (paymentForm != null)
                        {
                            doc.PaymentFormClientId.Value = paymentForm.Klient.GetValueOrDefault();
                        }
                    }
                }

                // Third source: the default registry of the document's department, used only if
                // the department is found.
                if (!doc.PayRegistryId.IsChanged)
                {
                    Department department = departmentRepository.GetById(doc.DepartmentId.Value);
                    if (department != null)
                    {
                        var registry = paymentRegistries.FirstOrDefault(x => x.Id == department.PaymentRegisterId);

                        if (HasPermissionToPayRegistry(registry))
                        {
                            doc.PayRegistryId.Value = paymentRegistryValidationService.DepartmentValidatedPaymentRegistryId(
                                department.PaymentRegisterId.GetValueOrDefault(),
                                doc.DepartmentId.Value,
                                "Brak uprawnień do rejestru płatności zdefiniowanego jako domyślny dla działu handlowego lub rejestr jest nieaktywny.");
                            // The department's payment form is applied only when the validated
                            // registry id is not -1.
                            if (doc.PayRegistryId.Value != -1)
                            {
                                var paymentForm = paymentFormsRepository.GetById(department.PaymentFormId.GetValueOrDefault());
                                if (paymentForm != null)
                                {
                                    doc.PaymentFormClientId.Value = paymentForm.Klient.GetValueOrDefault();
                                }
                            }
                        }
                    }
                }
            }
            // Runs on every path, including when all defaults were skipped, so a new document is
            // always marked modified.
            doc.SetModified();
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }


        /// <summary>
        /// Maps registry type 0, 1 and 2 to its own permission id and returns that permission's
        /// access. A null registry, any other type, or a permission absent from the returned data
        /// all give false. Permission data is fetched again on each call.
        /// </summary>
        private bool HasPermissionToPayRegistry(CashRegistry registry)
        {
            if (registry != null)
            {
                string cashPermId = "HMF2281";
                string bankPermId = "HMF2282";
                string otherPermId = "HMF2283";

                var perms = permissionsService.GetPermissionsData(new List<string> { cashPermId, bankPermId, otherPermId });

                return
                    registry.RegistryType == 0 && (perms.FirstOrDefault(x => x.Id == cashPermId)?.Access ?? false)
                    || registry.RegistryType == 1 && (perms.FirstOrDefault(x => x.Id == bankPermId)?.Access ?? false)
                    || registry.RegistryType == 2 && (perms.FirstOrDefault(x => x.Id == otherPermId)?.Access ?? false);
            }
            return false;
        }

        /// <summary>
        /// Adds only the type check; validation itself is the base class's.
        /// </summary>
        protected override OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is TradeBaseDocument doc)
            {
                return base.ExecuteValidate(operationArgs, doc);
            }
            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// Offers the two clear operations only for the root paths of the four listed document
        /// types; every other path gets the base operations alone, merged with an empty list.
        /// </summary>
        public override IList<DataOperation> GetOperations(string dataXPath)
        {
            IList<DataOperation> baseResult = base.GetOperations(dataXPath);
            var list = new List<DataOperation>();


            if (dataXPath == XPathExtensions.JoinWithRoot("ForeignOrderDocument")
                || dataXPath == XPathExtensions.JoinWithRoot("SaleDocument")
                || dataXPath == XPathExtensions.JoinWithRoot("PurchaseDocument")
                || dataXPath == XPathExtensions.JoinWithRoot("OfferDocument"))
            {
                list.AddRange(new DataOperation[]
                {
                    new DataOperation(dataXPath, "ClearReceiverId", "BuildIn"),
                    new DataOperation(dataXPath, "ClearNonPayerContractorId", "BuildIn")
                });
            }
            return Merge(baseResult, list);
        }
    }
}
