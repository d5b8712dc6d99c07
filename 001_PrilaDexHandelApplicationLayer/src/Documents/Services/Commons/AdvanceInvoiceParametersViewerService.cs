/*
 * Lets a user create an advance invoice from a foreign order through a parameters popup.
 * ShowAdvanceParametersWindow resolves the advance invoice document type and validates the order
 * with CanCreateAdvanceInvoice. It then builds a parameters DTO from the order and the work
 * parameters, locks the order, and shows the popup with OK and Cancel buttons. The lock is
 * released once the popup call returns. On OK, the popup's result data goes to the advance invoice
 * service, which creates the invoice, and the new invoice's form is opened. A failure at any stage
 * ends the flow with an OperationResult carrying a message.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.ApplicationLayer.Metadata;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services.ForeignOrders;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.ForeignOrders;
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Linq;
using System.Xml.XPath;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.ForeignOrders;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Stateless apart from its injected collaborators, so one instance can serve repeated calls;
    /// each call builds its own DTO, popup services and lock arguments.
    /// </summary>
    public class AdvanceInvoiceParametersViewerService : IAdvanceInvoiceParametersViewerService
    {
        private readonly IServiceFactory serviceFactory;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IWorkParametersRepository parametersRepository;
        private readonly IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository;
        private readonly IRelatedForeignOrderRepository _relatedForeignOrderRepository;
        private readonly IAdvanceInvoiceService advanceInvoiceService;
        private readonly IMainDataOperationsService mainDataOperationsService;
        private readonly IMetadataLockService metadataLockService;
        private readonly IVatRatesRepository vatRatesRepository;

        /// <summary>
        /// Stores every dependency as given; no argument is checked here.
        /// </summary>
        public AdvanceInvoiceParametersViewerService(
            IServiceFactory serviceFactory,
            IMetadataDTOFactory metadataDTOFactory,
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            IWorkParametersRepository parametersRepository,
            IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository,
            IRelatedForeignOrderRepository relatedForeignOrderRepository,
            IAdvanceInvoiceService advanceInvoiceService,
            IMainDataOperationsService mainDataOperationsService,
            IMetadataLockService metadataLockService,
            IVatRatesRepository vatRatesRepository)
        {
            this.serviceFactory = serviceFactory;
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.parametersRepository = parametersRepository;
            this.relatedAdvanceInvoiceRepository = relatedAdvanceInvoiceRepository;
            _relatedForeignOrderRepository = relatedForeignOrderRepository;
            this.advanceInvoiceService = advanceInvoiceService;
            this.mainDataOperationsService = mainDataOperationsService;
            this.metadataLockService = metadataLockService;
            this.vatRatesRepository = vatRatesRepository;
        }

        /// <summary>
        /// Runs its checks in a fixed order and returns at the first one that fails: contractor,
        /// document type, register, tax categories, related documents in the buffer. Returns (true,
        /// empty string) only when all of them pass.
        /// </summary>
        private (bool Result, string Message) CanCreateAdvanceInvoice(DocumentType advanceInvoiceDocumentType,
            ForeignOrderDocument doc)
        {
            // Fails only when both the contractor id is empty and the contractor name is null, so
            // an order with a contractor name but no id passes.
            if (!doc.ContractorId.Value.HasValue && doc.ContractorData.Name.Value == null)
            {
                return (false, BaseDocumentMessages.ContractorNotAssigned());
            }

            // A null type means the advance invoice service found no advance invoice type for the
            // order's base type and shortcut.
            if (advanceInvoiceDocumentType is null)
            {
                return (false,
                    BaseDocumentMessages.AdvanceInvoiceTypeNotAssigned("zaliczkowej", doc.Name.Value,
                        doc.DocumentNumber.Value));
            }

            if (advanceInvoiceDocumentType.RegisterId is null)
            {
                return (false,
                    BaseDocumentMessages.AdvanceInvoiceTypeRegisterMissing(doc.Name.Value, doc.DocumentNumber.Value));
            }

            // Checked before the buffer lookup, so a missing tax category is reported even if
            // related documents are also in the buffer.
            if (this.HasPositionsWithoutRequiredTaxCategory(doc))
            {
                return (false, SaleDocumentMessages.AdvanceInvoiceMissingTaxCategory(doc.DocumentNumber.Value));
            }

            // Any non-blank text returned here blocks creation and is embedded in the error
            // message shown to the user.
            var errorMessage =
                this._relatedForeignOrderRepository.GetForeignOrderRelatedDocumentInBuffer(true, doc.Id.Value);
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                return (false,
                    BaseDocumentMessages.ForeignOrderRelatedDcumentInBuffer("utworzyć faktury zaliczkowej do",
                        doc.Name.Value, doc.DocumentNumber.Value, errorMessage));
            }

            return (true, string.Empty);
        }

        /// <summary>
        /// A null document or a null position collection counts as having no offending positions,
        /// so the result is false.
        /// </summary>
        private bool HasPositionsWithoutRequiredTaxCategory(ForeignOrderDocument doc)
        {
            var positions = doc?.DocumentPositions?.GetItems<ForeignOrderPosition>();

            return positions != null &&
                   positions.Any(this.RequiresTaxCategoryButMissing);
        }
        
        /// <summary>
        /// True only for a real position that is not an element of a set and has OO false. Its tax
        /// category id must also be missing or zero, and its VAT rate must resolve to a
        /// mixed-tax-category or exempt type. Example: TaxCategoryId 0 with an exempt rate gives
        /// true, while TaxCategoryId 5 gives false before any rate lookup.
        /// </summary>
        private bool RequiresTaxCategoryButMissing(ForeignOrderPosition position)
        {
            // The null-conditional keeps this line from throwing for a null position; the null
            // case is then handled by the first clause below.
            var taxCategoryId = position?.TaxCategoryId.Value;

            // && binds tighter than ||, so the last clause reads (HasValue && Value != 0), meaning
            // a category is set.
            if (position is null ||
                position.IsElementOfSet.Value ||
                position.OO.Value ||
                taxCategoryId.HasValue && taxCategoryId.Value != 0)
            {
                return false;
            }

            var rate = this.vatRatesRepository.GetById(position.VatRateId.Value);
            // A VAT rate id that the repository cannot resolve does not block creation.
            if (rate is null)
            {
                return false;
            }

            return rate.Type is VatRateType.MixedTaxCategory or VatRateType.Exempt;
        }

        /// <summary>
        /// The lock parameters go onto the clone returned by Clone, not onto operationArgs itself.
        /// The returned args must be the ones passed to Release so that the same lock is freed.
        /// </summary>
        private (bool lockResult, ExecuteOperationArgs args) CreateLock(ExecuteOperationArgs operationArgs, int docId)
        {
            var lockArgs =
                operationArgs.Clone();

            lockArgs.AddParam("QueryLock", false);
            lockArgs.AddParam("LockOwner", 1);
            lockArgs.AddParam("LockType", 45);
            lockArgs.AddParam("Id", docId);

            // Only the boolean Value of the lock result is kept; any further detail from the lock
            // service is dropped.
            return (this.metadataLockService.Lock(lockArgs).Value, lockArgs);
        }

        /// <summary>
        /// Returns (false, message, null) when the lock is refused, so callers must check Result
        /// before reading ResultData.
        /// </summary>
        private (bool Result, string Message, PopupServiceResult ResultData) ShowAdvanceParametersWindowInternal(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
        {
            // The DTO is built before the lock is taken, so the repository reads in
            // CreateAdvanceInvoiceParameters run unlocked.
            var advanceInvoiceParameters = this.CreateAdvanceInvoiceParameters(doc);

            // Both popup services are created through the factory on every call, so each window
            // gets its own instances.
            var dataOpsService = (AdvanceInvoiceParametersDataOperationsService)this.serviceFactory.ConstructService(typeof(AdvanceInvoiceParametersDataOperationsService));

            var metadataService = (AdvanceInvoiceParametersUIMetadataService)this.serviceFactory.ConstructService(typeof(AdvanceInvoiceParametersUIMetadataService));

            var popupWindowArgs = new PopupServiceArgs
            {
                DataMetadata = this.dataMetadataService.GetDataMetadataXml("AdvanceInvoiceParameters"),
                UiMetadata = this.uIMetadataRepository.GetUIMetadata("AdvanceInvoiceParameters"),
                InitialData = advanceInvoiceParameters.Xml,
                PossibleButtons = PossibleResults.OKCancel,
                UIMetadataService = metadataService,
                DataOperationsService = dataOpsService
            };

            // The title shows the order number copied into the DTO.
            var popupPresentationArgs = new PopupServicePresentationArgs
            {
                Title = $"Parametry zaliczki do zamówienia {advanceInvoiceParameters.DocumentNumber.Value}",
                Width = 850,
                Height = 330,
                WindowType = WindowType.FormWindow,
                IsSingleInstanceWindow = false
            };

            (bool lockResult, ExecuteOperationArgs lockArgs) = this.CreateLock(operationArgs, doc.Id.Value);
            PopupServiceResult popupWindowResult;

            if (lockResult)
            {
                try
                {
                    // The order stays locked for the whole duration of the Show call.
                    popupWindowResult = this.popupUIService.Show(popupWindowArgs, popupPresentationArgs);
                    return (true, string.Empty, popupWindowResult);
                }
                finally
                {
                    // The finally block releases the lock on a normal return and also when Show
                    // throws.
                    this.metadataLockService.Release(lockArgs);
                }
            }
            else
            {
                return (false, $"Nie można utworzyć faktury zaliczkowej do dokumentu \n'{doc.Name.Value} {doc.DocumentNumber.Value}'.\n" +
                               "Inny użytkownik edytuje ten dokument.", null);
            }
        }

        /// <summary>
        /// Returns null to mean "created, nothing more to report"; the caller then builds the
        /// success result. A non-null result is returned for cancel, abort, error, or a failed form
        /// open.
        /// </summary>
        private OperationResult ShowAdvanceInvoice(string resultData, DocumentType advanceInvoiceDocumentType,
            ExecuteOperationArgs operationArgs)
        {
            // resultData is the XML the popup produced, turned back into the parameters DTO.
            var advanceInvoiceParameters = this.metadataDTOFactory.CreateFromData<AdvanceInvoiceParameters>(resultData);
            var docType = advanceInvoiceDocumentType;

            OperationResult operationResult;

            // The wait cursor is disposed when the using block ends, including on the early
            // returns inside it.
            using (var _ = new WaitCursor())
            {
                operationResult = this.advanceInvoiceService.CreateAdvanceInvoice(advanceInvoiceParameters, docType);

                if (operationResult.Cancelled || operationResult.Aborted)
                {
                    // Cancelled or aborted results are passed back with ResultData set to false,
                    // replacing whatever the service put there.
                    operationResult.ResultData = false;
                    return operationResult;
                }

                if (operationResult.IsError)
                {
                    // Only the messages are copied; the new result is marked unsuccessful for the
                    // caller's operationArgs.
                    return new OperationResult(operationArgs, false, operationResult.Messages);
                }
            

                // An id of 0 means none could be read, so no form is opened and the method still
                // returns null, which counts as success.
                var advanceInvoiceDocId = this.GetAdvanceInvoiceDocId(operationResult.ResultData);
                if (advanceInvoiceDocId != 0)
                {
                    var formOpenResult = this.advanceInvoiceService.OpenAdvanceInvoice(advanceInvoiceDocId);
                    if (!formOpenResult.FormOpened)
                    {
                        // When the form does not open, the operation is aborted with the creation
                        // result, and a failure is reported.
                        this.mainDataOperationsService.AbortOperation(operationArgs, operationResult);
                        return new OperationResult(operationArgs, false);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Public entry point; the order of validate, show window, then create keeps the popup from
        /// appearing for an order that cannot be invoiced.
        /// </summary>
        public OperationResult ShowAdvanceParametersWindow(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
        {
            // BaseType holds an integer that is cast to DocumentTypeEnum for the lookup.
            var advanceInvoiceDocumentType =
                this.advanceInvoiceService.GetAdvanceInvoiceDocumentType((DocumentTypeEnum)doc.BaseType.Value,
                    doc.DocumentTypeShortcut.Value);

            (bool canCreateResult, string errorMessage) = this.CanCreateAdvanceInvoice(advanceInvoiceDocumentType, doc);
            if (!canCreateResult)
            {
                return Result.Error(operationArgs, errorMessage);
            }

            (bool showGuiResult, string message, PopupServiceResult resultData) =
                this.ShowAdvanceParametersWindowInternal(operationArgs, doc);

            // resultData is null only on this path, so this check must come before resultData is
            // read.
            if (!showGuiResult)
            {
                return Result.Error(operationArgs, message);
            }

            // Only OK leads to invoice creation; any other popup result skips it.
            if (resultData.OperationResult == MessageResult.OK)
            {
                var result = this.ShowAdvanceInvoice(resultData.ResultData, advanceInvoiceDocumentType, operationArgs);
                if (result != null)
                {
                    return result;
                }
            }

            // Reached on a non-OK close, which gives false, or when ShowAdvanceInvoice returned
            // null, which gives true.
            return new OperationResult(operationArgs, resultData.OperationResult == MessageResult.OK);
        }

        /// <summary>
        /// Fills the popup's initial data from the order, the work parameters, and the total of
        /// invoices already issued.
        /// </summary>
        private AdvanceInvoiceParameters CreateAdvanceInvoiceParameters(ForeignOrderDocument doc)
        {
            var advanceInvoiceParameters =
                this.metadataDTOFactory.Create<AdvanceInvoiceParameters>("AdvanceInvoiceParameters", true);

            advanceInvoiceParameters.DocumentNumber.Value = doc.DocumentNumber.Value;

            advanceInvoiceParameters.ContractorName.Value = doc.ContractorData.Name.Value;

            advanceInvoiceParameters.OperationDate.Value = doc.NormalizedOperationDate;

            // Display text only: gross value, two spaces, then the currency code.
            advanceInvoiceParameters.TotalAmountWithCurrency.Value = doc.ValueGross.Value + "  " + doc.Currency.Value;

            advanceInvoiceParameters.Currency.Value = doc.Currency.Value;

            // The whole order XML is embedded, so the popup side gets the full order data as well
            // as the copied fields.
            advanceInvoiceParameters.ForeignOrderDocument.Xml = doc.Xml;
            
            advanceInvoiceParameters.DefaultDescription.Value =
                this.parametersRepository.GetAdvanceInvoiceDefaultDescription();
            // The enum-typed work parameters are stored as ints in the DTO.
            advanceInvoiceParameters.AdvanceInvoiceDescriptionType.Value =
                (int)this.parametersRepository.GetAdvanceInvoiceDescriptionType();
            advanceInvoiceParameters.AdvanceInvoicePaymentAmount.Value =
                (int)this.parametersRepository.GetAdvanceInvoicePaymentAmount();
            advanceInvoiceParameters.AdvanceInvoicePaymentBreakdown.Value =
                (int)this.parametersRepository.GetAdvanceInvoicePaymentBreakdown();
            // Example: a gross value of 1000 with 300 already invoiced gives 700. No clamping is
            // applied, so the result can be zero or negative.
            advanceInvoiceParameters.UnsettledAmount.Value = doc.ValueGross.Value -
                                                             this.relatedAdvanceInvoiceRepository
                                                                 .GetAdvanceInvoicesTotal(doc.Id.Value);
            // The proposed advance amount defaults to the full unsettled amount.
            advanceInvoiceParameters.AdvanceInvoiceAmount.Value = advanceInvoiceParameters.UnsettledAmount.Value;

            return advanceInvoiceParameters;
        }

        /// <summary>
        /// Expects an XDocument whose /SaleDocument/Id element holds an integer. Any other object
        /// type, a missing element, or an unparsable value yields 0.
        /// </summary>
        private int GetAdvanceInvoiceDocId(object resultData)
        {
            var doc = resultData as System.Xml.Linq.XDocument;
            if (doc != null)
            {
                if (Int32.TryParse(doc.XPathSelectElement("/SaleDocument/Id")?.Value, out int id))
                {
                    return id;
                }
            }

            return 0;
        }
    }
}
