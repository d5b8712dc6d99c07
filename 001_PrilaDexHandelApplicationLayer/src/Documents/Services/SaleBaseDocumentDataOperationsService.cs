/*
 * Provides the data operations available on a sale document and on its position list.
 * GetOperations lists which operation names exist for each of the two data paths,
 * CanExecuteOperation decides whether a named operation is enabled, and ExecuteOperation sends it
 * to a handler. Each handler builds a typed document wrapper from the operation arguments through
 * the metadata DTO factory, changes its fields and returns the changed document through GetResult.
 * Price type and price kind are filled from the document kind, the contractor, the selling price
 * types and the work parameters, and the payment deadline is recomputed after those changes. An
 * operation name that is not handled gives an error result rather than an exception.
 */
using AutoMapper;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Keeps no state of its own beyond the injected collaborators, so every call works only on the
    /// document built from its own arguments.
    /// </summary>
    public class SaleBaseDocumentDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentsKindsRepository documentsKindsRepository;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly ISellingPriceTypesRepository sellingPriceTypesRepository;
        private readonly IContractorsRepository contractorsRepository;
        private readonly IPaymentFormRepository paymentFormRepository;
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly IServiceFactory serviceFactory;
        private readonly IPopupUIService popupUIService;
        /// <summary>
        /// Protected, so derived classes can use them too; here they supply the data and UI
        /// metadata for the discount popup.
        /// </summary>
        protected readonly IDataMetadataService dataMetadataService;
        protected readonly IUIMetadataRepository uIMetadataRepository;
        private readonly ISalePositionCalculationService positionCalculationService;
        private readonly IGridItemsService gridItemsService;
        private readonly ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService;
        private readonly IDocumentTypeService documentTypeService;

        public SaleBaseDocumentDataOperationsService(
            IMetadataDTOFactory metadataDTOFactory,
            IDocumentsKindsRepository documentsKindsRepository,
            IWorkParametersRepository workParametersRepository,
            ISellingPriceTypesRepository sellingPriceTypesRepository,
            IContractorsRepository contractorsRepository,
            IPaymentFormRepository paymentFormRepository,
            IDocumentTypeRepository documentTypeRepository,
            IServiceFactory serviceFactory,
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            ISalePositionCalculationService positionCalculationService,
            IGridItemsService gridItemsService,
            ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
            IDocumentTypeService documentTypeService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentsKindsRepository = documentsKindsRepository;
            this.workParametersRepository = workParametersRepository;
            this.sellingPriceTypesRepository = sellingPriceTypesRepository;
            this.contractorsRepository = contractorsRepository;
            this.paymentFormRepository = paymentFormRepository;
            this.documentTypeRepository = documentTypeRepository;
            this.serviceFactory = serviceFactory;
            this.popupUIService = popupUIService;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.positionCalculationService = positionCalculationService;
            this.gridItemsService = gridItemsService;
            this.saleBaseDocumentBusinessService = saleBaseDocumentBusinessService;
            this.documentTypeService = documentTypeService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A missing parameter dictionary, a missing key or a value that is not a bool all
            // count as not edited.
            bool documentEdited = operationArgs.OperationParams?["IsEdited"] as bool? ?? false;

            switch (operationArgs.OperationName)
            {
                // Discount change and position correction are enabled only while the document is
                // being edited.
                case "ChangeDiscount":
                case "PositionCorrection":
                    return new OperationResult(operationArgs, documentEdited);
                // A return needs all three conditions: edit mode, a document that is not issued,
                // and a base type that the document type service classes as a correction type.
                case "TotalReturn":
                case "PartialReturn":
                    SaleDocument doc = metadataDTOFactory.Create<SaleDocument>(operationArgs);
                    return new OperationResult(operationArgs, documentEdited && !doc.IsIssued.Value &&
                        documentTypeService.IsCorrectionDocType((int)doc.BaseType.Value));
                // These are enabled whether or not the document is being edited.
                case "ValueChanged":
                case "New":
                case "RemoveItemsFromList":
                    return new OperationResult(operationArgs, true);
            }

            // Any other name, including ReturnOptions, which GetOperations lists, gets the error
            // result.
            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Handles the same names that CanExecuteOperation enables, and sends unknown names to
            // the same error result.
            switch (operationArgs.OperationName)
            {
                case "ChangeDiscount":
                    return ExecuteChangeDiscount(operationArgs);
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                case "New":
                    return UpdatePriceType(operationArgs);
                case "RemoveItemsFromList":
                    return gridItemsService.RemoveSelectedItems(operationArgs);
                // These three return success without changing the document data.
                case "PositionCorrection":
                case "TotalReturn":
                case "PartialReturn":
                    return Result.Ok(operationArgs);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Asks for a discount in a popup and applies it to the selected positions when the user
        /// confirms. With no selection, or when the popup is cancelled, the document goes back
        /// unchanged.
        /// </summary>
        private OperationResult ExecuteChangeDiscount(ExecuteOperationArgs operationArgs)
        {
            SaleDocument doc = metadataDTOFactory.Create<SaleDocument>(operationArgs);

            // SelectedItems must hold a List<int> of position form keys, since the cast requires
            // that exact type.
            List<int> positionFormKeys = (List<int>)operationArgs.OperationParams["SelectedItems"];

            if (positionFormKeys.Count > 0)
            {
                // uzupełniamy dane ze zmianą rabatu
                PrilaDex.Handel.Interfaces.Metadata.DTO.ChangeDiscount changeDiscount =
                    metadataDTOFactory.Create<PrilaDex.Handel.Interfaces.Metadata.DTO.ChangeDiscount>("ChangeDiscount");

                // ustawiamy domyślne wartości
                changeDiscount.Discount.Value = 0;
                ((ISimpleTypeWrapper<int>)changeDiscount.DiscountKind).Value = 1;

                // The value sum of the selected positions goes into the popup's initial data
                // together with the default discount values.
                decimal selectedPositionsValueSum = positionCalculationService.GetSelectedPositionsValueSum(positionFormKeys, doc);

                changeDiscount.SelectedPositionsValueSum.Value = selectedPositionsValueSum;

                // The popup gets its own data operations service from the service factory,
                // assigned below as its DataOperationsService.
                ChangeDiscountDataOperationsService dataOperationsService = (ChangeDiscountDataOperationsService)serviceFactory.ConstructService(typeof(ChangeDiscountDataOperationsService));

                PopupServiceArgs popupServiceArgs = new PopupServiceArgs()
                {
                    DataMetadata = dataMetadataService.GetDataMetadataXml("ChangeDiscount"),
                    UiMetadata = uIMetadataRepository.GetUIMetadata("ChangeDiscount"),
                    InitialData = changeDiscount.Xml,
                    PossibleButtons = PossibleResults.OKCancel,
                    DataOperationsService = dataOperationsService
                };

                PopupServicePresentationArgs popupServicePresentationArgs = new PopupServicePresentationArgs()
                {
                    Title = "Zmiana rabatu",
                    Width = 280,
                    Height = 60,
                    WindowType = WindowType.PopupWindow,
                    IsSingleInstanceWindow = false
                };

                // Only an OK result is applied. The popup's result XML then replaces the content
                // of the change-discount wrapper before the discount is set on the positions.
                PopupServiceResult result = popupUIService.Show(popupServiceArgs, popupServicePresentationArgs);

                if (result.OperationResult == MessageResult.OK)
                {
                    changeDiscount.Xml = result.ResultData;

                    ExecuteEventOperationParams eventParams = operationArgs.GetParam<ExecuteEventOperationParams>("EventParams");
                    // Without event parameters an empty field path is passed on.
                    string fieldPath = eventParams?.FieldPath ?? string.Empty;

                    positionCalculationService.SetSelectedPositionsDiscount(doc, positionFormKeys, changeDiscount, fieldPath);
                }
            }

            // The result is built from the document whether or not a discount was applied.
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Reacts to one field edit, named by the event's FieldName. A contractor change or a price
        /// type change can reset PriceKind, and the payment deadline is recalculated unless the
        /// edited field is the deadline itself.
        /// </summary>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            ExecuteEventOperationParams eventParams = null;
            if (operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
            }

            SaleBaseDocument doc = metadataDTOFactory.Create<SaleBaseDocument>(operationArgs);

            if (doc.ContractorId.ElementName == eventParams.FieldName)
            {
                if (doc.ContractorId.Value != null)
                {
                    // The contractor is looked up by the event's new value, not by the document's
                    // ContractorId field.
                    PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor contractor = contractorsRepository.GetContractor((int)eventParams.NewValue);
                    if (contractor != null)
                    {
                        // A null or zero price type on the contractor leaves the document's price
                        // type as it was.
                        if (contractor.PriceTypeId != null)
                        {
                            if (contractor.PriceTypeId != 0)
                            {
                                doc.PriceTypeId.Value = (int)contractor.PriceTypeId;
                            }
                        }

                        var docType = documentTypeRepository.GetByDocumentCode((string)doc.DocumentTypeShortcut.Value);

                        if (contractor.SaleKindId != null)
                        {
                            // Warehouse variant documents keep their price kind when the
                            // contractor changes, and so does a contractor without a non-zero sale
                            // kind.
                            if (contractor.SaleKindId != 0 && docType.Type != DocumentTypeEnum.WarehouseVariantDocument)
                            {
                                SaleDocument docMetadata = metadataDTOFactory.Create<SaleDocument>(operationArgs);
                                // A non-zero fiscalization state forces PriceKind to 1. Otherwise
                                // the contractor's sale kind is copied: for example, state 0 with
                                // SaleKindId 2 gives PriceKind 2.
                                doc.PriceKind.Value = ((int)docMetadata.FiscalizationState.Value != 0) ? 1 : (int)contractor.SaleKindId;
                            }
                        }
                    }

                    // The contractor field is marked modified even when the lookup found no
                    // contractor.
                    doc.ContractorId.SetModified();
                }
            }

            // Setting PriceTypeId in the contractor branch does not enter this branch, because the
            // test compares field names, not values.
            if (doc.PriceTypeId.ElementName == eventParams.FieldName)
            {
                var priceType = sellingPriceTypesRepository.GetById((int)eventParams.NewValue);
                if (priceType != null)
                {
                    // Gross price types give PriceKind 1 and net ones give 2. UpdatePriceType uses
                    // the same mapping.
                    doc.PriceKind.Value = priceType.IsGross ? 1 : 2;
                }
            }

            // Editing the deadline itself skips the recalculation, so the value the user typed is
            // not replaced by its own change event.
            if (!doc.PaymentDeadline.IsField(eventParams.FieldPath))
            {
                SetPymentDeadline(doc);
            }

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Delegates to the business service, which derives the deadline from the document's
        /// current fields.
        /// </summary>
        private void SetPymentDeadline(SaleBaseDocument doc)
        {
            saleBaseDocumentBusinessService.SetPaymentDeadline(doc);
        }
        /// <summary>
        /// Runs on New and settles price type and price kind through a chain of fallbacks: the
        /// document kind, then the work parameters, then price type 1, then the gross flag of the
        /// chosen price type. Rules by document type are applied last and override the earlier
        /// steps.
        /// </summary>
        private OperationResult UpdatePriceType(ExecuteOperationArgs operationArgs)
        {
            SaleBaseDocument doc = metadataDTOFactory.Create<SaleBaseDocument>(operationArgs);
            var docKind = documentsKindsRepository.GetDocumentKindForSaleDocument(doc.KindId.Value);

            var docType = documentTypeRepository.GetByDocumentCode((string)doc.DocumentTypeShortcut.Value);

            //jeżeli z kindsa idzie pricetype to go nadpisujemy
            if (docKind != null)
            {
                // A document kind without a price type stores 0, and 0 sends the code into the
                // work-parameter fallback below.
                doc.PriceTypeId.Value = docKind.PriceTypeId ?? 0;

                SaleDocument docMetadata = metadataDTOFactory.Create<SaleDocument>(operationArgs);
                // A non-zero fiscalization state forces kind 1, except on purchase correction
                // invoices, which take the kind from the document kind.
                doc.PriceKind.Value = ((int)docMetadata.FiscalizationState.Value != 0) && docType.Type != DocumentTypeEnum.PurchaseCorrectionInvoice
                    ? 1
                    : (int)docKind.PriceKind;
            }

            if (doc.PriceTypeId.Value == 0)
            {
                // Purchase correction invoices take the receipt default and all other types take
                // the document default. Item1 is a price type id and Item2 is shifted by one into
                // PriceKind.
                var systemParams = docType.Type != DocumentTypeEnum.PurchaseCorrectionInvoice ?
                    workParametersRepository.DocumentPriceType() :
                    workParametersRepository.ReceiptPriceType();

                doc.PriceTypeId.Value = systemParams.Item1;
                // A price kind already set from the document kind is kept. Otherwise Item2 0 gives
                // 1 and Item2 1 gives 2.
                if (doc.PriceKind.Value == 0)
                {
                    doc.PriceKind.Value = systemParams.Item2 + 1;
                }
            }

            // Last resort for the id; purchase correction invoices may stay at 0 here.
            if (doc.PriceTypeId.Value == 0 && docType.Type != DocumentTypeEnum.PurchaseCorrectionInvoice)
            {
                doc.PriceTypeId.Value = 1;
            }

            if (doc.PriceKind.Value == 0)
            {
                var priceType = sellingPriceTypesRepository.GetById(doc.PriceTypeId.Value);
                // An unknown price type is treated as gross, giving kind 1.
                doc.PriceKind.Value = priceType == null || priceType.IsGross ? 1 : 2;
            }

            // Warehouse variant documents always end with PriceKind 2, whatever was set before.
            if (docType.Type == DocumentTypeEnum.WarehouseVariantDocument)
            {
                doc.PriceKind.Value = 2;
            }

            // Purchase corrections and revaluations use the receipt parameters when a positive id
            // is configured. For example, Item1 3 and Item2 1 give id 3 and kind 2. Otherwise only
            // PriceKind becomes 1 and the earlier id stays.
            if (docType.Type == DocumentTypeEnum.PurchaseCorrectionInvoice || docType.Type == DocumentTypeEnum.RevalutationDocument)
            {
                var systemParams = workParametersRepository.ReceiptPriceType();
                if (systemParams.Item1 > 0)
                {
                    doc.PriceTypeId.Value = systemParams.Item1;
                    doc.PriceKind.Value = systemParams.Item2 + 1;
                }
                else
                {
                    doc.PriceKind.Value = 1;
                }
            }

            // The deadline is set after pricing, so it sees the final price fields.
            SetPymentDeadline(doc);

            // oznaczamy modyfikację dokumentu
            doc.SetModified();
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Builds an error-severity result that names the operation and the data path. Both
        /// CanExecuteOperation and ExecuteOperation use it for names they do not handle.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Builds the full list for the path and picks the entry by name.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // Only the two paths in DataXPaths get operations; any other path gets an empty list.
            List<DataOperation> operations = new List<DataOperation>();
            if (dataXPath == XPathExtensions.JoinWithRoot("SaleDocument"))
            {
                // New carries -100 and RemoveItemsFromList carries 100, the only explicit
                // priorities here; the other operations keep the default.
                operations.Add(new DataOperation(dataXPath, "New", null) { ExecutionPriority = -100 });
                operations.Add(new DataOperation(dataXPath, "ValueChanged", null));
                operations.Add(new DataOperation(dataXPath, "ChangeDiscount", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "PositionCorrection", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "ReturnOptions", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "TotalReturn", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "PartialReturn", "BuildIn"));
            }

            // The position list repeats the built-in operations and adds item removal, but has no
            // New or ValueChanged.
            if (dataXPath == XPathExtensions.JoinWithRoot("SaleDocument", "DocumentPositions"))
            {
                operations.Add(new DataOperation(dataXPath, "ChangeDiscount", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "PositionCorrection", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "ReturnOptions", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "TotalReturn", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "PartialReturn", "BuildIn"));
                operations.Add(new DataOperation(dataXPath, "RemoveItemsFromList", null) { ExecutionPriority = 100 });
            }

            return operations;
        }

        /// <summary>
        /// Builds a new array on every access, holding the same two paths that GetOperations
        /// recognises.
        /// </summary>
        public static IList<string> DataXPaths { get { return new string[] { XPathExtensions.JoinWithRoot("SaleDocument"), XPathExtensions.JoinWithRoot("SaleDocument", "DocumentPositions") }; } }
    }
}
