/*
 * Handles the data operations of offer documents for a metadata-driven UI: it creates new offers,
 * reacts to field changes, validates, issues and saves issued offers, and clears the contact
 * person. Requests come through CanExecuteOperation_ and ExecuteOperation_, which let the
 * SaleBaseDocumentDataOperations base class answer first and then dispatch the remaining operation
 * names to private handlers. Each handler builds an OfferDocument DTO from the operation arguments
 * through the metadata factory, changes it, and returns it as an OperationResult. Issuing runs a
 * number check, saves the document without validation, marks it issued in the repository and
 * records history in the background. GetOperations publishes which operations and priorities exist
 * for the offer root path.
 */
using PrilaDex.Common.Business.Interfaces.ContactPerson;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Validators.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Offers;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.History;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using OfferDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.OfferDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class OfferDocumentDataOperationsService : SaleBaseDocumentDataOperations
    {
        /// <summary>
        /// XPath of the offer root; GetOperations registers the offer-specific operations only for
        /// this path.
        /// </summary>
        private static readonly string OFFER_DOCUMENT_XPATH = PrilaDex.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot("OfferDocument");
        /// <summary>
        /// XPath of the offer positions; it is exposed through DataXPaths, but GetOperations adds
        /// nothing extra for it beyond the base operations.
        /// </summary>
        private static readonly string OFFER_POSITIONS_XPATH = PrilaDex.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot("OfferDocument", "DocumentPositions");

        /// <summary>
        /// Each dependency is wrapped in Lazy, so it is resolved only on the first access to .Value
        /// inside a handler.
        /// </summary>
        private readonly Lazy<IMetadataDTOFactory> _metadataDTOFactory;
        private readonly Lazy<INewDocumentDefaultDataService> _newDocumentCreator;
        private readonly Lazy<IOfferDocumentKindsRepository> _offerDocumentKindsRepository;
        private readonly Lazy<IOfferDocumentBusinessService> _offerDocumentBusinessService;
        private readonly Lazy<IContactPersonRepository> _contactPersonRepository;
        private readonly Lazy<IOfferValidatorService> _validatorService;
        private readonly Lazy<IOfferDocumentsRepository> _offerDocumentsRepository;
        private readonly Lazy<IDocumentNumberValidateService> _documentNumberValidateService;
        private readonly Lazy<IEntityHistoryService> _entityHistoryService;

        public OfferDocumentDataOperationsService(
            Lazy<IMetadataDTOFactory> metadataDTOFactory,
            Lazy<INewDocumentDefaultDataService> newDocumentCreator,
            Lazy<IOfferDocumentKindsRepository> offerDocumentKindsRepository,
            ISaleBaseDocumentDataOperationsResolver resolver,
            Lazy<IOfferDocumentBusinessService> offerDocumentBusinessService,
            Lazy<IContactPersonRepository> contactPersonRepository,
            Lazy<IOfferValidatorService> validatorService,
            Lazy<IOfferDocumentsRepository> offerDocumentsRepository,
            Lazy<IDocumentNumberValidateService> documentNumberValidateService,
            Lazy<IEntityHistoryService> entityHistoryService
            )
            : base(resolver)
        {
            // Only the resolver goes to the base class; every other dependency is kept here for
            // the offer-specific handlers.
            this._metadataDTOFactory = metadataDTOFactory;
            this._newDocumentCreator = newDocumentCreator;
            this._offerDocumentKindsRepository = offerDocumentKindsRepository;
            this._offerDocumentBusinessService = offerDocumentBusinessService;
            this._contactPersonRepository = contactPersonRepository;
            this._validatorService = validatorService;
            this._offerDocumentsRepository = offerDocumentsRepository;
            this._documentNumberValidateService = documentNumberValidateService;
            this._entityHistoryService = entityHistoryService;
        }

        protected override BaseDocument CreateDocument(ExecuteOperationArgs operationArgs)
        {
            return this.CreateOfferDocument(operationArgs);
        }

        private OfferDocument CreateOfferDocument(ExecuteOperationArgs operationArgs)
        {
            // Each handler calls this to get its own OfferDocument view of the data carried by
            // operationArgs.
            return this._metadataDTOFactory.Value.Create<OfferDocument>(operationArgs, true);
        }

        protected override OperationResult CanExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            // A non-null base result means the base class already decided this operation, so its
            // answer wins over the offer-specific switch.
            var baseResult = base.CanExecuteOperation_(operationArgs);

            if (baseResult != null)
            { return baseResult; }

            switch (operationArgs.OperationName)
            {
                case "ReadExt":
                    return Result.CanExecute(operationArgs);

                case "Issue":
                    return this.CanExecuteIssueDocument(operationArgs);

                case "Update":
                    return this.CanExecuteSaveIssuedDocument(operationArgs);

                case "ClearContactId":
                    return this.CanClearContactId(operationArgs);
            }

            // Names that neither the base class nor this switch know end in an error result rather
            // than an exception.
            return this.ExecuteOperationNotImplemented(operationArgs);
        }

        protected override OperationResult ExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            // Same order as in CanExecuteOperation_: base operations are handled first and only a
            // null result falls through to the offer handlers.
            var baseResult = base.ExecuteOperation_(operationArgs);

            if (baseResult != null)
            { return baseResult; }

            switch (operationArgs.OperationName)
            {
                case "ReadExt":
                    return this.ExecuteReadExt(operationArgs);

                case "Issue":
                    return this.ExecuteIssueDocument(operationArgs);

                case "Update":
                    return this.ExecuteSaveIssuedDocument(operationArgs);

                case "ClearContactId":
                    return this.ClearContactId(operationArgs);
            }

            return this.ExecuteOperationNotImplemented(operationArgs);
        }

        protected override OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            var document = this.CreateDocument(operationArgs);

            return this.ExecuteNew(operationArgs, document);
        }

        protected override OperationResult ExecuteNew(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            // Missing parameters fall back to fixed defaults: document type 0, kind 1, catalog and
            // department 3000, and 0 for contractor and contact, meaning none.
            var docTypeId = operationArgs.GetParam("DocumentTypeId", 0);
            var docKindId = operationArgs.GetParam<int?>("KindId") ?? 1;
            var docCatalogId = operationArgs.GetParam<int?>("CatalogId") ?? 3000;
            var docDepartmentId = operationArgs.GetParam<int?>("DepartmentId") ?? 3000;
            var docContractorId = operationArgs.GetParam<int?>("ContractorId") ?? 0;
            var docContactId = operationArgs.GetParam<int?>("ContactId") ?? 0;

            // The offer is built here from operationArgs, and this one is what gets filled and
            // passed on to the base ExecuteNew.
            var doc = this.CreateOfferDocument(operationArgs);
            this._newDocumentCreator.Value.Fill(doc, docTypeId, docKindId, docCatalogId, docDepartmentId);
            // ContactId takes precedence: when both ContactId and ContractorId are passed, only
            // the contact is set here and the contractor parameter is ignored.
            if (docContactId != 0)
            {
                doc.ContactId.SetValueWithValueChanged(docContactId, operationArgs);
            }
            else if (docContractorId != 0)
            {
                doc.ContractorId.SetValueWithValueChanged(docContractorId, operationArgs);
            }

            // The base result and the full metadata data of the new document are merged into one
            // result for the caller.
            var baseResult = base.ExecuteNew(operationArgs, doc);
            var metadataResult = this._metadataDTOFactory.Value.GetFullDataResult(doc, operationArgs);
            return Merge(baseResult, metadataResult);
        }

        private OperationResult CanExecuteIssueDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = this.CreateOfferDocument(operationArgs);
            // The null-conditional gives null when there are no operation parameters, and null
            // never equals true, so the check then fails.
            bool? isEdited = (bool?)operationArgs.OperationParams?["IsEdited"];

            var isIssued = doc.IsIssued.Value;

            // Issuing is allowed only while the document is being edited and is not yet issued;
            // for example IsEdited true and IsIssued false gives true, IsIssued true gives false.
            return new OperationResult(operationArgs, isEdited == true && !isIssued);
        }

        private OperationResult ExecuteIssueDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateOfferDocument(operationArgs);

            // The number check can ask the user; Cancel stops the issue, and Yes is later passed
            // to the repository as permission to issue over a blockade.
            var confirmResult = this._documentNumberValidateService.Value.ValidateAndAsk(operationArgs);

            if (confirmResult == MessageResult.Cancel)
            {
                return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
            }

            bool issueOverBlockade = (confirmResult == MessageResult.Yes);

            // The issued status is set on the DTO before saving, so the following update writes it
            // together with the rest of the data.
            this._offerDocumentBusinessService.Value.SetIssuedStatusForDocument(doc);

            // The save runs on a clone of the arguments without validation; if it fails, the
            // method returns before the repository marks anything as issued.
            var result = ((MetadataDTOWrapper)doc).ExecuteOperation("UpdateWithoutValidation", operationArgs.Clone());
            if (result.IsError)
            {
                return result;
            }

            try
            {
                // The document id and the current user id are passed to the repository along with
                // the blockade flag taken from the user's answer.
                this._offerDocumentsRepository.Value.SetOfferDocumentIssued((int)doc.Id.Value, this.loginService.CurrentUser.Id, issueOverBlockade);
            }
            catch (Exception e)
            {
                // Only a violation of the unique index on document number and issue state becomes
                // a user-facing message about a duplicate issued number; any other exception is
                // rethrown with its stack intact by the bare throw.
                if (e.Message.Contains("IDX_OfferDocuments_DocumentNumber_IsIssued"))
                {
                    var error = $"Nie można wystawić dokumentu z numerem kolejnym '{doc.DocumentNumber.Value}'.\n" +
                                $"Dokument o takim numerze został już wystawiony.\u00A0" +
                                $"\n\nPrzyczyną tego może być :\n" +
                                $"• ręczne nadanie takiego numeru wcześniej wystawianemu dokumentowi.\n" +
                                $"• niepoprawnie skonstruowany szablon serii tego dokumentu.";
                    return Result.Error(operationArgs, error);
                }

                throw;
            }

            // nie czekamy na rezultaty, historia podczas wystawiania dokumentu nie jest tak istotna.
            Task.Run(() => _entityHistoryService.Value.UpdateHistoryForExistingDocument<OfferDocument>((int)doc.Id.Value, null, ChangeHistoryModificationType.IssueDocument));

            // The DTO flag is set after the repository call succeeds, so the returned data shows
            // the document as issued.
            doc.IsIssued.Value = true;

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        private OperationResult CanExecuteSaveIssuedDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateOfferDocument(operationArgs);
            // Mirror of CanExecuteIssueDocument: saving through Update is allowed only while
            // editing an issued document, so for any one document at most one of Issue and Update
            // is offered.
            bool? isEdited = (bool?)operationArgs.OperationParams?["IsEdited"];

            bool isIssued = doc.IsIssued.Value;

            return new OperationResult(operationArgs, isEdited == true && isIssued);
        }

        private OperationResult ExecuteSaveIssuedDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = this.CreateOfferDocument(operationArgs);

            // Update is registered twice, at priorities 100 and -100; the 100 run only ensures
            // position guids and returns the whole XML, while any other priority falls to the
            // branch that records history.
            if ((int?)operationArgs.OperationParams?["ExecutionPriority"] == 100)
            {
                // Double check in case any positions was used without DataOperationsService
                BaseDocumentDataOperations.EnsurePositionGuids(doc);

                // We return all XML data, because there was non-automatic changes - for eg: added guids in positions.
                return new OperationResult(operationArgs, doc.MetadataService.GetXmlData());
            }
            else
            {
                // History compares against the originally loaded data; the XDocument is copied so
                // that later changes to the argument do not alter what history sees, and null is
                // passed when no original data exists.
                XDocument originalXml = null;
                if (operationArgs.GetParam("OriginalLoadedData") is XDocument originalMetadataData)
                {
                    originalXml = new XDocument(originalMetadataData);
                }

                Task.Run(() => _entityHistoryService.Value.UpdateHistoryForExistingDocument<OfferDocument>((int)doc.Id.Value, originalXml, ChangeHistoryModificationType.UpdateDocument));
            }

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        private OperationResult CanClearContactId(ExecuteOperationArgs operationArgs)
        {
            // Clearing the contact is offered whenever the document is in edit mode, whether or
            // not a contact is set.
            var editMode = this.EditMode(operationArgs);

            return new OperationResult(operationArgs, editMode);
        }

        private OperationResult ClearContactId(ExecuteOperationArgs operationArgs)
        {
            var doc = this.CreateOfferDocument(operationArgs);

            // Only the contact is cleared; the contractor stays as it was.
            doc.ContactId.Value = null;
            return this._metadataDTOFactory.Value.GetResult(doc, operationArgs);
        }

        protected override OperationResult CanEditIssuedDocument(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            // Always returns Ok, so for offers the base class never blocks editing of an issued
            // document through this check.
            return Result.Ok(operationArgs);
        }

        protected override OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is OfferDocument doc)
            {
                // Base value-change handling runs first, then the offer-specific handling, and
                // both results are merged; any other document type gets an invalid-type error.
                OperationResult result1 = base.ExecuteValueChanged(operationArgs, doc);

                OperationResult result2 = this.ExecuteValueChanged_(operationArgs, doc);

                return this.Merge(result1, result2);
            }

            return this.InvalidDocumentTypeError(operationArgs);
        }

        private OperationResult ExecuteValueChanged_(
            ExecuteOperationArgs operationArgs,
            OfferDocument doc)
        {
            // Used below as the replacement exchange rate when the current rate is zero or
            // negative.
            var receiveDateDay = 1;

            try
            {
                // Without EventParams there is no changed field to react to, so an empty result is
                // returned and the document is not touched.
                if (operationArgs.OperationParams.ContainsKey("EventParams"))
                {
                    var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;

                    // An issue-date change recalculates the expiration date; this check stands
                    // apart from the else-if chain below, so it runs in addition to any branch
                    // there.
                    if (doc.IssueDate.IsField(eventParams.FieldPath))
                    {
                        this._offerDocumentBusinessService.Value.SetExpirationDate(doc);
                    }

                    string path = eventParams.FieldPath;

                    // Only the first matching branch runs: a contractor address field refreshes
                    // the contractor full address, and the receiver address is checked only if the
                    // field was not a contractor one.
                    if (ShouldChangeFullAddress(doc.ContractorData.Address, path))
                    {
                        doc.ContractorData.Address.FullAddress.Value = doc.ContractorData.Address.GetFullAddress();
                    }
                    else if (ShouldChangeFullAddress(doc.ReceiverData.Address, path))
                    {
                        doc.ReceiverData.Address.FullAddress.Value = doc.ReceiverData.Address.GetFullAddress();
                    }
                    else if (doc.ContractorId.IsField(path))
                    {
                        this.ContractorIdChanged(doc);
                    }
                    else if (doc.ContactId.IsField(path))
                    {
                        this.ContactIdChanged(doc, operationArgs);
                    }
                    else if (doc.Currency.IsField(path) || doc.ExchangeRate.IsField(path))
                    {
                        // A rate of zero or less is replaced with 1 before recalculation; for
                        // example a rate of -2 becomes 1, while a rate of 4.3 is kept.
                        if (doc.ExchangeRate.Value <= 0)
                        {
                            doc.ExchangeRate.Value = receiveDateDay;
                        }

                        // The changed field path and its old value are passed on so the
                        // recalculation can work from the value before the change.
                        this.exchangeRateGetterAndSetterService.ReacalculateDocumentWithExchangeRate(doc, eventParams.FieldPath, eventParams.OldValue);
                    }

                    var result = this.metadataDTOFactory.GetResult(doc, operationArgs);
                    // For issued documents the result carries BlockUpdateOnValueChanged set to
                    // true, added after the result is built.
                    if (doc.IsIssued.Value)
                    {
                        result["BlockUpdateOnValueChanged"] = true;
                    }

                    return result;
                }

                return new OperationResult(operationArgs);
            }
            catch (Exception e)
            {
                // Any exception during change handling, including a null eventParams when
                // EventParams is not an ExecuteEventOperationParams, becomes an error message in
                // the result instead of propagating.
                return new OperationResult(operationArgs, e.Message, MessageSeverity.Error);
            }
        }

        /// <summary>
        /// Keeps the contact consistent with the contractor: the contact stays only if it belongs
        /// to the newly selected contractor.
        /// </summary>
        private void ContractorIdChanged(OfferDocument doc)
        {
            var docContactId = doc.ContactId.Value;
            if (docContactId.GetValueOrDefault() == 0)
            {
                // No contact selected - no need to validate
                return;
            }

            var docContractorId = doc.ContractorId.Value;
            if (docContractorId.GetValueOrDefault() == 0)
            {
                // contractor cleared - clear contact
                doc.ContactId.Value = null;
                return;
            }

            var contactContractorId = this._contactPersonRepository.Value.GetContractorId(docContactId.Value);
            // Example: contact 5 belongs to contractor 10 and the user picks contractor 12, so 12
            // differs from 10 and the contact is cleared; a contact with no contractor compares as
            // 0 and is cleared too.
            if (docContractorId.Value != contactContractorId.GetValueOrDefault())
            {
                // the newly selected contractor is not the same as the contractor selected for ContactId
                doc.ContactId.Value = null;
            }
        }

        private void ContactIdChanged(OfferDocument doc, ExecuteOperationArgs operationArgs)
        {
            var contactPersonRepo = this._contactPersonRepository.Value;

            // A null contact is looked up as id 0; the contractor is changed only when the lookup
            // returns one and it differs from the current contractor.
            int? contractorId = contactPersonRepo.GetContractorId(doc.ContactId.Value ?? 0);
            if (contractorId != null && doc.ContractorId.Value != contractorId)
            {
                // SetValueWithValueChanged is used instead of a plain assignment, the same setter
                // ExecuteNew uses, so the contractor change passes through value-change handling
                // rather than being written directly.
                doc.ContractorId.SetValueWithValueChanged(contractorId.Value, operationArgs);
            }
        }

        private OperationResult ExecuteReadExt(ExecuteOperationArgs operationArgs)
        {
            var doc = this.CreateOfferDocument(operationArgs);

            // Reading the extended data rebuilds the receiver full address from its parts before
            // the document is returned; the contractor address is not rebuilt here.
            doc.ReceiverData.Address.FullAddress.Value = doc.ReceiverData.Address.GetFullAddress();

            return this._metadataDTOFactory.Value.GetResult(doc, operationArgs);
        }

        protected override OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is OfferDocument doc)
            {
                // Base validation and the offer validator both run and their results are merged;
                // any other document type gets an invalid-type error.
                var result = base.ExecuteValidate(operationArgs, doc);

                var result2 = this.ExecuteValidate_(operationArgs, doc);

                return this.Merge(result, result2);
            }

            return this.InvalidDocumentTypeError(operationArgs);
        }

        private OperationResult ExecuteValidate_(ExecuteOperationArgs operationArgs, OfferDocument doc)
        {
            // The validator's return value is not used; the result is built from the document
            // afterwards by GetResult.
            this._validatorService.Value.Validate(doc);

            return this.metadataDTOFactory.GetResult(doc, operationArgs);
        }

        public OperationResult ExecuteOperationNotImplemented(Common.Metadata.API.DTO.ExecuteOperationArgs operationArgs)
        {
            // The error message names both the operation and the data XPath, so the caller can see
            // which pair is not supported.
            return new Common.Metadata.API.DTO.OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", PrilaDex.Common.Metadata.API.DTO.MessageSeverity.Error);
        }

        /// <summary>
        /// Creates a new array on every access, containing the offer root path and the positions
        /// path.
        /// </summary>
        public static IList<string> DataXPaths => new[] { OFFER_DOCUMENT_XPATH, OFFER_POSITIONS_XPATH };

        public override IList<DataOperation> GetOperations(string dataXPath)
        {
            var baseOperations = base.GetOperations(dataXPath);

            var operations = new List<DataOperation>();

            // Offer operations are added only for the offer root path; for the positions path and
            // any other path only the base operations are returned.
            if (dataXPath == OFFER_DOCUMENT_XPATH)
            {
                operations.AddRange(new[]
                    {
                        new DataOperation(dataXPath, "ValueChanged")
                        {
                            // Priority is set one above the base ValueChanged priority, which
                            // orders this offer ValueChanged relative to the base one.
                            ExecutionPriority = BaseDocumentDataOperationsServiceWithGUI.ValueChangedExecutionPriority+1
                        },
                        new DataOperation(dataXPath, "ReadExt"),
                        new DataOperation(dataXPath, "Issue")
                        {
                            UpdateRecordBeforeExecution = true
                        },
                        new DataOperation(dataXPath, "Update")
                        {
                            ExecutionPriority = 100
                        },
                        new DataOperation(dataXPath, "Update")
                        {
                            ExecutionPriority = -100
                        },
                        new DataOperation(dataXPath, "ClearContactId")
                    });
            }

            return Merge(baseOperations, operations);
        }

        protected override TradeBaseDocumentKind GetDocumentKind(BaseDocument doc)
        {
            // Loads the kind entity by the document's KindId and maps it to the trade
            // document-kind DTO the base class works with.
            PrilaDex.Handel.BusinessLayer.Entities.OfferDocumentKind kind = this._offerDocumentKindsRepository.Value.GetById(doc.KindId.Value);

            // short.Parse throws when the Marker is null, not numeric or outside the short range,
            // so every kind used by an offer must have a numeric marker.
            PrilaDex.Handel.Interfaces.DTO.OfferDocumentKind documentKind = new PrilaDex.Handel.Interfaces.DTO.OfferDocumentKind
            {
                Id = kind.Id,

                BaseType = kind.DocumentBaseType,
                DocumentTypeShortcut = kind.DocumentType,
                NumerationShortcut = kind.DocumentSeries,
                Tag = short.Parse(kind.Marker),
                DepartmentId = kind.DepartmentId,

                PriceKind = (short)kind.PriceKind
            };

            // Payment registry, payment form and price type are copied after the initializer,
            // under the DTO's own property names.
            documentKind.PaymentRegisterId = kind.PaymentRegistryId;
            documentKind.PaymentFormClientId = kind.PaymentFormId;
            documentKind.PriceTypeId = kind.PriceTypeId;

            return documentKind;
        }
    }
}
