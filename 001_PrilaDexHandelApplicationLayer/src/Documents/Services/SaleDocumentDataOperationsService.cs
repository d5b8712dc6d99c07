/*
 * Handles the metadata operations for a sale document, such as read, save, issue, correction,
 * fiscal printing, value-change and validation handling, locking, and sending attachments. Each
 * request arrives as ExecuteOperationArgs and is first offered to the base class; only when the
 * base returns null does the operation name select a handler here. Handlers wrap the argument data
 * in a SaleDocument through metadataDTOFactory, change or inspect it, and return an
 * OperationResult built from that document. Issue and save release the edit lock before writing
 * and take it back when the write fails. GetOperations declares which operations exist for each of
 * the four data paths handled.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.App.Interfaces.Settings;
using PrilaDex.App.Settings.Enums;
using PrilaDex.Common.Business.Interfaces.ContactPerson;
using PrilaDex.Common.Business.Interfaces.ContactPersons.DTO;
using PrilaDex.Common.Business.Interfaces.ContactPersons.Enums;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Business.Interfaces.Reports.DTO;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.EventAggregator;
using PrilaDex.Common.Interfaces.Logging;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.ServiceLayer.Client.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.CommonDocuments.Client.API.Services.ValuesToFormService;
using PrilaDex.DocumentsSystem.Definitions.DTO;
using PrilaDex.LockService.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
using PrilaDex.Handel.ApplicationLayer.WPF.Documents;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Repositories.Transactions;
using PrilaDex.Handel.DAL.Repositories.Documents.BasicDocuments;
using PrilaDex.Handel.HelperServices;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.Documents;
using PrilaDex.Handel.Interfaces.DTO.KSeF;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.DTO.Sale;
using PrilaDex.Handel.Interfaces.DTO.Transactions;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using IChangeDocCharacterService = PrilaDex.Handel.Interfaces.Metadata.Services.IChangeDocCharacterService;
using PrilaDex.Handel.Interfaces.PosDevices;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Advances;
using PrilaDex.Handel.Interfaces.Services.Dimensions;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Services.MethodRegisters;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using Symfonia.Common.Clasifications.API;
using Symfonia.Common.Clasifications.API.DTO;
using Symfonia.Common.Dictionaries.API.DTO;
using Symfonia.Common.Dictionaries.API.Encapsulation;
using Symfonia.Common.Dictionaries.API.Services;
using Symfonia.PL.Common.eArchive.API;
using Symfonia.PL.Common.eArchive.API.FileHub.Model;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using Symfonia.PL.Vindication.ApplicationLayer.DTO;
using Symfonia.PL.Vindication.ApplicationLayer.Interfaces;
using Symfonia.PL.Vindication.ApplicationLayer.Models.Census;
using Symfonia.PL.Vindication.ApplicationLayer.Services;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;
using SaleDocumentDTO = PrilaDex.Handel.BusinessLayer.DTO.SaleDocumentDTO;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Sale-document operations service. Every injected collaborator is copied once from the
    /// resolver in the constructor, and the class keeps no other mutable state, so all per-call
    /// data travels in ExecuteOperationArgs.
    /// </summary>
    public sealed class SaleDocumentDataOperationsService : SaleBaseDocumentDataOperations
    {
        /// <summary>
        /// Lists the four data paths this service answers for: document root, positions, refundable
        /// deposit package id and attachments. GetOperations compares the incoming dataXPath with
        /// the same fields by exact string equality. A new array is built on each read, so callers
        /// cannot change a shared list.
        /// </summary>
        public static IList<string> DataXPaths => new string[]
        {
            SALE_DOCUMENT_XPATH,
            SALE_DOCUMENT_POSITIONS_XPATH,
            SD_PACKAGE_XPATH,
            SEND_ATTACHMENTS_TO_FILEHUB_XPATH
        };

        private static readonly string JPK_V7_XPATH = XPathExtensions.JoinWithRoot(nameof(SaleDocument), "JPK_V7");
        /// <summary>
        /// Root path of the sale document. ExecutePrepareOperationParameters rebuilds the same
        /// string inline and compares it with DataXPath, so both must keep producing the same text.
        /// </summary>
        private static readonly string SALE_DOCUMENT_XPATH = XPathExtensions.JoinWithRoot(nameof(SaleDocument));
        /// <summary>
        /// Path of the position collection; GetOperations registers only a built-in ValueChanged
        /// operation for it.
        /// </summary>
        private static readonly string SALE_DOCUMENT_POSITIONS_XPATH = XPathExtensions.JoinWithRoot(nameof(SaleDocument), nameof(SaleDocument.DocumentPositions));
        /// <summary>
        /// Path down to the PackageId of an item in RefundableDeposits; DisplayPackage is
        /// registered on it, and ExecuteDisplayPackage writes a picked product id back through the
        /// PackageId XPath.
        /// </summary>
        private static readonly string SD_PACKAGE_XPATH = XPathExtensions.JoinWithRoot(nameof(SaleDocument), nameof(SaleDocument.RefundableDeposits), nameof(RefundableDeposit), nameof(RefundableDeposit.PackageId));
        /// <summary>
        /// Path of the attachment collection; SendAttachmentsToFileHub and AddItemToList are
        /// registered on it.
        /// </summary>
        private static readonly string SEND_ATTACHMENTS_TO_FILEHUB_XPATH = XPathExtensions.JoinWithRoot(nameof(SaleDocument), nameof(SaleDocument.Attachments));

        /// <summary>
        /// Name of the trade dictionary that the constructor registers in memoryElementsRepository
        /// with a null value.
        /// </summary>
        private const string RelatedForeignOrderPositionsDictionary = "RelatedForeignOrderPositionsDictionary";
        /// <summary>
        /// FiscalizationState value read as "not fiscalized". It gates the fiscal print command,
        /// decides whether issuing triggers automatic printing, and after printing decides whether
        /// an error message is added.
        /// </summary>
        private const int NotFiscalizedState = 1;

        /// <summary>
        /// Collaborators below are readonly and set only in the constructor; names with and without
        /// a leading underscore are used the same way.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IIssueDocumentService issueDocumentService;
        private readonly ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService;
        private readonly IKsefStatusVerification ksefStatusVerification;
        private readonly IIORecService ioRecService;
        private readonly IReservationsService reservationsService;
        private readonly IChangeDocCharacterService changeDocCharacterService;
        private readonly IHmfNavigator hmfNavigator;
        private readonly IMemoryElementsRepository memoryElementsRepository;
        private readonly IAdvanceInvoicePositionsService advanceInvoicePositionsService;
        private readonly IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository;
        private readonly IVindicationService vindicationService;
        private readonly IVindicationValidation vindicationValidation;
        private readonly IAdvanceInvoiceSettlementService advanceInvoiceSettlementService;
        private readonly IRegisterMethodService registerMethodService;
        private readonly ISaleDocumentCorrectionService saleDocumentCorrectionService;
        private readonly ISaleValidatorService _saleValidatorService;
        private readonly IPositionVatUeService _positionVatUeService;
        private readonly IProductRepository _productRepository;
        private readonly ISaleBasePositionUpdateService _saleBasePositionUpdateService;
        private readonly IFileHubSendAttachmentsServiceWithGui _fileHubSendAttachmentsServiceWithGui;
        private readonly IFileHubSettingsService _fileHubSettingsService;
        private readonly ISaleDocumentRepository _saleDocumentRepository;
        private readonly ICompanyDataService _companyDataService;
        /// <summary>
        /// Concrete positions service; ExecuteReadExt uses it to recalculate advance invoice
        /// settlement positions after set totals are refreshed.
        /// </summary>
        private readonly SalePositionsDataOperationService _spservice;
        private readonly IDocumentPositionsIndexer _documentPositionsIndexer;
        private readonly ITransactionRepository _transactionRepository;
        private readonly IWorkParametersRepository _workParametersRepository;
        private readonly IContactPersonEmailService _contactPersonEmailService;
        private readonly CorrectionViewerService _correctionViewerService;
        private readonly IBonusCorrectionDocumentRelationRepository _bonusCorrectionDocumentRelationRepository;
        private readonly IDocumentNumberValidateService _documentNumberValidateService;
        private readonly IBasUpdateSubscription _basUpdateSubscription;
        private readonly IAmBasicDocumentService _amBasicDocumentService;
        private readonly IKsefSettingsRepository _ksefSettingsRepository;
        private readonly IKsefSaleDocumentRepository _ksefSaleDocumentRepository;
        private readonly IHMeArchiveDictionaryMapper _hMeArchiveDictionaryMapper;

        /// <summary>
        /// Takes every dependency from the resolver and passes resolver.BaseResolver to the base
        /// class. The constructor has one side effect: it registers the
        /// RelatedForeignOrderPositionsDictionary entry.
        /// </summary>
        public SaleDocumentDataOperationsService(ISaleDocumentDataOperationsResolver resolver) 
            : base(resolver.BaseResolver)
        {
            tradeDbContextFactory = resolver.TradeDbContextFactory;
            issueDocumentService = resolver.IssueDocumentService;
            saleBaseDocumentBusinessService = resolver.SaleBaseDocumentBusinessService;
            ksefStatusVerification = resolver.KsefStatusVerification;
            ioRecService = resolver.IoRecService;
            reservationsService = resolver.ReservationsService;
            changeDocCharacterService = resolver.ChangeDocCharacterService;
            hmfNavigator = resolver.HmfNavigator;
            memoryElementsRepository = resolver.MemoryElementsRepository; 
            advanceInvoicePositionsService = resolver.AdvanceInvoicePositionsService;
            relatedAdvanceInvoiceRepository = resolver.RelatedAdvanceInvoiceRepository;
            vindicationService = resolver.VindicationService;
            vindicationValidation = resolver.VindicationValidation;
            advanceInvoiceSettlementService = resolver.AdvanceInvoiceSettlementService;

            // Runs during construction and needs memoryElementsRepository, so it must stay after
            // that field's assignment. Every new instance calls it again with null for the same
            // dictionary name.
            memoryElementsRepository.CreateOrUpdateTradeDictionary(RelatedForeignOrderPositionsDictionary, null);
            
            registerMethodService = resolver.RegisterMethodService;
            saleDocumentCorrectionService = resolver.SaleDocumentCorrectionService;
            _saleValidatorService = resolver.SaleValidatorService;
            _positionVatUeService = resolver.PositionVatUeService;
            _productRepository = resolver.ProductRepository;
            _saleBasePositionUpdateService = resolver.SaleBasePositionUpdateService;
            _fileHubSendAttachmentsServiceWithGui = resolver.FileHubSendAttachmentsServiceWithGui;
            _saleDocumentRepository = resolver.SaleDocumentRepository;
            _fileHubSettingsService = resolver.FileHubSettingsService;
            _companyDataService = resolver.CompanyDataService;

            _spservice = resolver.SPService;
            _documentPositionsIndexer = resolver.DocumentPositionsIndexer;
            _transactionRepository = resolver.TransactionRepository;
            _workParametersRepository = resolver.WorkParametersRepository;
            _contactPersonEmailService = resolver.ContactPersonEmailService;
            _correctionViewerService = resolver.CorrectionViewerService;
            _bonusCorrectionDocumentRelationRepository = resolver.BonusCorrectionDocumentRelationRepository;
            _documentNumberValidateService = resolver.DocumentNumberValidateService;
            _amBasicDocumentService = resolver.AmBasicDocumentService;
            // The subscription is reached four resolver levels down.
            // NotifyAfterIssueBonusCorrection uses it to publish DK record updates.
            _basUpdateSubscription = resolver.BaseResolver.BaseResolver.BaseResolver.BaseResolver.BasUpdateSubscription;
            _ksefSettingsRepository = resolver.KsefSettingsRepository;
            _ksefSaleDocumentRepository = resolver.KsefSaleDocumentRepository;
            _hMeArchiveDictionaryMapper = resolver.HMeArchiveDictionaryMapper;
        }

        /// <summary>
        /// The base class uses this to get the typed document. CanExecuteIssueDocument and
        /// CanExecutePositionUpdate also call it, and get the same SaleDocument as
        /// CreateSaleDocument.
        /// </summary>
        protected override BaseDocument CreateDocument(ExecuteOperationArgs operationArgs)
        {
            return CreateSaleDocument(operationArgs);
        }

        /// <summary>
        /// Wraps the operation's data in a SaleDocument through the metadata factory. Nearly every
        /// handler starts here, so each handler works on the data carried by its own operationArgs.
        /// </summary>
        private SaleDocument CreateSaleDocument(ExecuteOperationArgs operationArgs)
        {
            return metadataDTOFactory.Create<SaleDocument>(operationArgs, true);
        }

        /// <summary>
        /// Answers whether an operation may run. A non-null base result always wins. Otherwise the
        /// name picks either an unconditional yes or a state check, and unknown names return null.
        /// For example, "Issue" on a document open for editing, not issued and not imported returns
        /// true.
        /// </summary>
        protected override OperationResult CanExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            var baseResult = base.CanExecuteOperation_(operationArgs);
            if (baseResult != null)
                return baseResult;

            // AddItemToList is answered here but has no case in ExecuteOperation_; its work is in
            // the ExecuteAddItemToList override. DisplayPackage and SendAttachmentsToFileHub are
            // always allowed, and their handlers check their own inputs.
            switch (operationArgs.OperationName)
            {
                case "ReadExt":
                case "Update":
                case "QueryBasUpdate":
                case "ChangeVatToPar":
                case "ChangeParToVat":
                case "ShowAutoFilterRow":
                case "HideAutoFilterRow":
                case "PrepareOperationParameters":
                case "QueryLock":
                case "GetPropertyValue":
                case "ShowAdvanceInvoiceSettlement":
                case "AdvanceInvoiceSettlementAfterCreateSaleDocument":
                    return Result.CanExecute(operationArgs);
                case "VatUpdate":
                    return IsEditMode(operationArgs);
                case "PositionUpdate":
                    return CanExecutePositionUpdate(operationArgs);
                case "Issue":
                    return CanExecuteIssueDocument(operationArgs);
                case "PrintFiscalReceipt":
                    return CanExecutePrintFiscalReceipt(operationArgs);
                case "DocCorrection":
                    return CanExecuteDocCorrection(operationArgs);
                case "EvictionCommand":
                    return CanExecuteEvictionCommand(operationArgs);
                case "DisplayPackage":
                    return new OperationResult(operationArgs, true);
                case "SendAttachmentsToFileHub":
                    return new OperationResult(operationArgs, true);
                case "AddItemToList":
                    return new OperationResult(operationArgs, true);
            }
            return null;
        }

        /// <summary>
        /// Runs an operation the same way: base class first, then the name switch, with null for
        /// names not listed. "Update" maps to ExecuteSaveIssuedDocument, and the Show and Hide
        /// auto-filter names share one handler.
        /// </summary>
        protected override OperationResult ExecuteOperation_(ExecuteOperationArgs operationArgs)
        {
            var baseResult = base.ExecuteOperation_(operationArgs);
            if (baseResult != null)
                return baseResult;

            switch (operationArgs.OperationName)
            {
                case "PrepareOperationParameters":
                    return ExecutePrepareOperationParameteres(operationArgs);
                case "ReadExt":
                    return ExecuteReadExt(operationArgs);
                case "QueryBasUpdate":
                    return ExecuteQueryBasUpdate(operationArgs);
                case "PositionUpdate":
                    return ExecutePositionUpdate(operationArgs);
                case "VatUpdate":
                    return ExecuteVatUpdate(operationArgs);
                case "Issue":
                    return ExecuteIssueDocument(operationArgs);
                case "PrintFiscalReceipt":
                    return ExecutePrintFiscalReceipt(operationArgs);
                case "ShowAutoFilterRow":
                case "HideAutoFilterRow":
                    return ExecuteShowAutoFilterRow(operationArgs);
                case "DocCorrection":
                    return ExecuteDocCorrection(operationArgs);
                case "Update":
                    return ExecuteSaveIssuedDocument(operationArgs);
                case "ChangeVatToPar":
                    return ExecuteChangeVatToPar(operationArgs);
                case "ChangeParToVat":
                    return ExecuteChangeParToVat(operationArgs);
                case "EvictionCommand":
                    return EvictionCommandExecuted(operationArgs);
                case "QueryLock":
                    return ExecuteQueryLock(operationArgs);
                case "GetPropertyValue":
                    return ExecuteGetPropertyValue(operationArgs);
                case "ShowAdvanceInvoiceSettlement":
                    return ShowAdvanceInvoiceSettlementExecuted(operationArgs);
                case "AdvanceInvoiceSettlementAfterCreateSaleDocument":
                    return ExecuteAdvanceInvoiceSettlementAfterCreateSaleDocument(operationArgs);
                case "DisplayPackage":
                    return ExecuteDisplayPackage(operationArgs);
                case "SendAttachmentsToFileHub":
                    return ExecuteSendAttachmentsToFileHub(operationArgs);
            }

            return null;
        }

        /// <summary>
        /// Runs the base add step first and returns its result unchanged when it is an error.
        /// Otherwise it adds two parameters to operationArgs: IsPrivate, taken from the FileHub
        /// default privacy setting, and IsExcludedFromSending, taken from the document type. It
        /// then merges operationArgs with the base result. When there are no FileHub settings,
        /// neither parameter is added.
        /// </summary>
        protected override OperationResult ExecuteAddItemToList(ExecuteOperationArgs operationArgs)
        {
            var addToListResult = base.ExecuteAddItemToList(operationArgs);

            if (addToListResult?.IsError == true)
            {
                return addToListResult;
            }

            var settings = _fileHubSettingsService.GetFileHubSettings();

            if (settings != null && operationArgs != null)
            {
                operationArgs.AddParam("IsPrivate", settings.IsAttachmentsDefaultPrivate);
                operationArgs.AddParam("IsExcludedFromSending", IsDocumentExcludedFromSending(operationArgs));
            }

            return Result.Merge(operationArgs, addToListResult);
        }

        /// <summary>
        /// Casts BaseType to DocumentTypeEnum and excludes only the two guarantee invoice kinds.
        /// For example, a GuaranteeServiceInvoice gives true and any other type gives false.
        /// </summary>
        private bool IsDocumentExcludedFromSending(ExecuteOperationArgs operationArgs)
        {
            var documentType = (DocumentTypeEnum)CreateSaleDocument(operationArgs).BaseType.Value;

            switch (documentType)
            {
                case DocumentTypeEnum.GuaranteeInvoice:
                case DocumentTypeEnum.GuaranteeServiceInvoice:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Three checks in order: the base check, then bonus-correction sources, then permission. A
        /// saved document (Id &gt; 0) that is not itself a bonus correction, but is recorded as the
        /// source of one, cannot be edited. A new document (Id 0) skips the repository lookup. The
        /// permission check runs last, so its message appears only when the earlier checks passed.
        /// </summary>
        protected override OperationResult CanEditIssuedDocument(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            var result = base.CanEditIssuedDocument(operationArgs, doc);
            if (result.IsError)
                return result;

            if (doc.Id.Value > 0
                && !CreateSaleDocument(operationArgs).IsBonusCorrection.Value
                && _bonusCorrectionDocumentRelationRepository.IsSourceOfBonusCorrection(doc.Id.Value))
            {
                return Result.Error(operationArgs, BaseDocumentMessages.CannotEditDocumentIsCorrected(doc.Name.Value, doc.DocumentNumber.Value));
            }

            if (!HasAccess("HMF2050"))
            {
                return Result.Error(operationArgs, TradeBaseDocumentMessages.NoPermissionForEditingIssuedDocument(loginService.CurrentUser.Login));
            }

            return result;
        }

        /// <summary>
        /// Saves an issued document. The edit lock on the document and its related records is
        /// released first; a failed unlock stops the save before anything is written. When the save
        /// reports 0 updated records, the lock is taken again so the document stays in the state it
        /// had before the attempt. On success the unlock's result values are passed into the final
        /// result.
        /// </summary>
        private OperationResult ExecuteSaveIssuedDocument(ExecuteOperationArgs operationArgs)
        {
            var document = CreateSaleDocument(operationArgs);
            OperationResult unlockOperation =
                document.ExecuteOperation(PrilaDex.Common.Metadata.API.DTO.Operations.Unlock, operationArgs.Clone());
            if (unlockOperation.IsError)
            {
                return Result.Error(operationArgs, "Nie udało się zdjąć blokady edycji z wszystkich powiązanych dokumentów.");
            }

            var updated = ioRecService.Save_SaleDocument(document, operationArgs, 16);
            if (updated == 0)
            {
                document.ExecuteOperation(PrilaDex.Common.Metadata.API.DTO.Operations.Lock, operationArgs.Clone());
                return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Zapisz"));
            }

            return metadataDTOFactory.GetResult(document, operationArgs, unlockOperation.ResultValues);
        }

        /// <summary>
        /// A correction is offered only outside edit mode for an issued, non-cancelled document.
        /// For example, an issued invoice open for editing gives false until editing ends.
        /// </summary>
        private OperationResult CanExecuteDocCorrection(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);

            var editMode = EditMode(operationArgs);
            var isIssued = doc.IsIssued.Value;
            var isCanceled = doc.Canceled.Value;

            return new OperationResult(operationArgs, !editMode && isIssued && !isCanceled);
        }

        /// <summary>
        /// Order: permission, then KSeF status, then the correction kind. The KSeF check can ask
        /// the user and stop the whole operation sequence. Bonus corrections open a correction
        /// window for this document id. Other documents go through
        /// correctionDocService.OpenCorrectionDoc.
        /// </summary>
        private OperationResult ExecuteDocCorrection(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);

            if (!HasAccess("HMF2230"))
            {
                var message = loginService.CurrentUser.Login;
                return Result.Error(operationArgs, TradeBaseDocumentMessages.NoPermissionForCorrectingDocument(message));
            }

            // When the check passes, its result is not used further; the variable is then reused
            // for the correction service result.
            var result = CheckKsefStatus(operationArgs, doc);
            if (result.BreakOperationsSequence)
            {
                return result;
            }

            if (doc.IsBonusCorrection.Value)
            {
                var popupServiceResult = _correctionViewerService.ShowCorrectionWindow(new List<int> { doc.Id.Value }, "BonusCorrection");
                return new OperationResult(operationArgs, popupServiceResult.OperationResult);
            }

            result = correctionDocService.OpenCorrectionDoc(operationArgs);
            return new OperationResult(operationArgs, result);
        }

        /// <summary>
        /// Lets the correction continue silently when the KSeF state allows it. Otherwise it asks
        /// the user, and only a Yes answer continues. StatusKsef must hold a value, because it is
        /// unwrapped with .Value before the enum cast.
        /// </summary>
        private OperationResult CheckKsefStatus(ExecuteOperationArgs args, SaleDocument doc)
        {
            // jeżeli status jest akceptowalny nie wykonujemy dalszego kodu
            if (ksefStatusVerification.IsAllowedToCorrectDocument((KSeFInvoiceState)doc.StatusKsef.Value.Value))
            {
                return Result.Ok(args);
            }

            var buttonResult = ael.ShowQuestion($"Faktura '{doc.Name.Value} {doc.DocumentNumber.Value}' nie została zaakceptowana w KSeF. Czy na pewno chcesz wystawić do niej korektę?");
            if (buttonResult == MessageResult.Yes)
            {
                return Result.Ok(args);
            }

            // Any answer other than Yes gives a false result with BreakOperationsSequence set, so
            // ExecuteDocCorrection returns it at once and no correction window opens.
            var operationResult = new OperationResult(args, false);
            operationResult.BreakOperationsSequence = true;
            return operationResult;
        }

        /// <summary>
        /// Serves both auto-filter operations. The flag is true only for "ShowAutoFilterRow", so
        /// "HideAutoFilterRow" returns the same data with the flag false.
        /// </summary>
        private OperationResult ExecuteShowAutoFilterRow(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, operationArgs.Data)
            {
                ["ShowAutoFilterRow"] = operationArgs.OperationName.Equals("ShowAutoFilterRow")
            };
        }

        /// <summary>
        /// Collects the records that must be refreshed after changes to this document and returns
        /// them under "BasUpdate", as an empty list when there are none. The first entry, when
        /// present, is the transaction of the document this correction points to. Then come the
        /// related documents when the document settles advance invoices. Every entry is marked as a
        /// local Update with Id and TerminalId 0.
        /// </summary>
        private OperationResult ExecuteQueryBasUpdate(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);
            var result = new OperationResult(operationArgs);
            var basUpdateList = new List<BasUpdateInfo>();

            var transactionId = GetTransactionIdForCorrectedSaleDocument(doc);
            if (transactionId != null)
            {
                basUpdateList.Add(new BasUpdateInfo()
                {
                    Id = 0,
                    TableName = Handel.Interfaces.Enums.Tables.TR.ToString(),
                    RecordId = transactionId.Value,
                    Operation = OperationType.Update,
                    TerminalId = 0,
                    isLocalChange = true
                });
            }

            if (IsAdvanceInvoiceSettlement(doc))
            {

                // The table name comes from Enum.GetName over DocumentTypeId. An id with no Tables
                // member gives null and is dropped by the Where, as is any entry with RecordId 0.
                // For example, a related foreign order whose DocumentTypeId equals (int)Tables.ZO
                // becomes an entry for table "ZO".
                basUpdateList.AddRange(
                                doc.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>()
                                    .Select((p, i) => new BasUpdateInfo()
                                    {
                                        Id = 0,
                                        TableName = Enum.GetName(typeof(Handel.Interfaces.Enums.Tables), p.DocumentTypeId.Value),
                                        RecordId = p.Id.Value,
                                        Operation = OperationType.Update,
                                        TerminalId = 0,
                                        isLocalChange = true
                                    })
                                    .Where((p, i) => !String.IsNullOrEmpty(p.TableName) && p.RecordId != 0)
                                    .ToList());
            }

            result["BasUpdate"] = basUpdateList;

            return result;
        }

        /// <summary>
        /// True only when a foreign order with advance invoices exists and at least one real,
        /// uncorrected document position carries advance invoice settlement positions. The loop
        /// returns at the first such position.
        /// </summary>
        private bool IsAdvanceInvoiceSettlement(SaleDocument doc)
        {
            if (doc.ForeignOrderWithAdvanceInvoiceExists.Value)
            {                
                for (int i = 0; i < doc.DocumentPositions.Count; i++)
                {
                    var docPosition = doc.DocumentPositions.Get<SalePosition>(i);
                    if (docPosition.IsDocumentPosition.Value && !docPosition.IsCorrectedPosition.Value &&
                        docPosition.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props).Any())
                    {
                        return true;
                    }                    
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for documents that are not corrections. A missing CorrectedDocumentId is
        /// passed as 0. When no transaction is found, the null-conditional gives null and no
        /// transaction entry is added.
        /// </summary>
        private int? GetTransactionIdForCorrectedSaleDocument(SaleDocument saleDocument)
        {
            if (!saleDocument.IsCorrection.Value)
            {
                return null;
            }

            var transaction = _transactionRepository.GetTransactionForSaleDocument(saleDocument.CorrectedDocumentId.Value.GetValueOrDefault());
            return transaction?.Id;
        }

        /// <summary>
        /// Issuing needs the opposite of correction and fiscal printing: the document must be open
        /// for editing, not yet issued and not marked HmImported.
        /// </summary>
        private OperationResult CanExecuteIssueDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateDocument(operationArgs);

            var editMode = EditMode(operationArgs);
            var isIssued = doc.IsIssued.Value;

            return new OperationResult(operationArgs, editMode && !isIssued && !doc.HmImported.Value);
        }

        /// <summary>
        /// Returns false only when settlements exist and the user declines them; in that case the
        /// settlement window opens with false as its third argument. Any nonzero settlement amount
        /// marks the document as settled, but only amounts that are not set elements are added to
        /// the total shown. For example, a set with 100 and its element with 40 show 100. Group
        /// corrections, incompatible currencies or no related advance invoices skip every prompt.
        /// </summary>
        private bool CheckTheUserAcceptSettlementOfInvoice(ExecuteOperationArgs operationArgs, SaleDocument doc) 
        {
            if (doc.ForeignOrderWithAdvanceInvoiceExists.Value && doc.CompatibleCurrencies.Value && !doc.IsGroupCorrection.Value)
            {
                var alreadySettled = false; 
                var sumToSettle = default(decimal);

                for (int i = 0; i < doc.DocumentPositions.Count; i++)
                {
                    var docPosition = doc.DocumentPositions.Get<SalePosition>(i);

                    if (docPosition.IsDocumentPosition.Value && !docPosition.IsCorrectedPosition.Value)
                    {
                        foreach (var advances in docPosition.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props))
                        {
                            if (advances.SettlementAmount != decimal.Zero)
                            {
                                if (!alreadySettled)
                                {
                                    alreadySettled = true;
                                }
                                if (!advances.IsElementOfSet)
                                {
                                    sumToSettle += advances.SettlementAmount;
                                }                                
                            }
                        }
                    }
                }

                if (alreadySettled)
                {
                    if (ael.ShowQuestion(String.Format("Dokument został rozliczony z zaliczkami, w kwocie {0:N2} {1}.\r\nCzy akceptujesz rozliczenie ?",
                        sumToSettle, doc.Currency.Value)) != MessageResult.Yes)
                    {
                        advanceInvoiceSettlementService.ShowWindow(operationArgs, doc, false);
                        
                        return false;
                    }
                }
                else if (doc.ForeignOrderWithAdvanceInvoiceExists.Value && !doc.CompatibleVAT.Value)
                {                    
                    var relatedForeignOrder = doc.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>().FirstOrDefault(r => r.DocumentTypeId.Value == (int)Handel.Interfaces.Enums.Tables.ZO);
                    if (relatedAdvanceInvoiceRepository.GetAdvanceInvoicesTotal(relatedForeignOrder?.Id?.Value ?? 0) != decimal.Zero)
                    {
                        ael.ShowMessage("Nie można rozliczyć dokumentu w zerowej stawce VAT z zaliczkami. " +
                                        "Aby rozliczyć ten typ dokumentu z zaliczkami, konieczne jest oznaczenie typu dokumentu zamówienia obcego znacznikiem 'zerowa stawka VAT'.");
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Bonus corrections take the repository-based path; every other sale document takes the
        /// classic issue service path.
        /// </summary>
        private OperationResult ExecuteIssueDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);

            if (!doc.IsBonusCorrection.Value)
            {
                return ExecuteClassicIssueDocument(doc, operationArgs);
            }

            return ExecuteNewIssueDocument(doc, operationArgs);
        }

        /// <summary>
        /// Classic issue sequence: confirm advance settlements, update the record when needed,
        /// release the lock, issue, and on failure take the lock back and report. The opening guard
        /// refuses bonus corrections even if this method is reached directly. After a successful
        /// issue, guarantee types notify their foreign order, a fiscal receipt may be printed, and
        /// the unlock result values are merged in.
        /// </summary>
        private OperationResult ExecuteClassicIssueDocument(SaleDocument doc, ExecuteOperationArgs operationArgs)
        {
            if (doc.IsBonusCorrection.Value)
            {
                return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
            }

            var doPromptConfirmation = true;
            // The tag check is a substring test. For example, tags containing "NoConfirmDlg" turn
            // off the confirmation dialog, while no tags at all keep it on.
            var commandOperationTags = operationArgs.GetParam("CommandOperationTags", (string)null);
            if (commandOperationTags != null)
            {
                doPromptConfirmation = !commandOperationTags.Contains("NoConfirmDlg");
            }


            if (!CheckTheUserAcceptSettlementOfInvoice(operationArgs, doc))
            {
                return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
            }

            OperationResult updateResult;
            // Pending edits are written without validation while the lock is still held. The step
            // is skipped when the caller marks the record as up to date; GetOperations declares
            // Issue with UpdateRecordBeforeExecution.
            if (!operationArgs.TestParam(MetadataConsts.OperationsParams.IsRecordUpToDate))
            {
                updateResult = doc.ExecuteOperation(
                    PrilaDex.Common.Metadata.API.DTO.Operations.UpdateWithoutValidation, operationArgs.Clone());
                if (updateResult.IsError)
                    return updateResult;
            }

            // The issue service runs with the edit lock released. If issuing fails, the lock is
            // taken again below so the document returns to its edited, locked state.
            OperationResult unlockingResult = doc.ExecuteOperation(
                PrilaDex.Common.Metadata.API.DTO.Operations.Unlock, operationArgs.Clone());
            if (unlockingResult.IsError)                            
                return unlockingResult;

            (bool result, string message) resultIssueDocument = issueDocumentService.IssueDocument(doc, displayDialog: doPromptConfirmation, nOptimization: 60);
            if (!resultIssueDocument.result)
            {
                OperationResult lockingResult = doc.ExecuteOperation(
                    PrilaDex.Common.Metadata.API.DTO.Operations.Lock, operationArgs.Clone());
                if (lockingResult.IsError)
                {
                    return lockingResult;
                }

                // The issue service's own message is shown when there is one; an empty or null
                // message falls back to the generic interrupted-operation text for "Wystaw".
                return !String.IsNullOrEmpty(resultIssueDocument.message) ? Result.Error(operationArgs, resultIssueDocument.message) : Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
            }

            // For the four guarantee invoice kinds, an update of the related foreign order record
            // (table "ZO") is published after issue.
            var docType = (DocumentTypeEnum)doc.BaseType.Value;
            if (docType is DocumentTypeEnum.GuaranteeInvoice or DocumentTypeEnum.InvoiceToGuaranteeInvoice or DocumentTypeEnum.GuaranteeServiceInvoice or DocumentTypeEnum.InvoiceToGuaranteeServiceInvoice)
            {
                Publish("ZO", doc.RelatedForeignOrderDocumentId.Value, OperationType.Update);
            }

            // Prints a fiscal receipt only when the document type asks for it. The unlock result
            // values are merged afterwards so the caller still receives them.
            var operationResult = PrintFiscalReceiptIfNeeded(operationArgs, doc);
            operationResult.Merge(unlockingResult.ResultValues);

            return operationResult;
        }

        /// <summary>
        /// Issue path for bonus corrections, which marks the document issued directly in the
        /// repository. Cancel in the number dialog stops the issue. Yes asks for a postfix on the
        /// number, and any other answer issues without one. After issuing it notifies dependent
        /// records, may queue KSeF sending, and may run the OnAfterInsert report procedure between
        /// an unlock and a relock.
        /// </summary>
        private OperationResult ExecuteNewIssueDocument(SaleDocument doc, ExecuteOperationArgs operationArgs)
        {
            if (!doc.IsBonusCorrection.Value)
            {
                return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
            }

            var docNumberDialogResult = _documentNumberValidateService.ValidateAndAsk(operationArgs);
            if (docNumberDialogResult == MessageResult.Cancel)
            {
                return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
            }

            var addPostfixToNumber = docNumberDialogResult == MessageResult.Yes;

            // As in the classic path, unsaved changes are written without validation unless the
            // caller says the record is already up to date.
            if (!operationArgs.TestParam(MetadataConsts.OperationsParams.IsRecordUpToDate))
            {
                var updateOperation = doc.ExecuteOperation(PrilaDex.Common.Metadata.API.DTO.Operations.UpdateWithoutValidation, operationArgs.Clone());
                if (updateOperation.IsError)
                    return updateOperation;
            }

            try
            {
                // Unlike the classic path, the lock is not released before this write; the unlock
                // and lock pair appears only around the report procedure below.
                _saleDocumentRepository.SetSaleDocumentIssued(doc.Id.Value, loginService.CurrentUser.Id, addPostfixToNumber);
            }
            catch (Exception e)
            {
                // A failure whose message names the IDX_DK_TYP_KOD_BUFOR index becomes a readable
                // duplicate-number error. Any other exception is rethrown with "throw;", which
                // keeps its original stack trace.
                if (e.Message.Contains("IDX_DK_TYP_KOD_BUFOR"))
                {
                    var message = $"Nie można wystawić dokumentu z numerem kolejnym '{doc.DocumentNumber.Value}'.\n" +
                                  "Dokument o takim numerze został już wystawiony.\u00a0\n\n" +
                                  "Przyczyną tego może być :\n" +
                                  "• ręczne nadanie takiego numeru wcześniej wystawianemu dokumentowi.\n" +
                                  "• niepoprawnie skonstruowany szablon serii tego dokumentu.";
                    return Result.Error(operationArgs, message);
                }
                else
                    throw;
            }

            // Published before IsIssued is set on the in-memory document; the publication uses
            // only the document id and related-document ids.
            NotifyAfterIssueBonusCorrection(doc);

            // Set locally so that the result built below already reports the document as issued,
            // matching the repository write.
            doc.IsIssued.Value = true;

            // Queues KSeF sending only when all three hold: the user has the HMF2251 access, the
            // mapper treats the base type as a KSeF document, and auto-send for this department
            // and document type is not NoSend. The stored status and the in-memory status are both
            // set to Oczekuje, so the returned result and the database agree.
            if (HasAccess("HMF2251") && _hMeArchiveDictionaryMapper.IsKsefDocumentType((int)doc.BaseType.Value) &&
                _ksefSettingsRepository.ReadAutoSend(doc.DepartmentId.Value, doc.DocumentTypeShortcut.Value) != KsefAutoSendEnum.NoSend)
            {
                _ksefSaleDocumentRepository.UpdateOnlyKsefStatus(doc.Id.Value, new SaleDocumentKsefDTO { statusKsef = (int)CommonDocuments.Client.API.Enums.KsefDocumentStatus.Oczekuje });
                doc.StatusKsef.Value = (int)CommonDocuments.Client.API.Enums.KsefDocumentStatus.Oczekuje;
            }

            var issueResult = metadataDTOFactory.GetResult(doc, operationArgs);            

            // The report procedure runs with the lock released and bUpdateDoc false, and its
            // values are merged into issueResult. When the unlock or relock fails, that failed
            // result is returned instead of issueResult.
            if (_amBasicDocumentService.IsReportProcEnabled(MetadataConsts.ReportProcedures.OnAfterInsert, doc))
            {
                var unlockResult = doc.ExecuteOperation(PrilaDex.Common.Metadata.API.DTO.Operations.Unlock, operationArgs.Clone());
                if (unlockResult.IsError)
                    return unlockResult;

                var execResult = _amBasicDocumentService.RunReportProc(MetadataConsts.ReportProcedures.OnAfterInsert, operationArgs, doc, bUpdateDoc: false);
                issueResult.Merge(execResult, dataToValuesService);

                var lockResult = doc.ExecuteOperation(PrilaDex.Common.Metadata.API.DTO.Operations.Lock, operationArgs.Clone());
                if (lockResult.IsError)
                    return lockResult;
            }            
            return issueResult;
        }

        /// <summary>
        /// Publishes a DK update for the issued document and then one for each related document
        /// whose DocumentType text is exactly "Dokumenty korygowane". Related documents with any
        /// other label are not announced.
        /// </summary>
        private void NotifyAfterIssueBonusCorrection(SaleDocument doc)
        {
            _basUpdateSubscription.Publish(
                nameof(Handel.Interfaces.Enums.Tables.DK),
                doc.Id.Value,
                OperationType.Update);

            foreach (var correctedDocId in doc.RelatedDocuments
                .GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>()
                .Where(p =>
                    p.DocumentType.Value == "Dokumenty korygowane")
                .Select(p => p.Id.Value))
            {
                _basUpdateSubscription.Publish(
                    nameof(Handel.Interfaces.Enums.Tables.DK),
                    correctedDocId,
                    OperationType.Update);
            }
        }

        /// <summary>
        /// Fiscal printing needs all of these: not in edit mode, issued, not yet fiscalized, not
        /// cancelled, not imported, and neither a correction nor a bonus correction. For example,
        /// an issued, unfiscalized correction gives false.
        /// </summary>
        private OperationResult CanExecutePrintFiscalReceipt(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);

            var editMode = EditMode(operationArgs);
            var isIssued = doc.IsIssued.Value;
            var isCanceled = doc.Canceled.Value;
            var isImported = doc.HmImported.Value;
            var isNotFiscalized = doc.FiscalizationState.Value == NotFiscalizedState;
            var isCorrection = doc.IsCorrection.Value;
            var isBonusCorrection = doc.IsBonusCorrection.Value;

            return new OperationResult(operationArgs, !editMode && isIssued && isNotFiscalized && !isCanceled && !isImported && !isCorrection && !isBonusCorrection);
        }

        private OperationResult ExecutePrintFiscalReceipt(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);

            return PrintFiscalReceipt(operationArgs, doc);
        }

        /// <summary>
        /// Prints automatically only for a not yet fiscalized document whose type record, found by
        /// the type shortcut code, has both of the two lowest Flag bits set. For example, Flag 7
        /// gives 7 &amp; 3 = 3 and prints, while Flag 2 gives 2 and does not. A missing type
        /// record, or an already fiscalized document, just returns the document result.
        /// </summary>
        private OperationResult PrintFiscalReceiptIfNeeded(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            if (doc.FiscalizationState.Value == NotFiscalizedState)
            {
                using (var dbContext = tradeDbContextFactory.Create())
                {
                    var docTypeEntity =
                        dbContext.DocumentTypes.FirstOrDefault(x => x.Code == doc.DocumentTypeShortcut.Value);
                    if (docTypeEntity != null && (docTypeEntity.Flag & 3) == 3)
                    {
                        return PrintFiscalReceipt(operationArgs, doc);
                    }
                }
            }
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Advance invoices that are not corrections may first need the user's confirmation when
        /// the work parameter asks for a warning; refusal breaks the operation sequence. The
        /// fiscalization itself runs through the navigator. Afterwards the state is read back from
        /// the database instead of being taken from the in-memory document, so the result shows
        /// what the fiscalization step stored. A matching SaleDocumentsDto row must exist, because
        /// its FiscalizationState is read without a null check.
        /// </summary>
        private OperationResult PrintFiscalReceipt(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            if (doc.IsAdvanceInvoice() && !doc.IsCorrection.Value && workParametersRepository.ShouldWarnBeforeAdvanceInvoiceFiscalization() &&
                !saleDocumentConditionalConfirmationService.ConfirmAdvanceInvoiceFiscalization(operationArgs))
            {
                return Result.BreakOperations<SaleBaseDocument>(operationArgs);
            }

            hmfNavigator.OpenDocumentFiscalization(doc.Id.Value);

            SaleDocumentDTO saleDocumentDTO;
            using (var dbContext = tradeDbContextFactory.Create())
            {
                saleDocumentDTO =
                    dbContext.SaleDocumentsDto.FirstOrDefault(x => x.Id == doc.Id.Value);
            }
              
            doc.FiscalizationState.Value = saleDocumentDTO.FiscalizationState;

            var printFiscalReceiptMetadataDTOFactoryResult = metadataDTOFactory.GetResult(doc, operationArgs);
            // If the stored state is still "not fiscalized" after the navigator returns, an error
            // message is added to the result rather than returning an error result, so the
            // document data is still sent back. A null DataXPath places the message at "/".
            if (doc.FiscalizationState.Value == NotFiscalizedState)
            {
                printFiscalReceiptMetadataDTOFactoryResult.Messages.Add(new DataFieldMessage
                {
                    Message = $"Fiskalizacja dokumentu '{doc.DocumentNumber.Value}' nie powodła się.",
                    Severity = MessageSeverity.Error,
                    XPath = operationArgs.DataXPath ?? "/"
                });
            }
            return printFiscalReceiptMetadataDTOFactoryResult;
        }

        /// <summary>
        /// Position updates are allowed only while the document is open for editing and not yet
        /// issued.
        /// </summary>
        private OperationResult CanExecutePositionUpdate(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateDocument(operationArgs);
            var editMode = EditMode(operationArgs);
            var isIssued = doc.IsIssued.Value;

            return new OperationResult(operationArgs, !isIssued && editMode);
        }

        /// <summary>
        /// Returns an empty result; for this operation the class only decides availability, in
        /// CanExecuteOperation_.
        /// </summary>
        private OperationResult ExecutePositionUpdate(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Returns an empty result; availability is decided through IsEditMode in
        /// CanExecuteOperation_.
        /// </summary>
        private OperationResult ExecuteVatUpdate(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Passes only SaleDocument instances to the base creation logic; any other document type
        /// gets the invalid-type error.
        /// </summary>
        protected override OperationResult ExecuteNew(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is SaleDocument saleDocument)
            {
                return base.ExecuteNew(operationArgs, saleDocument);
            }
            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// Fills values derived at read time. The KH3 non-payer flag is cleared when that feature
        /// is hidden, and the full addresses are rebuilt. The corrected document's VAT exchange
        /// rate is loaded. For corrections, positions are reindexed. Set totals and advance
        /// settlement positions are recalculated only when every set has its elements. Advance
        /// invoices also get a dropdown source of related foreign order positions.
        /// </summary>
        private OperationResult ExecuteReadExt(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);

            if (doc.IsNonPayerContractorDocument.Value && _workParametersRepository.HideFunctionalityKh3())
            {
                doc.IsNonPayerContractorDocument.Value = false;
            }

            doc.ReceiverData.Address.FullAddress.Value = doc.ReceiverData.Address.GetFullAddress();
            doc.NonPayerContractorData.Address.FullAddress.Value = doc.NonPayerContractorData.Address.GetFullAddress();

            if (doc.CorrectedDocumentId.Value.GetValueOrDefault() != 0)
            {
                // IsCurrencyRateCorrected is true only when the corrected document's rate differs
                // from this document's rate and this document is not a correction. For example,
                // 4.30 against 4.35 on a plain document gives true. With no corrected document,
                // the rate becomes 1 and the flag false.
                var currencyExchangeRate = correctionDocService.GetDocumentCurrencyVATRate(doc.CorrectedDocumentId.Value.GetValueOrDefault());
                doc.CurrencyRateCorrected.Value = currencyExchangeRate;
                doc.IsCurrencyRateCorrected.Value =
                    currencyExchangeRate != doc.ExchangeRate.Value && !doc.IsCorrection.Value;
            }
            else
            {
                doc.CurrencyRateCorrected.Value = 1;
                doc.IsCurrencyRateCorrected.Value = false;
            }

            // Sets without their elements skip reindexing and both recalculations, because those
            // steps read set elements.
            var hasSetsWithoutElements = doc.HasSetsWithoutElements();

            if (doc.IsCorrection.Value && !hasSetsWithoutElements)
            {
                _documentPositionsIndexer.ReindexPositions(doc);
            }
            if (!hasSetsWithoutElements)
            {
                RecalculateSetAdvanceInvoiceValueGross(doc);
                _spservice.RecalculateAdvanceInvoiceSettlementPosition(operationArgs, doc);
            }

            var result = metadataDTOFactory.GetResult(doc, operationArgs);

            if (doc.IsAdvanceInvoice())
            {
                // The dropdown data is returned under QueryableSources as
                // "RelatedForeignOrderPositions" and is not stored in the document.
                var positions = advanceInvoicePositionsService.GetRelatedForeignOrderPositionsForDropdown(doc);

                result["QueryableSources"] = new Dictionary<string, object>
                {
                    ["RelatedForeignOrderPositions"] = positions
                };
            }

            return result;
        }

        /// <summary>
        /// Makes each set position's advance gross value equal the sum of its elements, matching
        /// elements by ParentId to the set's NodeId and counting a null value as 0. For example,
        /// elements with 30 and null give 30; a set holding 25 is changed to 30 and marked
        /// modified. When the new sum is 0, all advance settlement positions of that set are
        /// deleted.
        /// </summary>
        private void RecalculateSetAdvanceInvoiceValueGross(SaleDocument doc)
        {
            var sets = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props).Where(a => a.IsSet).ToList();
            foreach (var set in sets)
            {
                var elements = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props).Where((a => a.IsElementOfSet && a.ParentId == set.NodeId)).ToList();
                decimal? sum = elements.Sum(a => a.AdvanceInvoiceValueGross.GetValueOrDefault());
                if (set.AdvanceInvoiceValueGross.GetValueOrDefault() != sum)
                {
                    set.AdvanceInvoiceValueGross = sum;
                    set._Modified = true;
                    doc.DocumentPositions.SetItem(set, SalePositionLight.Props);
                    if (sum == 0)
                    {
                        // The full SalePosition is found by Id, because the settlement collection
                        // is not part of the light projection used above.
                        doc.DocumentPositions.GetItems<SalePosition>().Where( (a => a.Id.Value == set.Id)).FirstOrDefault().AdvanceInvoiceSettlementPositions.DeleteAll();
                    }
                }
            }
        }

        /// <summary>
        /// The base handler runs first and the sale-specific handler second; their results are
        /// merged. Non-sale documents get the invalid-type error.
        /// </summary>
        protected override OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is SaleDocument saleDocument)
            {
                var after = base.ExecuteValueChanged(operationArgs, saleDocument);
                var result = ExecuteValueChanged_(operationArgs, saleDocument);
                return Merge(after, result);
            }
            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// Reacts to a single field change described by EventParams; without EventParams it returns
        /// an empty result. Only the first matching field branch runs. Branches that leave result
        /// null then go through the register-date and split-payment steps. The exchange-rate
        /// handling always runs afterwards, and any exception becomes an error result carrying its
        /// message.
        /// </summary>
        private OperationResult ExecuteValueChanged_(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            try
            {
                if (operationArgs.OperationParams.ContainsKey(MetadataConsts.ExecuteOperationParams.EventParams))
                {
                    OperationResult result = null;

                    var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;

                    // A contractor change refreshes the EU VAT settings of every position.
                    if (doc.ContractorId.IsField(eventParams.FieldPath))
                    {
                        _positionVatUeService.UpdateVatUeInPositions(doc);
                    }
                    else if (doc.IssueDate.IsField(eventParams.FieldPath))
                    {
                        // An issue-date change recomputes the register method. The in-register
                        // date is then recalculated in the shared step below, since IssueDate is
                        // one of its trigger fields.
                        doc.RegisterMethod.Value = (int)registerMethodService.GetRegisterMethod(doc);
                    }
                    else if (doc.InRegisterDate.IsField(eventParams.FieldPath) && doc.CashSettled.Value != 0)
                    {
                        doc.InRegisterDate.Value = Convert.ToDateTime(eventParams.OldValue);
                        result = metadataDTOFactory.GetResult(doc, operationArgs);
                    }
                    else if (doc.CalculateVatMethod.IsField(eventParams.FieldPath))
                    {
                        // Changing the VAT calculation method recomputes net, VAT and gross
                        // values, and then advance settlements when the document asks for it; the
                        // result is built with a null third argument.
                        _vatCalculationService.CalculateNetVatGrossValues(doc);
                        if (doc.ShouldReCalculateSettlementOfAdvanceInvoices())
                        {
                            salePositionCalculationService.ReCalculateSettlementOfAdvanceInvoices(doc);
                        }
                        result = metadataDTOFactory.GetResult(doc, operationArgs, null);
                    }
                    else if (doc.PriceKind.IsField(eventParams.FieldPath))
                    {
                        if (doc.ShouldReCalculateSettlementOfAdvanceInvoices())
                        {
                            salePositionCalculationService.ReCalculateSettlementOfAdvanceInvoices(doc);
                        }                        
                    }
                    else if (doc.ReservationType.IsField(eventParams.FieldPath))
                    {
                        // Pushes the document reservation type to eligible positions and
                        // recalculates their reservations.
                        SetPositionReservationType(doc, operationArgs);
                    }
                    else if (doc.SaleRegister.IsField(eventParams.FieldPath))
                    {
                        // Positions that followed the old register follow the new one. OldValue
                        // must be a boxed int for this cast.
                        SetPositionVatRegister(doc, (int)eventParams.OldValue);
                    }
                    else if (doc.IsSmeProcedure.IsField(eventParams.FieldPath))
                    {
                        // For every position that is not a set element, the VAT rate is chosen
                        // again from the document and the product's rate (null when the position
                        // has no product), the VAT register is updated including sets, and the
                        // position is recalculated.
                        foreach (var doc_Position in doc.DocumentPositions.GetItems<SalePosition>())
                        {
                            if (!doc_Position.IsElementOfSet.Value)
                            {
                                Product productInfo = null;
                                if (doc_Position.ProductId.Value > 0)
                                {
                                    productInfo = _productRepository.GetProduct(doc_Position.ProductId.Value);
                                }

                                doc_Position.VatRateId.Value = _saleBasePositionUpdateService
                                    .GetVatRateIdForPosition(doc, productInfo?.VatRateId);

                                salePositionCalculationService.UpdateVatRegisterIncludingSets(doc_Position, doc);

                                salePositionCalculationService.EfficientCalculation(doc, doc_Position,
                                    RecalculateVariant.ImportedPosition, doc_Position.VatRateId.XPath, false);
                            }
                        }
                    }

                    // Reached by the branches that did not build a result, including changes to
                    // fields no branch handles. Register date and split payment are checked
                    // against the changed field before the result is built.
                    if (result == null)
                    {
                        if (ShouldCalculateInRegisterDate(doc, eventParams.FieldPath))
                        {
                            doc.InRegisterDate.Value = CalculateInRegisterDate(eventParams, doc);
                        }

                        if (ShouldChangeSplitPayment(doc, eventParams.FieldPath))
                        {
                            saleBaseDocumentBusinessService.SetSplitPayment(doc);
                        }
                        result = metadataDTOFactory.GetResult(doc, operationArgs);
                    }

                    // Exchange-rate handling runs after every branch, including the reverted
                    // in-register-date case, and its result is merged in.
                    var exchangeRateResult = ExchangeRateChanged(operationArgs, eventParams, doc);

                    result = Merge(result, exchangeRateResult);

                    if (doc.IsIssued.Value)
                    {
                        // For an issued document the result carries BlockUpdateOnValueChanged,
                        // which the metadata layer reads after a value change.
                        result[MetadataConsts.ExecuteOperationParams.BlockUpdateOnValueChanged] = true;
                    }

                    return result;
                }
                return new OperationResult(operationArgs);
            }
            catch (Exception e)
            {
                return new OperationResult(operationArgs, e.Message, MessageSeverity.Error);
            }
        }

        /// <summary>
        /// Handles changes of the VAT or CIT/PIT exchange rate, undoing them where the rules
        /// require. A correction of an advance invoice for a foreign order must use the corrected
        /// document's rate, and the user may refuse a different one. Non-positive rates are undone.
        /// Rates coming from an import are undone and the import flag is cleared. On corrections, a
        /// confirmed change adds currency correction positions. Every other field falls through to
        /// the general currency recalculation at the end.
        /// </summary>
        private OperationResult ExchangeRateChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, SaleDocument doc)
        {
            var exchangeRateChanged = doc.ExchangeRate.IsField(eventParams.FieldPath);
            var exchangeRateCITPITChanged = doc.ExchangeRatePIT.IsField(eventParams.FieldPath);

            if (exchangeRateChanged || exchangeRateCITPITChanged)
            {
                // OldValue must be a boxed decimal or null for this cast; it is the value restored
                // by every revert below.
                var oldValue = (decimal?)eventParams.OldValue;

                if (doc.BaseType.Value == (int)DocumentTypeEnum.CorrectionOfAdvanceInvoiceForeignOrder)
                {
                    var hasChanged = false;
                    decimal? newValue;
                    decimal documentRate;

                    if (exchangeRateChanged)
                    {
                        newValue = doc.ExchangeRate.Value;
                        documentRate = saleDocumentCorrectionService.GetDocumentCurrencyVATRate(doc.CorrectedDocumentId.Value.GetValueOrDefault());

                        hasChanged = newValue != documentRate;
                    }
                    else if (exchangeRateCITPITChanged)
                    {
                        newValue = doc.ExchangeRatePIT.Value;
                        documentRate = saleDocumentCorrectionService.GetDocumentCurrencyCITPITRate(doc.CorrectedDocumentId.Value.GetValueOrDefault());

                        hasChanged = newValue != documentRate;
                    }
                    // For example, when the corrected document's VAT rate is 4.20 and the user
                    // types 4.25, hasChanged is true. Answering No restores the old value and
                    // returns. Any other answer keeps the new rate and continues with the checks
                    // below.
                    if (hasChanged && ael.ShowQuestion("W korekcie zaliczki walutowej z zamówienia należy stosować kurs waluty obcej z dokumentu korygowanego.\n\nCzy kontynuować ?", "Pytanie") == MessageResult.No)
                    {
                        exchangeRateGetterAndSetterService.RevertExchangeRate(doc, exchangeRateChanged, exchangeRateCITPITChanged, oldValue);
                        return metadataDTOFactory.GetResult(doc, operationArgs);
                    }
                }

                exchangeRateGetterAndSetterService.RevertNonPositiveExchangeRate(doc, exchangeRateChanged, exchangeRateCITPITChanged, oldValue);
                // When the rate change comes from the "Import kursów walutowych" parameter, the
                // change is undone and the result resets that flag to false.
                if (operationArgs.GetParam("Import kursów walutowych", false))
                {
                    exchangeRateGetterAndSetterService.RevertExchangeRate(doc, exchangeRateChanged, exchangeRateCITPITChanged, oldValue);
                    var result = metadataDTOFactory.GetResult(doc, operationArgs);
                    result["Import kursów walutowych"] = false;
                    return result;
                }

                // On any correction, the user must confirm first. Yes leads either to a full
                // recalculation (bonus corrections) or to new currency correction positions. No
                // restores the old rate. Both answers return here, so the final general
                // recalculation never runs for corrections.
                if (doc.IsCorrection.Value)
                {
                    var dialogResult = ael.ShowQuestion("Zmiana kursu na korekcie spowoduje automatyczne skorygowanie wszystkich pozycji oraz przeprowadzenie na nich kalkulacji ceny złotówkowej po nowym kursie.\nCzy kontynuować?", "Pytanie");
                    exchangeRateGetterAndSetterService.RevertNonPositiveExchangeRate(doc, exchangeRateChanged, exchangeRateCITPITChanged, oldValue);
                    if (dialogResult == MessageResult.Yes)
                    {
                        if (doc.IsBonusCorrection.Value)
                        {
                            exchangeRateGetterAndSetterService.ReacalculateDocumentWithExchangeRate(doc, eventParams.FieldPath, eventParams.OldValue);
                            return metadataDTOFactory.GetFullDataResult(doc, operationArgs);
                        }

                        // Positions are read with the correction property set. The rate can be
                        // corrected only when no position is already corrected and none is a new
                        // correction position; otherwise the user is told and the rate is
                        // restored.
                        var docPositions = doc.DocumentPositions.GetItems<SalePositionLight>(Handel.Interfaces.Metadata.Helpers.SalePositionLightPropertyHelper.CorrectionProperties);

                        if (docPositions.Any(p => p.IsCorrectedPosition))
                        {
                            ael.ShowMessage("Nie można skorygować kursu na dokumencie: pozycje na dokumencie zostały już skorygowane.");
                            exchangeRateGetterAndSetterService.RevertExchangeRate(doc, exchangeRateChanged, exchangeRateCITPITChanged, oldValue);
                            return metadataDTOFactory.GetResult(doc, operationArgs);
                        }

                        if (docPositions.Any(p => p.IsNewCorrectPosition))
                        {
                            ael.ShowMessage("Nie można skorygować kursu na dokumencie: pozycje na dokumencie zostały już skorygowane.");
                            exchangeRateGetterAndSetterService.RevertExchangeRate(doc, exchangeRateChanged, exchangeRateCITPITChanged, oldValue);
                            return metadataDTOFactory.GetResult(doc, operationArgs);
                        }

                        // Builds currency correction positions using the rate held before the
                        // change; OldValue must not be null for this decimal cast.
                        correctionDocService.AddCurrencyCorrectionPositions(doc, docPositions, (decimal)eventParams.OldValue, operationArgs);

                        if (exchangeRateGetterAndSetterService.IsCurrencyOrExchangeRateChanged(doc, eventParams.FieldPath))
                        {
                            exchangeRateGetterAndSetterService.ValueChanged(doc, eventParams.FieldPath);
                        }

                        // GetFullDataResult is used here and in the bonus branch, because these
                        // branches add or recalculate positions rather than only changing header
                        // fields.
                        return metadataDTOFactory.GetFullDataResult(doc, operationArgs);
                    }
                    exchangeRateGetterAndSetterService.RevertExchangeRate(doc, exchangeRateChanged, exchangeRateCITPITChanged, oldValue);
                    return metadataDTOFactory.GetResult(doc, operationArgs);
                }
            }

            // For non-correction documents, and for any field other than the two rates, a change
            // of currency or rate recalculates the document, and then advance settlements when the
            // document requires it.
            if (exchangeRateGetterAndSetterService.IsCurrencyOrExchangeRateChanged(doc, eventParams.FieldPath))
            {
                exchangeRateGetterAndSetterService.ReacalculateDocumentWithExchangeRate(doc, eventParams.FieldPath, eventParams.OldValue);

                if (doc.ShouldReCalculateSettlementOfAdvanceInvoices())
                {
                    exchangeRateGetterAndSetterService.ReCalculateSettlementOfAdvanceInvoices(doc);
                }
            }

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Only positions with nothing completed, that are not services or sets, and whose
        /// reservation type differs from the document's are changed. Each changed position gets its
        /// reservations and values recalculated, passing the changed field path, or an empty string
        /// when EventParams is missing.
        /// </summary>
        private void SetPositionReservationType(SaleDocument doc, ExecuteOperationArgs operationArgs)
        {
            var positions = doc.DocumentPositions.GetItems<SalePosition>()
                .Where(x => x.CompletedQuantity.Value == 0
                            && !x.IsService.Value
                            && !x.IsSet.Value
                            && x.ReservationType.Value != doc.ReservationType.Value);

            foreach (var position in positions)
            {
                position.ReservationType.Value = doc.ReservationType.Value;

                reservationsService.RecalculateReservations(doc, position, operationArgs);

                var eventParams = operationArgs.GetParam<ExecuteEventOperationParams>(MetadataConsts.ExecuteOperationParams.EventParams, default)?.FieldPath ?? String.Empty;
                salePositionCalculationService.EfficientCalculation(doc, position, RecalculateVariant.ByReservationType, eventParams, true);
            }
        }

        /// <summary>
        /// Example: when the register changes from 2 to 5, positions with 2 or 0 become 5, while a
        /// position set by hand to 3 keeps 3.
        /// </summary>
        private void SetPositionVatRegister(SaleDocument doc, int oldRegister)
        {
            var positions = doc.DocumentPositions.GetItems<SalePosition>().ToList();
            foreach (var position in positions)
            {
                if (position.VatRegister.Value == oldRegister || position.VatRegister.Value == 0)
                {
                    position.VatRegister.Value = doc.SaleRegister.Value;
                }
            }
        }

        /// <summary>
        /// A document without positions never triggers a split-payment update. A change of the
        /// document gross PLN value always does. Position fields are tested through the first
        /// position only, with true as IsField's second argument, while
        /// ShouldCalculateInRegisterDate passes false.
        /// </summary>
        private bool ShouldChangeSplitPayment(SaleBaseDocument doc, string fieldPath)
        {
            if (doc.DocumentPositions.Count == 0)
                return false;

            if (doc.ValueGrossPLN.IsField(fieldPath))
            {
                return true;
            }

            var firstPos = doc.DocumentPositions.Get<SalePosition>(0);

            return firstPos.ProductId.IsField(fieldPath, true) ||
                firstPos.Quantity.IsField(fieldPath, true) ||
                firstPos.Price.IsField(fieldPath, true) ||
                firstPos.PriceGross.IsField(fieldPath, true) ||
                firstPos.Value.IsField(fieldPath, true) ||
                firstPos.ValueGross.IsField(fieldPath, true) ||
                firstPos.ValuePLN.IsField(fieldPath, true) ||
                firstPos.ValueGrossPLN.IsField(fieldPath, true);
        }

        /// <summary>
        /// The in-register date depends on the issue date, operation date and sale register, so a
        /// change to any of them recalculates it.
        /// </summary>
        private bool ShouldCalculateInRegisterDate(SaleDocument document, string fieldPath)
        {
            return document.IssueDate.IsField(fieldPath, false) ||
                document.OperationDate.IsField(fieldPath, false) ||
                document.SaleRegister.IsField(fieldPath, false);
        }

        /// <summary>
        /// Uses the event's NewValue for whichever field changed and the document's current values
        /// for the other two. A NewValue of the wrong type gives a null date or a register of 0.
        /// For example, changing SaleRegister to 7 computes with register 7 and both dates taken
        /// from the document.
        /// </summary>
        private DateTime? CalculateInRegisterDate(ExecuteEventOperationParams eventParams, SaleDocument document)
        {
            string changedFieldXPath = eventParams.FieldPath;
            var newDateValue = eventParams.NewValue as DateTime?;
            int newRegisterValue = (eventParams.NewValue as int?).GetValueOrDefault();

            var issueDate = document.IssueDate.IsField(changedFieldXPath, false) ? newDateValue : document.IssueDate.Value;
            var operationDate = document.OperationDate.IsField(changedFieldXPath, false) ? newDateValue : document.OperationDate.Value;
            var register = document.SaleRegister.IsField(changedFieldXPath, false) ? newRegisterValue : document.SaleRegister.Value;

            return registerMethodService.CalculateInRegisterDate(document, issueDate, operationDate, register);
        }

        /// <summary>
        /// The base validation runs first and the sale validator second; the two results are
        /// merged.
        /// </summary>
        protected override OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is SaleDocument saleDocument)
            {
                var after = base.ExecuteValidate(operationArgs, saleDocument);
                var result = ExecuteValidate_(operationArgs, saleDocument);
                var r2 = Merge(after, result);
                return r2;
            }
            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// The validator works on the document itself, so the result is built from the document
        /// only after validation has run.
        /// </summary>
        private OperationResult ExecuteValidate_(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            _saleValidatorService.Validate(doc);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }        

        /// <summary>
        /// Answers only for the document root path; any other path gets an empty result. It returns
        /// the type shortcut as DocumentBaseType ("Undefined" when missing), that type's id (0 when
        /// not found) and the payment registry id (0 when missing).
        /// </summary>
        private OperationResult ExecutePrepareOperationParameteres(ExecuteOperationArgs operationArgs)
        {
            if (!String.Equals(operationArgs.DataXPath, XPathExtensions.JoinWithRoot(nameof(SaleDocument))))
                return new OperationResult(operationArgs);

            var doc = CreateSaleDocument(operationArgs);

            var docTypeCode = doc.DocumentTypeShortcut?.Value ?? "Undefined";

            var docTypeId = documentTypeRepository.GetByDocumentCode(docTypeCode)?.Id ?? 0;

            int registryId = doc.PayRegistryId?.Value ?? 0;

            return new OperationResult(operationArgs, null, new Dictionary<string, object>()
            {
                ["DocumentBaseType"] = docTypeCode,
                ["DocumentTypeId"] = docTypeId,
                ["RegistryId"] = registryId,
            });
        }

        /// <summary>
        /// Switching between VAT invoice and receipt is handled entirely by
        /// changeDocCharacterService; this handler only supplies the typed document.
        /// </summary>
        private OperationResult ExecuteChangeVatToPar(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);

            return changeDocCharacterService.ChangeToPar(doc, operationArgs);
        }

        private OperationResult ExecuteChangeParToVat(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);

            return changeDocCharacterService.ChangeToVat(doc, operationArgs);
        }

        /// <summary>
        /// Enabled only when vindication validation reports no errors. OperationParams must be a
        /// Dictionary containing "IsEdited"; a null value there counts as false.
        /// </summary>
        private OperationResult CanExecuteEvictionCommand(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);

            var isEdited = (bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"] ?? default;
            var errors = vindicationValidation.ValidateDocument(doc, isEdited);

            return new OperationResult(operationArgs, !errors.Any());
        }

        /// <summary>
        /// Sends only this document, wrapped in a one-element list, and always reports success.
        /// </summary>
        private OperationResult EvictionCommandExecuted(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);
            var list = new List<SaleDocument>();
            list.Add(doc);
            vindicationService.VindicationSend(list);
            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// The settlement window opens only for saved documents (Id &gt; 0). Its third argument is
        /// true outside edit mode and false inside it, unlike the false that
        /// CheckTheUserAcceptSettlementOfInvoice always passes. Unsaved documents get a false
        /// result.
        /// </summary>
        private OperationResult ShowAdvanceInvoiceSettlementExecuted(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);
            if (doc.Id.Value > 0)
            {
                return advanceInvoiceSettlementService.ShowWindow(operationArgs, doc, !EditMode(operationArgs));
            }
            return new OperationResult(operationArgs, false);
        }

        /// <summary>
        /// Computes the total advance settlement for a newly created document when the settlement
        /// service allows it; the document result is returned either way.
        /// </summary>
        private OperationResult ExecuteAdvanceInvoiceSettlementAfterCreateSaleDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);
            if (advanceInvoiceSettlementService.CanCalculateAdvanceInvoiceSettlements(doc))
            {
                advanceInvoiceSettlementService.NewDocumentTotalSettlement(operationArgs, doc);
            }            
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Reports related foreign order (ZO) and ZE records as resources that must be free before
        /// this document can be edited. Each becomes a lock definition with owner 1, the document
        /// type id as lock type, and the record id. When none exist, a plain Ok result is returned.
        /// </summary>
        private OperationResult ExecuteQueryLock(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);
            try
            {
                if (doc.HasRelatedDocuments())
                {
                    var list = doc.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>()
                        .Where(x => x.DocumentTypeId.Value == (int)Handel.Interfaces.Enums.Tables.ZO || x.DocumentTypeId.Value == (int)Handel.Interfaces.Enums.Tables.ZE)
                        .Select(x => new LockDefinition
                        {
                            LockOwner = 1,
                            LockType = x.DocumentTypeId.Value,
                            RecordId = x.Id.Value
                        }).ToList();

                    if (list.Any())
                    {
                        return new OperationResult(operationArgs)
                        {
                            ["#LockedResources"] = list,
                            ["LockResourcesErrorMessage"] = BaseDocumentMessages.CannotEditDocumentWithEditedRelatedDocument(doc.DocumentNumber.Value),
                        };
                    }
                }
            }
            catch (Exception e)
            {
                Result.Error(operationArgs, e.Message);
            }

            return Result.Ok(operationArgs);
        }        

        /// <summary>
        /// A missing PropertyName is an error. Only "ForeignOrderAmountToSettle" is computed; any
        /// other name returns an empty Ok result.
        /// </summary>
        private OperationResult ExecuteGetPropertyValue(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.TryGetParam<string>("PropertyName", out var propertyName))
            {
                if (propertyName == "ForeignOrderAmountToSettle")
                {
                    return GetForeignOrderAmountToSettle(operationArgs);
                }
                return Result.Ok(operationArgs);
            }
            return Result.Error(operationArgs, "Pobranie wartości nie powiodło się.");
        }

        /// <summary>
        /// For advance invoices, the amount still to settle on the related foreign order is
        /// returned under the requested property name, and BreakOperationsSequence stops any later
        /// operations in the sequence. Other documents get an empty Ok result.
        /// </summary>
        private OperationResult GetForeignOrderAmountToSettle(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateSaleDocument(operationArgs);
            if (doc.IsAdvanceInvoice())
            {
                var result = new OperationResult(operationArgs);
                var amountToSettle = relatedAdvanceInvoiceRepository.GetForeignOrderAmountToSettle(doc.RelatedForeignOrderDocumentId.Value);
                var propertyName = operationArgs.GetParam<string>("PropertyName");

                result.BreakOperationsSequence = true;
                result[propertyName] = amountToSettle;

                return result;
            }
            return Result.Ok(operationArgs);
        }

        /// <summary>
        /// Opens the product behind the focused deposit row. OperationParams must contain
        /// "FocusedItem"; a missing or negative value is reported as an error, and a package id of
        /// 0 does nothing. While editing a document that is not issued, with a link client and a
        /// link action both given, the product opens in pick mode. Otherwise it opens for viewing.
        /// </summary>
        private OperationResult ExecuteDisplayPackage(ExecuteOperationArgs operationArgs)
        {
            var isEdited = operationArgs.GetParam<bool>("IsEdited", false);
            var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient", null);
            var useLinkActionObj = operationArgs.GetParam<object>("UseLinkAction", null);

            var focusedItem = (operationArgs.OperationParams)["FocusedItem"] as int?;
            if (!focusedItem.HasValue || focusedItem.Value < 0)
            {
                return new OperationResult(operationArgs, "Brak aktywnego wiersza", MessageSeverity.Error);
            }

            var doc = CreateSaleDocument(operationArgs);
            RefundableDeposit refundableDeposit = null;

            if (doc != null)
            {
                refundableDeposit = doc.RefundableDeposits.Get<RefundableDeposit>(focusedItem.Value);
            }

            var packageId = refundableDeposit?.PackageId?.Value ?? 0;

            if (packageId == 0)
            {
                return new OperationResult(operationArgs);
            }

            if (isEdited && linkClient != null && useLinkActionObj != null && !doc.IsIssued.Value)
            {
                // The link action must be an Action<OperationResult>; any other object opens
                // nothing, and the plain-view branch is not used instead.
                var useLinkAction = useLinkActionObj as Action<OperationResult>;
                if (useLinkAction != null)
                {
                    // A picked product's id is sent back as the new PackageId value through the
                    // caller's action; a null selection produces no callback.
                    Action<UseLinkData> useLinkActionWrapper = (UseLinkData data) =>
                    {
                        if (data != null)
                        {
                            var values = new Dictionary<string, object>();
                            values.Add(refundableDeposit.PackageId.XPath, data.Id);
                            var result = new OperationResult(operationArgs, values);
                            useLinkAction(result);
                        }
                    };
                    hmfNavigator.OpenProduct(packageId, linkClient, useLinkActionWrapper);
                }
            }
            else
            {
                hmfNavigator.OpenProduct(packageId);
            }

            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Sends the document's attachments to FileHub and waits for the result. An empty selection
        /// means all attachments: the list stays empty and the send service gets the public default
        /// flag. The document must already have a KSeF GUID both flagged and stored, and FileHub
        /// settings must exist. Each selected row must be a file attachment that is not marked "do
        /// not send", and the first row failing either rule stops the whole send.
        /// </summary>
        private OperationResult ExecuteSendAttachmentsToFileHub(ExecuteOperationArgs operationArgs)
        {
            var sendAllAttachments = false;

            var selectedItems = operationArgs.GetParam<IEnumerable<int>>("SelectedItems", null) ?? new List<int>();

            if (selectedItems.Count() == 0)
            {
                sendAllAttachments = true;
            }

            var doc = CreateSaleDocument(operationArgs);
            var invoiceGuid = _saleDocumentRepository.GetGuidEarchNumberKsefByDocumentId(doc.Id.Value);

            if (!doc.IsGuidEarchFilled.Value || invoiceGuid == null)
            {
                return Result.Error(operationArgs, "Aby wysłać załączniki, dokument najpierw musi zostać wysłany do Lorvomex KSeF. Operacja przerwana.");
            }

            var settings = _fileHubSettingsService.GetFileHubSettings();

            if (settings == null)
            {
                return Result.Error(operationArgs, "Uzupełnij konfigurację udostępniania. Operacja przerwana.");
            }

            Guid InvoiceGuid = invoiceGuid.Value;
            int InvoiceId = doc.Id.Value;
            string DocumentCode = doc.DocumentNumber.Value;
            bool isAttachmentsPublicDefault = !settings.IsAttachmentsDefaultPrivate;

            var attachmentList = new List<FileHubDbAttachment>();

            if (!sendAllAttachments)
            {
                //Sprawdź czy można wysłać załączniki na podstawie zaznaczonych wierszy
                foreach (var selectedItem in selectedItems)
                {

                    var attachment = doc.Attachments.Get<Attachment>(selectedItem);

                    // Checks the File bit of ContentType with a mask. For example, a ContentType
                    // that has the File bit plus other bits set passes, and one without that bit
                    // fails.
                    if ((attachment.ContentType.Value & (int)LoyaltyCardConsts.AttachentType.File) != (int)LoyaltyCardConsts.AttachentType.File)
                    {
                        return Result.Error(operationArgs, $"Załącznik {attachment.FileName.Value} nie może zostać wysłany. Tylko załączniki plikowe mogą zostać udostępnione. Popraw dane. Wysyłka załączników przerwana.");
                    }

                    if (attachment.ShouldSend.Value.GetValueOrDefault() == (int)AttachmentsShouldSend.DoNotSend)
                    {
                        return Result.Error(operationArgs, $"Załącznik {attachment.FileName.Value} nie może zostać wysłany. Załącznik oznaczono jako \"Nie wysyłaj\". Popraw dane. Wysyłka załączników przerwana.");
                    }

                    attachmentList.Add(new FileHubDbAttachment()
                    {
                        Id = attachment.Id.Value,
                        IsPublic = !attachment.IsPrivate.Value,
                        FileName = attachment.FileName.Value,
                        IsBinaryFileType = (attachment.ContentType.Value & (int)LoyaltyCardConsts.AttachentType.File) == (int)LoyaltyCardConsts.AttachentType.File
                    });

                }
            }

            //Pobranie adresów email
            if (doc.ContractorId.Value.HasValue)
            {
                _contactPersonEmailService.GetEmailListFromContractorId(doc.ContractorId.Value.Value, ContactPersonDocumentTypes.FileHub, settings.UseAlsoMainEmailAddress);
            }

            // Builds the recipient list from the contractor (which may be null) and the document's
            // attachments, also including the main address when settings ask for it.
            var mailList = _fileHubSettingsService.UnionValidEmailsForContractorAndDocumentAttachments(doc.ContractorId.Value, InvoiceId, settings.UseAlsoMainEmailAddress);

            var company = _companyDataService.GetCompanyData();
            var senderName = company?.ShortName;

            var notification = new FileHubNotificationEmail()
            {
                EmailAddresses = mailList,
                IncludePdf = settings.DocumentSendPdf,
                IncludeXml = settings.DocumentSendXml,
                SaveUrlLink = settings.SaveUrlLink,
                ExpirationLinkDate = _fileHubSettingsService.GetExpirationLinkDate(settings.LinkExpirationDays),
                EmailMessage = _fileHubSettingsService.GetHtmlEmailMessageNotificationText(settings.NotificationText, senderName, DocumentCode),
                IsProtected = settings.PinProtection,
                UseAlsoMainEmailAddress = settings.UseAlsoMainEmailAddress
            };

            // Stays an empty DTO if the send throws, so the caller then receives an empty response
            // rather than an exception.
            var response = new AddAttachmentsWithEmailNotificationDTO();
            // The asynchronous send runs on the current dispatcher while PushFrame keeps pumping
            // messages. This makes the method wait for completion without blocking the UI thread.
            // The finally block ends the frame on success and on failure alike, so PushFrame
            // always returns.
            var frame = new DispatcherFrame();

            Dispatcher.CurrentDispatcher.BeginInvoke(new Func<Task>(async () =>
            {
                try
                {
                    response = await _fileHubSendAttachmentsServiceWithGui.SendAttachmentsWithEmailNotificationToFileHubByIdAsync(InvoiceId, DocumentCode, InvoiceGuid, attachmentList, isAttachmentsPublicDefault, settings.AttachmentSendType, notification);
                }
                catch (Exception ex)
                {
                    _fileHubSendAttachmentsServiceWithGui.LogSendAttachmentsWithEmailNotificationToFileHubByIdAsyncException(InvoiceId, DocumentCode, ex.Message);
                    _fileHubSendAttachmentsServiceWithGui.ShowCancelSendOperationMessage(ex.Message);
                }
                finally
                {
                    frame.Continue = false;
                }
            }), DispatcherPriority.Send);

            Dispatcher.PushFrame(frame);

            return new OperationResult(operationArgs, response);
        }

        /// <summary>
        /// The document kind is looked up from the document's KindId in the sale document kinds
        /// repository.
        /// </summary>
        protected override TradeBaseDocumentKind GetDocumentKind(BaseDocument doc)
        {
            return documentsKindsRepository.GetDocumentKindForSaleDocument(doc.KindId.Value);
        }

        /// <summary>
        /// Merges the base operations with those this class adds for the requested path; paths not
        /// handled here get only the base operations. On the root, ValueChanged runs one step after
        /// the base GUI value-change priority. DeleteFromBuffer gets the lowest possible priority.
        /// PrintFiscalReceipt is placed on the main toolbar. On attachments, AddItemToList gets the
        /// highest possible priority.
        /// </summary>
        public override IList<DataOperation> GetOperations(string dataXPath)
        {
            var baseOperations = base.GetOperations(dataXPath);

            var customOperations = new List<DataOperation>();
            if (dataXPath == SALE_DOCUMENT_XPATH)
            {
                var operationTargetThemes = new string[] { MetadataConsts.OperationParams.ActionTypeBuildIn, MetadataConsts.OperationParams.ActionTypeWithUI };
                var mainToolBarXPath = XPathExtensions.Join(MetadataConsts.BuiltinElements.Form, MetadataConsts.BuiltinElements.Toolbar);

                customOperations.AddRange(new DataOperation[] {
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.Validation),
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.ValueChanged) { ExecutionPriority = BaseDocumentDataOperationsServiceWithGUI.ValueChangedExecutionPriority + 1 },
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.ReadExt),
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.Update),
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.Issue, operationTargetThemes) { UpdateRecordBeforeExecution = true },
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.QueryBasUpdate, operationTargetThemes),
                    new UIDataOperationExt(dataXPath, "PrintFiscalReceipt", caption: "Fiskalizuj",
                        icon: "FiscalIcon", destinationXPath: mainToolBarXPath, theme: operationTargetThemes) { DisplayOrder = 1 },
                    new DataOperation(dataXPath, "-", operationTargetThemes),
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.PositionUpdate, operationTargetThemes),
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.VatUpdate, operationTargetThemes),
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.ShowAutoFilterRow, operationTargetThemes),                    
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.HideAutoFilterRow, operationTargetThemes),
                    new DataOperation(dataXPath, MetadataConsts.Operations.PrepareOperationParameters, operationTargetThemes),
                    new DataOperation(dataXPath, MetadataConsts.Operations.ChangeVatToPar, operationTargetThemes),
                    new DataOperation(dataXPath, MetadataConsts.Operations.ChangeParToVat, operationTargetThemes),
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.DeleteFromBuffer, operationTargetThemes) { ExecutionPriority = int.MinValue },
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.QueryLock),
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.GetPropertyValue),
                    new DataOperation(dataXPath, MetadataConsts.Operations.ChangeParToVat, operationTargetThemes),
                    new DataOperation(dataXPath, MetadataConsts.Operations.EvictionCommand, operationTargetThemes),
                    new DataOperation(dataXPath, "ShowAdvanceInvoiceSettlement", operationTargetThemes),
                    new DataOperation(dataXPath, "AdvanceInvoiceSettlementAfterCreateSaleDocument", operationTargetThemes)
                });
            }
            else if (dataXPath == SALE_DOCUMENT_POSITIONS_XPATH)
            {
                customOperations.AddRange(new List<DataOperation>() {
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.ValueChanged, MetadataConsts.OperationParams.ActionTypeBuildIn)
                });
            }
            else if (dataXPath == SD_PACKAGE_XPATH)
            {
                customOperations.AddRange(new List<DataOperation>() {
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.DisplayPackage, new string[] { MetadataConsts.OperationParams.ActionTypeBuildIn, MetadataConsts.OperationParams.ActionTypeWithUI })
                });
            }

            else if (dataXPath == SEND_ATTACHMENTS_TO_FILEHUB_XPATH)
            {
                customOperations.AddRange(new List<DataOperation>() {
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.SendAttachmentsToFileHub, new string[] { MetadataConsts.OperationParams.ActionTypeBuildIn, MetadataConsts.OperationParams.ActionTypeWithUI }),
                    new DataOperation(dataXPath, PrilaDex.Common.Metadata.API.DTO.Operations.AddItemToList, new string[] { MetadataConsts.OperationParams.ActionTypeBuildIn }){ ExecutionPriority = int.MaxValue },
                });
            }

            return Merge(baseOperations, customOperations);
        }
    }
}
