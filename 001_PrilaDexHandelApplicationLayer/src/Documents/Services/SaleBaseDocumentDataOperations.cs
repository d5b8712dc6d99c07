/*
 * Adds the sale-specific layer of document data operations: it decides whether an operation may
 * run, runs it, and reacts to field changes on sale documents. Each entry point asks the trade
 * base class first and handles an operation only when the base returns null. Dependencies come
 * from one resolver in the constructor and are kept in read-only fields that the handlers share.
 * Most handlers get a document from the operation arguments, check that it is a SaleBaseDocument,
 * change it through the calculation and business services, and return it through
 * metadataDTOFactory.GetResult. GetOperations declares which operation names are offered on the
 * foreign order, offer and sale document paths and their position lists.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    using System.Collections.Generic;

    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Common.Metadata.API.Enums;
    using PrilaDex.Common.Metadata.API.Extensions;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    using PrilaDex.Handel.ApplicationLayer.Interfaces;
    using PrilaDex.Handel.ApplicationLayer.Profitability.Services;
    using PrilaDex.Handel.BusinessLayer.DTO;
    using PrilaDex.Handel.BusinessLayer.Entities;
    using PrilaDex.Handel.BusinessLayer.Enums;
    using PrilaDex.Handel.Interfaces;
    using PrilaDex.Handel.Interfaces.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.Services;
    using PrilaDex.Handel.Interfaces.Repositories.Pricing;
    using PrilaDex.Handel.Interfaces.Services.Contractors;
    using PrilaDex.Handel.Interfaces.Services.Documents;
    using PrilaDex.Handel.BusinessLayer.Enums;
    using PrilaDex.Subjects.Interfaces.Contractors.DTO;
    using Contractor = PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor;
    using OfferDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.OfferDocument;
    using OperationImplementationType = PrilaDex.Common.Metadata.API.DTO.DataOperations.Execution;
    using PriceType = PrilaDex.Handel.BusinessLayer.Enums.PriceKind;
    using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;
    using ProfitabilityDataDTO = PrilaDex.Handel.Interfaces.Repositories.Products.DataFilters.ProfitabilityDataDTO;

    /// <summary>
    /// Serwis operacji związany z BaseDocumentDataOperationsService.
    /// </summary>
    public abstract class SaleBaseDocumentDataOperations : TradeBaseDocumentDataOperations
    {
        /// <summary>
        /// Udostępnia metody dostępu do cenników sprzedaży.
        /// </summary>
        protected readonly ISellingPriceTypesRepository sellingPriceTypesRepository;

        /// <summary>
        /// Udostępnia metody dostępu do form płatności.
        /// </summary>
        protected readonly PrilaDex.Handel.Core.Interfaces.Repositories.Contractors.IPaymentFormRepository paymentFormRepository;

        /// <summary>
        /// Udostępnia metody do konstruowania instancji nowych usług aplikacyjnych
        /// </summary>
        protected readonly PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory;

        /// <summary>
        /// Udostępnia metody obsługujące wyświetlanie komunikatów.
        /// </summary>
        protected readonly IPopupUIService popupUIService;

        /// <summary>
        /// Udostępnia operacje dotyczące wyliczenia wartości pozycji dokumentu.
        /// </summary>
        protected readonly ISalePositionCalculationService positionCalculationService;

        /// <summary>
        /// Udostępnia operacje związane z obsługą tabeli dokumentu.
        /// </summary>
        protected readonly IGridItemsService gridItemsService;

        /// <summary>
        /// Udostępnia metody dla dokumentów magazynowych sprzedaży.
        /// </summary>
        protected readonly ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService;

        /// <summary>
        /// Udostępnia metody operacji dla typów dokumentu.
        /// </summary>
        protected readonly IDocumentTypeService documentTypeService;

        /// <summary>
        /// Udostępnia metody do operacji związanych z drukowniem dokumentu.
        /// </summary>
        protected readonly IPublishDocDataOperationService publishDocDataOperationService;

        /// <summary>
        /// Udostepnia metody operacji na pozycjach dokumentu obcego
        /// </summary>
        protected readonly IForeignOrderPositionService foreignOrderPositionService;

        /// <summary>
        /// Udostępnia metody związane z warunkowym zatwierdzaniem dokumentu sprzedaży
        /// </summary>
        protected readonly ISaleDocumentConditionalConfirmationService saleDocumentConditionalConfirmationService;

        /// <summary>
        /// Udostepnia operacje przeliczania dokumentu sprzedaży po zmianie VAT na pozycjach
        /// </summary>
        protected readonly IVatCalculationService _vatCalculationService;

        /// <summary>
        /// Builds document instances from operation arguments; CreateInstance and ShowProfitability
        /// use it so they do not read the document through CreateDocument.
        /// </summary>
        protected readonly IDocumentAllocator _documentAllocator;
        /// <summary>
        /// Opens the profitability window for the list of position data that ShowProfitability
        /// assembles.
        /// </summary>
        protected readonly ProfitabilityDataOperationsService _profitabilityDataOperationsService;
        /// <summary>
        /// Read in BeforeContractorChange to take the contractor's discount from the cache rather
        /// than from the contractor object passed in.
        /// </summary>
        protected readonly IContractorCacheService _contractorCacheService;

        /// <summary>
        /// Inicjuje nową instancję klasy <see cref="SaleBaseDocumentDataOperations"/>.
        /// </summary>
        /// <param name="resolver">
        /// jawne logiki biznesowe udostępniające metodę rozwiązywania zależności wtrzykniętych przez konteiner Unity.
        /// </param>
        public SaleBaseDocumentDataOperations(ISaleBaseDocumentDataOperationsResolver resolver)
            : base(resolver.BaseResolver)
        {
            // The base constructor has already run with resolver.BaseResolver, so inherited
            // members are set before these sale-specific fields are copied from the same resolver.
            sellingPriceTypesRepository     = resolver.SellingPriceTypesRepository;
            paymentFormRepository           = resolver.PaymentFormRepository;
            serviceFactory                  = resolver.ServiceFactory;
            popupUIService                  = resolver.PopupUIService;
            positionCalculationService      = resolver.PositionCalculationService;
            gridItemsService                = resolver.GridItemsService;
            saleBaseDocumentBusinessService = resolver.SaleBaseDocumentBusinessService;
            documentTypeService             = resolver.DocumentTypeService;
            publishDocDataOperationService  = resolver.PublishDocDataOperationService;
            foreignOrderPositionService     = resolver.ForeignOrderPositionService;
            saleDocumentConditionalConfirmationService = resolver.SaleDocumentConditionalConfirmationService;
            _vatCalculationService          = resolver.VatCalculationService;
            _documentAllocator              = resolver.DocumentAllocator;
            _profitabilityDataOperationsService = resolver.ProfitabilityDataOperationsService;
            _contractorCacheService         = resolver.ContractorCacheService;
        }

        /// <summary>
        /// The base class is asked first, and any non-null answer from it wins, so an operation the
        /// base knows cannot be redefined here. Names not listed below return null, the same signal
        /// this method reads from the base.
        /// </summary>
        protected override OperationResult CanExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            var baseBaseResult = base.CanExecuteOperation_(operationArgs);
            if (baseBaseResult != null)
            {
                return baseBaseResult;
            }

            switch (operationArgs.OperationName)
            {
                case "ChangeDiscount":
                case "PositionCorrection":
                case "AddItemsFromCardIndex":
                case "AddItemsFromClipboard":
                    //edytowalne tylko dokumenty w trybie edycji.
                    return IsEditMode(operationArgs);

                // The document has to be created to answer this, because the rule depends on its
                // issued state and base type as well as on edit mode.
                case "TotalReturn":
                case "PartialReturn":
                    return CanEvaluateTotalReturn(operationArgs);
                
                // These are always allowed, whatever the mode; removal is still guarded in
                // ExecuteOperation_ by a confirmation and a business check.
                case "RemoveItemsFromList":
                case "CopyItemsToClipboard":
                    return new OperationResult(operationArgs, true);

                // Depends on edit mode and, in edit mode, on the issued flag of a freshly created
                // document.
                case "ShowProfitability":
                    return CanShowProfitability(operationArgs);

                case "AddItemToList":
                    // The path must match the sale document's Attachments list exactly to be
                    // allowed outside edit mode. Any other path, such as the positions list, still
                    // requires edit mode.
                    if (operationArgs.DataXPath.Equals(XPathExtensions.JoinWithRoot(nameof(SaleDocument), nameof(SaleDocument.Attachments))))
                    {
                        return Result.CanExecute(operationArgs);
                    }
                    else
                    {
                        return IsEditMode(operationArgs);
                    }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Mirrors CanExecuteOperation_: a non-null base result is returned unchanged, and names
        /// this class does not handle return null.
        /// </summary>
        protected override OperationResult ExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            var baseBaseResult = base.ExecuteOperation_(operationArgs);
            if (baseBaseResult != null)
            {
                return baseBaseResult;
            }

            switch (operationArgs.OperationName)
            {
                case "ChangeDiscount":
                    return this.ExecuteChangeDiscount(operationArgs);

                case "RemoveItemsFromList":
                    // The two checks run in this order: the user's confirmation first, then the
                    // business rule. If either fails, the operation chain is broken and no item is
                    // removed. The error popup appears only when the business rule refuses.
                    if (!saleDocumentConditionalConfirmationService.ConfirmRemovingPosition(operationArgs))
                    {
                        return Result.BreakOperations<SaleBaseDocument>(operationArgs);
                    }

                    if (!saleDocumentConditionalConfirmationService.CanRemoveDocumentPosition(operationArgs))
                    {
                        popupUIService.ShowError("Nie można usunąć pozycji rozliczonej fakturą sprzedaży");
                        return Result.BreakOperations<SaleBaseDocument>(operationArgs);
                    }

                    return gridItemsService.RemoveSelectedItems(operationArgs);

                case "AddItemToList":
                    return ExecuteAddItemToList(operationArgs);

                case "AddItemsFromCardIndex":
                case "AddItemsFromClipboard":
                case "CopyItemsToClipboard":
                    // All three are passed to the shared position handler of the base class and
                    // are not processed here.
                    return ForwardDocumentPositionsOperation(operationArgs);

                case "ShowProfitability":
                    return ShowProfitability(operationArgs);

                // These succeed with a plain OK result and no change to the document.
                case "PartialReturn":
                case "PositionCorrection":
                case "TotalReturn":
                    return Result.Ok(operationArgs);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Only sale documents reach the base validation; any other document type gets the
        /// invalid-document-type result.
        /// </summary>
        protected override OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is SaleBaseDocument)
            {
                return base.ExecuteValidate(operationArgs, document);
            }

            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// Określa, czy można uruchomić operację wprowadzenia korekty do zakupu ilościowo-wartościowo podanego w parametrze operationArgs
        /// </summary>
        /// <param name="operationArgs">
        /// Argumenty operacji.
        /// </param>
        /// <returns>
        /// Wynik sprawdzania wykonywalności operacji
        /// </returns>
        private OperationResult CanEvaluateTotalReturn(ExecuteOperationArgs operationArgs)
        {
            // Reads edit mode and creates the document here, then hands both to the virtual
            // overload, so a subclass can change the rule without rebuilding the document.
            var editMode = this.EditMode(operationArgs);
            var document = this.CreateDocument(operationArgs);

            return this.CanEvaluateTotalReturn(operationArgs, editMode, document);
        }

        /// <summary>
        /// Określa, czy można uruchomić operację wprowadzenia korekty do zakupu ilościowo-wartościowo podanego w parametrze operationArgs
        /// </summary>
        /// <param name="operationArgs">
        /// Argumenty operacji.
        /// </param>
        /// <param name="editMode">
        /// Określa, czy dokument jest edytowany
        /// </param>
        /// <param name="document">
        /// Dokument
        /// </param>
        /// <returns>
        /// Wynik sprawdzania wykonywalności operacji
        /// </returns>
        protected virtual OperationResult CanEvaluateTotalReturn(
            ExecuteOperationArgs operationArgs,
            bool editMode,
            BaseDocument document)
        {
            // All three conditions must hold: the document is in edit mode, it is not issued, and
            // documentTypeService counts its base type as a correction type. For example, an
            // issued document in edit mode gives false.
            return new OperationResult(
                operationArgs,
                editMode && !document.IsIssued.Value && this.documentTypeService.IsCorrectionDocType((int)document.BaseType.Value));
        }

        /// <summary>
        /// Wykonuje operację zmiany rabatu dla pozycji zaznaczonych w tabeli dokumentu.
        /// </summary>
        /// <param name="operationArgs">
        /// Argumenty operacji
        /// </param>
        /// <returns>
        /// Argumenty operacji
        /// </returns>
        private OperationResult ExecuteChangeDiscount(ExecuteOperationArgs operationArgs)
        {
            // Creates the document from the arguments and passes it to the virtual overload, which
            // a subclass can override.
            var document = this.CreateDocument(operationArgs);
            return this.ExecuteChangeDiscount(operationArgs, document);
        }

        /// <summary>
        /// Wykonuje operację zmiany rabatu dla pozycji zaznaczonych w tabeli dokumentu.
        /// </summary>
        /// <param name="operationArgs">
        /// Argumenty operacji
        /// </param>
        /// <param name="document">
        /// Dokument
        /// </param>
        /// <returns>
        /// Argumenty operacji
        /// </returns>
        protected virtual OperationResult ExecuteChangeDiscount(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            // Non-sale documents stop here with the invalid-document-type result.
            if (document is SaleBaseDocument doc)
            {
                return this.ExecuteChangeDiscount_(operationArgs, doc);
            }

            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// Wykonuje operację zmiany rabatu dla pozycji zaznaczonych w tabeli dokumentu.
        /// </summary>
        /// <param name="operationArgs">
        /// Argumenty operacji
        /// </param>
        /// <param name="doc">
        /// Dokument
        /// </param>
        /// <returns>
        /// Argumenty operacji
        /// </returns>
        private OperationResult ExecuteChangeDiscount_(ExecuteOperationArgs operationArgs, SaleBaseDocument doc)
        {
            // The selected rows are expected as a List<int> under the SelectedItems parameter.
            // With an empty list no dialog appears and the document is returned unchanged.
            var selectedItems = (List<int>)operationArgs.OperationParams[SelectedItemsParamsNames.SelectedItems];

            if (selectedItems.Count > 0)
            {
                // The dialog starts with a discount of 0 of the Net kind and with the sum of the
                // selected positions' values taken from the price list. The same sum is sent back
                // in the request, so the discount is applied against the value shown to the user.
                var changeDiscountData = this.metadataDTOFactory.Create<ChangeDiscount>(nameof(ChangeDiscount), true);
                changeDiscountData.Discount.Value = decimal.Zero;
                changeDiscountData.DiscountKind.Value = (int)DiscountKind.Net;
                changeDiscountData.SelectedPositionsValueSum.Value = this.positionCalculationService.GetSelectedPositionsValueSumFromPriceList(selectedItems, doc);

                // The ChangeDiscountDataOperationsService instance built by the factory handles
                // operations inside the dialog.
                var callDataOperationsService = (ChangeDiscountDataOperationsService)this.serviceFactory.ConstructService(typeof(ChangeDiscountDataOperationsService));
                var messageData = new PopupServiceArgs
                {
                    DataMetadata = this.dataMetadataService.GetDataMetadataXml(nameof(ChangeDiscount)),
                    UiMetadata = this.uIMetadataRepository.GetUIMetadata(nameof(ChangeDiscount)),
                    InitialData = changeDiscountData.Xml,
                    PossibleButtons = PrilaDex.Common.Interfaces.PossibleResults.OKCancel,
                    DataOperationsService = callDataOperationsService,
                };

                var messageParams = new PopupServicePresentationArgs
                {
                    Title = "Zmiana rabatu",
                    Width = 280,
                    Height = 60,
                    WindowType = WindowType.Modal,
                    IsSingleInstanceWindow = false
                };

                // The modal dialog offers OK and Cancel, and only OK applies the discount.
                // Cancelling leaves every position as it was.
                var serviceResult = this.popupUIService.Show(messageData, messageParams);
                if (serviceResult.OperationResult == PrilaDex.Common.Interfaces.MessageResult.OK)
                {
                    // The dialog's result XML replaces the DTO content, so Discount and
                    // DiscountKind now hold what the user entered. DiscountKind is stored as an
                    // int and cast through short to the enum.
                    changeDiscountData.Xml = serviceResult.ResultData;
                    var setDiscountRequest = new SetDiscountRequest()
                    {
                        DiscountKind = (DiscountKind)(short)changeDiscountData.DiscountKind.Value,
                        Document = doc,
                        DiscountValue = changeDiscountData.Discount.Value,
                        FieldPath = string.Empty,
                        SelectedPositions = selectedItems,
                        SelectedPositionsValueSum = changeDiscountData.SelectedPositionsValueSum.Value,
                    };

                    this.positionCalculationService.SetSelectedPositionsDiscount(setDiscountRequest);
                }
            }

            // The document is returned whether or not a discount was applied.
            return this.metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// The base value-changed handler runs first on the same document, then the sale-specific
        /// one, and both results are merged.
        /// </summary>
        protected override OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is SaleBaseDocument doc)
            {
                var baseResult = base.ExecuteValueChanged(operationArgs, document);
                var result = this.ExecuteValueChanged_(operationArgs, doc);
                return Merge(baseResult, result);
            }

            return InvalidDocumentTypeError(operationArgs);
        }

        private OperationResult ExecuteValueChanged_(ExecuteOperationArgs operationArgs, SaleBaseDocument doc)
        {
            ExecuteEventOperationParams eventParams = null;
            // The event parameters are read only when present; the checks below take FieldName and
            // FieldPath from them.
            if (operationArgs.OperationParams.ContainsKey(OperationConstants.Params.EventParams))
            {
                eventParams = operationArgs.OperationParams[OperationConstants.Params.EventParams] as ExecuteEventOperationParams;
            }

            // A price type change is matched by element name against FieldName, while the checks
            // further down compare FieldPath through IsField.
            if (doc.PriceTypeId.ElementName == eventParams.FieldName)
            {
                // A stored value of -1 is replaced by 0 before the new price type is looked up and
                // the positions are recalculated.
                if (doc.PriceTypeId.Value == -1)
                {
                    doc.PriceTypeId.Value = 0;
                }

                // The new price type is found by the event's new value. If found, PriceKind
                // follows its gross flag but yields to document rules: a gross type on a document
                // that must be net still gives Net. If not found, PriceKind is left as it was.
                var sellingPriceType = this.sellingPriceTypesRepository.GetById((int)eventParams.NewValue);
                if (sellingPriceType is not null)
                {
                    doc.PriceKind.Value = sellingPriceType.IsGross ? this.SetGrossIfAllowed(doc) : this.SetNetIfAllowed(doc);
                }

                // Positions are recalculated even when the lookup found nothing. The old price
                // type id from the event is passed so the calculation can compare the old and new
                // types.
                this.salePositionCalculationService.ExecutePositionsRecalculate(new PositionsRecalculateRequest()
                {
                    FieldPath = eventParams.FieldPath,
                    Document = doc,
                    Calculation = RecalculateVariant.PriceTypeChanged,
                    DocumentPriceTypeIdOld = (int)eventParams.OldValue,
                });
            }

            // A payment registry change is handed to the business service along with the event
            // parameters.
            if (doc.PayRegistryId.IsField(eventParams.FieldPath))
            {
                this.saleBaseDocumentBusinessService.PayRegistryIdValueChanged(operationArgs, eventParams, doc);
            }

            // Decides which date drives the payment deadline: the issue date when true, otherwise
            // the operation date.
            bool docPaymentDeadlineBasedOnIssueDate = this.saleBaseDocumentBusinessService.IsPaymentDeadlineBasedOnIssueDate(doc);

            // The deadline is recomputed when the payment form, contractor or contractor NIP
            // changes, or when the date it is based on changes. For example, if the deadline is
            // based on the issue date, editing OperationDate does not recompute it.
            if ((doc.PaymentFormClientId.IsField(eventParams.FieldPath) ||
                doc.IssueDate.IsField(eventParams.FieldPath) && docPaymentDeadlineBasedOnIssueDate ||
                (doc.OperationDate.IsField(eventParams.FieldPath) && !docPaymentDeadlineBasedOnIssueDate)) ||
                (doc.ContractorId.IsField(eventParams.FieldPath) ||
                doc.ContractorData.NIP.IsField(eventParams.FieldPath)))
            {
                this.SetPymentDeadline(doc);
            }

            // Department changes are ignored on bonus correction documents.
            if (doc.DepartmentId.IsField(eventParams.FieldPath) && !doc.IsBonusCorrection.Value)
            {
                this.ExecuteDepartmentIdValueChanged(operationArgs, doc);
            }

            // Changing the VAT calculation method recomputes the net, VAT and gross values of the
            // whole document.
            if(doc.CalculateVatMethod.IsField(eventParams.FieldPath))
            {
                this._vatCalculationService.CalculateNetVatGrossValues(doc);
            }

            return this.metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Copies contractor defaults onto the document: the price type when non-zero, the price
        /// kind from SaleKindId when non-zero, and the discount from the cache. A null contractor
        /// only resets the discount to zero and keeps the price fields. ContractorId is marked
        /// modified in both cases.
        /// </summary>
        protected override void BeforeContractorChange(Contractor contractor, BaseDocument baseDoc)
        {
            var doc = baseDoc as SaleBaseDocument;

            if (contractor != null)
            {
                if (contractor.PriceTypeId.GetValueOrDefault() != 0)
                {
                    doc.PriceTypeId.Value = contractor.PriceTypeId.Value;
                }

                if (contractor.SaleKindId.GetValueOrDefault() != 0)
                {
                    // On a SaleDocument, document rules that force gross or net win over the
                    // contractor's sale kind. Other sale documents take the contractor's value
                    // directly.
                    if (doc is SaleDocument)
                    {
                        if (doc.MustPriceKindBeGross())
                        {
                            doc.PriceKind.Value = (int)PriceType.Gross;
                        }
                        else if (doc.MustPriceKindBeNet())
                        {
                            doc.PriceKind.Value = (int)PriceType.Net;
                        }
                        else
                        {
                            doc.PriceKind.Value = contractor.SaleKindId.Value;
                        }
                    }
                    else
                    {
                        doc.PriceKind.Value = contractor.SaleKindId.Value;
                    }
                }

                // A missing cache entry or a null Discount gives 0. The cached double is converted
                // to decimal.
                var cacheContractor = _contractorCacheService.GetContractor(contractor.Id);
                doc.Discount.Value = (decimal)(cacheContractor?.Discount ?? 0d);
            }
            else
            {
                doc.Discount.Value = decimal.Zero;
            }

            doc.ContractorId.SetModified();
        }

        /// <summary>
        /// Returns Net unless the document must be gross, so a requested Net never breaks that
        /// rule.
        /// </summary>
        private int SetNetIfAllowed(SaleBaseDocument doc)
        {
            if (doc.MustPriceKindBeGross())
            {
                return (int)PriceType.Gross;
            }
            else
            {
                return (int)PriceType.Net;
            }
        }

        /// <summary>
        /// The mirror of SetNetIfAllowed: returns Gross unless the document must be net.
        /// </summary>
        private int SetGrossIfAllowed(SaleBaseDocument doc)
        {
            if (doc.MustPriceKindBeNet())
            {
                return (int)PriceType.Net;
            }
            else
            {
                return (int)PriceType.Gross;
            }
        }

        /// <summary>
        /// The single place where the deadline is set; it is called after relevant field changes
        /// and at the end of UpdatePriceType.
        /// </summary>
        private void SetPymentDeadline(SaleBaseDocument doc)
        {
            this.saleBaseDocumentBusinessService.SetPaymentDeadline(doc);
        }

        /// <summary>
        /// Positions are recalculated with the contractor's discount only when there are positions
        /// and the user answers Yes. The payment registry is checked against the new department in
        /// every case. If the user lacks rights or the registry is inactive, the validation service
        /// receives the given message.
        /// </summary>
        private void ExecuteDepartmentIdValueChanged(ExecuteOperationArgs operationArgs, SaleBaseDocument document)
        {
            if (document.DocumentPositions.Count > 0
                && this.ael.ShowQuestion("Czy przeliczyć ceny w pozycjach na podstawie cenników i rabatów obowiązujących w wybranym dziale ?") == PrilaDex.Common.Interfaces.MessageResult.Yes)
            {
                var contractorDiscount = this.salePositionCalculationService.GetContractorDiscount(document.ContractorId.Value);
                var eventParams = operationArgs.GetParam<ExecuteEventOperationParams>(OperationConstants.Params.EventParams);
                var fieldPath = eventParams?.FieldPath ?? string.Empty;
                this.salePositionCalculationService.ExecutePositionsRecalculate(new PositionsRecalculateRequest() { FieldPath = fieldPath, Document = document, Calculation = RecalculateVariant.DepartmentChange, NewDiscount = contractorDiscount });
            }

            document.PayRegistryId.Value = this.paymentRegistryValidationService.DepartmentValidatedPaymentRegistryId(
                document.PayRegistryId.Value,
                document.DepartmentId.Value,
                "Brak uprawnień do rejestru płatności wybranego działu handlowego lub rejestr jest nieaktywny.");
        }

        /// <summary>
        /// The base new-document handling runs first, then the price type and price kind defaults
        /// are filled in, and the two results are merged.
        /// </summary>
        protected override OperationResult ExecuteNew(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is SaleBaseDocument doc)
            {
                var baseResult = base.ExecuteNew(operationArgs, doc);
                var result = this.UpdatePriceType(operationArgs, doc);
                return Merge(baseResult, result);
            }

            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// Sources are tried in order: the document kind, then the work parameters, then price type
        /// 1, then the price type's gross flag. The document-type overrides come last, so they win
        /// over every earlier choice.
        /// </summary>
        protected virtual OperationResult UpdatePriceType(ExecuteOperationArgs operationArgs, SaleBaseDocument doc)
        {
            var dk = (SaleBaseDocumentKind)this.GetDocumentKind(doc);
            var docType = this.documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value);

            if (dk != null)
            {
                // A kind without a price type gives 0, which makes the work parameter fallback
                // below apply.
                doc.PriceTypeId.Value = dk.PriceTypeId ?? 0;
                if (doc is SaleDocument sDoc)
                {
                    // A fiscalized sale document that is not a fiscal receipt, or one whose rules
                    // require gross, is set to Gross; otherwise it takes the kind's price kind.
                    if ((sDoc.FiscalizationState.Value != 0 && docType.Type != DocumentTypeEnum.ParagonFiskalny)
                        || doc.MustPriceKindBeGross())
                    {
                        doc.PriceKind.Value = (int)PriceType.Gross;
                    }
                    else
                    {
                        doc.PriceKind.Value = (int)dk.PriceKind;
                    }
                }
                else
                {
                    doc.PriceKind.Value = (int)dk.PriceKind;
                }
            }

            // With no positive price type yet, the receipt or document price type from the work
            // parameters is used. PriceKind is set only if still 0, to Item2 + 1; for example,
            // Item2 of 0 gives 1.
            if (doc.PriceTypeId.Value <= 0)
            {
                var pt = docType.Type == DocumentTypeEnum.ParagonFiskalny
                        ? this.workParametersRepository.ReceiptPriceType()
                        : this.workParametersRepository.DocumentPriceType();

                doc.PriceTypeId.Value = pt.Item1;
                if (doc.PriceKind.Value == 0)
                {
                    doc.PriceKind.Value = pt.Item2 + 1;
                }
            }

            // Only non-receipt documents fall back to price type 1; a receipt may keep a value of
            // 0 or less here.
            if (doc.PriceTypeId.Value <= 0 && docType.Type != DocumentTypeEnum.ParagonFiskalny)
            {
                doc.PriceTypeId.Value = 1;
            }

            // If the price kind is still unset, it follows the price type's gross flag, and a
            // missing price type counts as gross.
            if (doc.PriceKind.Value == 0)
            {
                var priceType = this.sellingPriceTypesRepository.GetById(doc.PriceTypeId.Value);
                doc.PriceKind.Value = priceType == null || priceType.IsGross ? (int)PriceType.Gross : (int)PriceType.Net;
            }

            // These per-type settings run last, so they replace any price kind chosen above for
            // the listed types.
            switch (docType.Type)
            {
                case DocumentTypeEnum.KorektaPTE:
                case DocumentTypeEnum.KorektaPTR:
                case DocumentTypeEnum.KorektaPTW:
                case DocumentTypeEnum.UsunięcieZDGE:
                    doc.PriceKind.Value = (int)PriceType.Net;
                    break;
                case DocumentTypeEnum.DodanieDoDGE:
                    doc.PriceKind.Value = (int)PriceType.Gross;
                    break;
                case DocumentTypeEnum.ParagonFiskalny:
                case DocumentTypeEnum.WydaniePZ:
                    // The receipt price type is read again. A positive id replaces both fields
                    // with the id and Item2 + 1. Otherwise only the kind is forced to Gross and
                    // the id is kept.
                    var receiptData = this.workParametersRepository.ReceiptPriceType();
                    if (receiptData.Item1 > 0)
                    {
                        doc.PriceTypeId.Value = receiptData.Item1;
                        doc.PriceKind.Value = receiptData.Item2 + 1;
                    }
                    else
                    {
                        doc.PriceKind.Value = (int)PriceType.Gross;
                    }

                    break;
            }

            // The deadline is set after the price settings, and the whole document is then marked
            // modified before the result is built.
            this.SetPymentDeadline(doc);
            doc.SetModified();
            return this.metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Builds a document through the allocator rather than through CreateDocument.
        /// </summary>
        private BaseDocument CreateInstance(ExecuteOperationArgs operationArgs)
        {
            return this._documentAllocator.Create<BaseDocument>(operationArgs);
        }
        /// <summary>
        /// Outside edit mode profitability can always be shown. In edit mode it is allowed only for
        /// a document that is not issued, and the document is built only in that case.
        /// </summary>
        private OperationResult CanShowProfitability(ExecuteOperationArgs operationArgs)
        {
            var result = !EditMode(operationArgs);

            if (!result)
            {
                var baseDocument = CreateInstance(operationArgs);

                //Tylko dokumenty nie wystawione
                result = !baseDocument.IsIssued.Value;
            }

            return new OperationResult(operationArgs, result);
        }

        private OperationResult ShowProfitability(ExecuteOperationArgs operationArgs)
        {
            // One data row is built per position, read as light items with
            // SaleBasePositionLight.Props. The document's currency code and exchange rate are
            // copied into every row, and ValueNetto takes the position's Value.
            var doc = this._documentAllocator.Create<SaleBaseDocument>(operationArgs);
            var list = new List<ProfitabilityDataDTO>();
            foreach (SaleBasePositionLight position in doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props))
            {
                var positionRef = new ProfitabilityDataDTO
                {
                    ProductId = position.ProductId,
                    ProductDescription = position.Description,
                    Quantity = position.Quantity,
                    ValueNetto = position.Value,
                    CurrencyCode = doc.Currency.Value,
                    CurrencyVale = doc.ExchangeRate.Value,
                    Price = position.Price,
                    OrdinalNumber = position.OrdinalNumber.Value,
                    UnitOfMeasurement = position.UnitOfMeasurement,
                    ConversionFactorUoM = position.ConversionFactorUoM
                };

                list.Add(positionRef);
            }

            // The window also gets the document number and issue date; a missing issue date
            // becomes the default DateTime.
            _profitabilityDataOperationsService.ShowProfitabilityWindow(list, doc.DocumentNumber.Value, doc.IssueDate.Value.GetValueOrDefault());

            return this.metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Two separate if/else chains run: the first matches the foreign order or offer root or
        /// their position lists, and the second matches the SaleDocument root or its position list.
        /// Paths must match the joined strings exactly, and a path matching none of them adds
        /// nothing.
        /// </summary>
        public override IList<DataOperation> GetOperations(string dataXPath)
        {
            var baseOperations = base.GetOperations(dataXPath);
            var operations = new List<DataOperation>();

            if (dataXPath == XPathExtensions.JoinWithRoot(ForeignOrderDocument.RootXPath)
                || dataXPath == XPathExtensions.JoinWithRoot(OfferDocument.RootXPath))
            {
                operations.AddRange(
                [
                    new DataOperation(dataXPath, "ValueChanged", OperationImplementationType.BuildIn)
                    {
                        // ValueChanged is declared one step above the base
                        // ValueChangedExecutionPriority so that it is ordered apart from the base
                        // entry.
                        ExecutionPriority = BaseDocumentDataOperationsServiceWithGUI.ValueChangedExecutionPriority+1
                    },
                    new DataOperation(dataXPath, "ChangeDiscount", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "AddItemToList", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "AddItemsFromCardIndex", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "AddItemsFromClipboard", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "CopyItemsToClipboard", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "ShowProfitability", new[] { OperationImplementationType.BuildIn, OperationImplementationType.WithUI })
                    {
                        // The record is updated before execution, and the operation needs both the
                        // built-in and the UI implementation.
                        UpdateRecordBeforeExecution = true
                    },
                ]);
            }
            else if (dataXPath == XPathExtensions.JoinWithRoot(ForeignOrderDocument.RootXPath, ForeignOrderDocument.DocumentPositionsXPathSegment)
                || dataXPath == XPathExtensions.JoinWithRoot(OfferDocument.RootXPath, OfferDocument.DocumentPositionsXPathSegment))
            {
                operations.AddRange(
                [
                    new DataOperation(dataXPath, "ChangeDiscount", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "RemoveItemsFromList", OperationImplementationType.BuildIn) {ExecutionPriority = 100},
                ]);
            }

            if (dataXPath == XPathExtensions.JoinWithRoot(nameof(SaleDocument)))
            {
                operations.AddRange(
                [
                    new DataOperation(dataXPath, "ValueChanged", OperationImplementationType.BuildIn)
                    {
                        ExecutionPriority = BaseDocumentDataOperationsServiceWithGUI.ValueChangedExecutionPriority+1
                    },
                    new DataOperation(dataXPath, "ChangeDiscount", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "PositionCorrection", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "ReturnOptions", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "TotalReturn", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "PartialReturn", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "AddItemToList", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "AddItemsFromCardIndex", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "AddItemsFromClipboard", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "CopyItemsToClipboard", OperationImplementationType.BuildIn),
                ]);
            }
            else if (dataXPath == XPathExtensions.JoinWithRoot(nameof(SaleDocument), SaleDocument.DocumentPositionsXPathSegment))
            {
                operations.AddRange(
                [
                    new DataOperation(dataXPath, "ChangeDiscount", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "PositionCorrection", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "ReturnOptions", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "TotalReturn", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "PartialReturn", OperationImplementationType.BuildIn),
                    new DataOperation(dataXPath, "RemoveItemsFromList", OperationImplementationType.BuildIn) {ExecutionPriority = 100},
                ]);
            }

            // The sale-specific operations are merged with those of the base for the same path.
            return this.Merge(baseOperations, operations);
        }
    }
}
