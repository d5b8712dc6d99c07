/*
 * Serves a metadata framework's operation requests for the KSeF additional-information data of
 * sale and purchase documents, choosing each handler by operation name and data XPath.
 * GetOperations lists what each path offers, CanExecuteOperation gates requests, and
 * ExecuteOperation dispatches them to handlers that build a KsefAdditionalInfo DTO from the
 * arguments. Opening the window from a sale document checks a permission, works out read-only
 * state, locks the record and shows a popup that routes its own operations back to this instance.
 * The popup also carries a schema variant and an XML-regeneration flag, which Validation and
 * Update later read back as parameters.
 */
using PrilaDex.Users.Interfaces.Services;
using Newtonsoft.Json;
using PrilaDex.Common.Business.Interfaces.Dictionaries.DTO;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;
using PrilaDex.Common.Business.Interfaces.Ksef;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.BusinessLayer.Entities;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.BankingInfos;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using Symfonia.PL.Common.eArchive.DTO.KSeF.FA_2_3;
using System;
using System.Collections.Generic;
using System.Linq;
using BankAccountKsef = PrilaDex.Handel.Interfaces.Models.ContractorBankAccountDefaultToKsef;
using MessageSeverity = PrilaDex.Common.Metadata.API.DTO.MessageSeverity;
using TradeBaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Metadata
{
    public class KsefAdditionalInfoDataOperationsServiceWithGui : IDataOperationsService
    {
        /// <summary>
        /// Each path below is matched by plain string equality against operationArgs.DataXPath.
        /// That match decides which handler branch runs and which operations GetOperations reports,
        /// so renaming a segment changes routing in both places at once.
        /// </summary>
        private static readonly string PurchaseDocumentXPath = XPathExtensions.JoinWithRoot("PurchaseDocument");
        private static readonly string SaleDocumentXPath = XPathExtensions.JoinWithRoot("SaleDocument");
        private static readonly string KsefAdditionalInfoXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo");
        private static readonly string ChargesXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo", "Charges");
        private static readonly string DeductionsXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo", "Deductions");
        private static readonly string BatchesXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo", "Batches");
        private static readonly string BankAccountsXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo", "BankAccounts");
        private static readonly string FactorBankAccountsXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo", "FactorBankAccounts");
        private static readonly string ContractsXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo", "Contracts");
        private static readonly string OrdersXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo", "Orders");
        private static readonly string PaymentDueDatesXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo", "PaymentDueDates");
        private static readonly string TransportOrdersXPath = XPathExtensions.JoinWithRoot("KsefAdditionalInfo", "TransportOrders");

        /// <summary>
        /// Shared limit for charges, deductions, contracts and orders. It also caps how many
        /// related orders ExecuteReadRelatedDocumentsFromDocumentExt asks the related-documents
        /// service for.
        /// </summary>
        private const int MaxSettlements = 100;
        private const int MaxBatches = 1000;
        private const int MaxBankAccounts = 100;
        private const int MaxFactorBankAccounts = 20;
        private const int MaxPayments = 100;
        private const int MaxTransportOrders = 20;

        /// <summary>
        /// The key string equals the constant's own name. GetPopupServiceArgs writes the schema
        /// variant into the popup values under this key, and Validation reads it back with a
        /// default of 3.
        /// </summary>
        private const string FAVariant = nameof(FAVariant);
        /// <summary>
        /// Key of the flag placed in the popup values by GetPopupServiceArgs. ExecuteUpdate reads
        /// it to decide whether stored document XML is removed.
        /// </summary>
        private const string GenerateKSeFDocumentXmlParameterName = nameof(GenerateKSeFDocumentXmlParameterName);

        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IDocumentAllocator _documentAllocator;
        private readonly IDataMetadataService _dataMetadataService;
        private readonly IUIMetadataRepository _uIMetadataRepository;
        private readonly IPopupUIService _popupUIService;
        private readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        private readonly IOperationsPermissionsService _permissionsService;
        private readonly ILoginService _loginService;
        private readonly IKsefStatusVerification _ksefStatusVerification;
        private readonly IKsefAdditionalInfoBankAccountRepository _ksefAdditionalInfoBankAccountRepository;
        /// <summary>
        /// KSeF status values for which an issued document's bank account is not re-derived from
        /// settings. ExecuteReadBankAccountsFromDocumentExt instead returns the stored account and
        /// sets isStatusKsefDeny, and ExecuteReadExt then leaves the bank account list alone.
        /// </summary>
        private readonly List<int> _ksefStatusesForbidenToBankAccountRegenarate = [25, 30, 40, 50, 60, 70];

        /// <summary>
        /// Lazy, so the validation dialog service is resolved only when HandleUndoOperation has
        /// messages to show.
        /// </summary>
        private readonly Lazy<IValidationInfoUIService> _validationInfoUIService;
        private readonly IDictionaryElementsRepository _dictionaryElementsRepository;
        private readonly ICashRegistryRepository _cashRegistryRepository;
        /// <summary>
        /// Lazy, so the XML repository is resolved only when ExecuteUpdate actually removes stored
        /// XML.
        /// </summary>
        private readonly Lazy<IKsefDocumentXmlRepository> _ksefDocumentXmlRepository;
        private readonly ISaleDocumentRepository _saleDocumentRepository;
        private readonly ICloudConfigurationStatus _cloudConfigurationStatus;
        /// <summary>
        /// Nullable. UpdateKSeFPreview, IsActiveChanged and ShowKsefPreview check it before use, so
        /// the preview operations become no-ops without a proxy.
        /// </summary>
        private readonly IKSeFPreviewProxy? _ksefPreviewProxy;
        private readonly IKsefRelatedDocumentsOwnFieldsService _ksefRelatedDocumentsOwnFieldsService;
        private readonly IContractorBankAccountService _contractorBankAccountService;
        private readonly IHMeArchiveDictionaryMapper _eArchiveMapper;

        /// <summary>
        /// Gates every preview path: CanExecuteOperation reports ShowKsefPreview as executable only
        /// when this is true, and the preview handlers do nothing otherwise.
        /// </summary>
        private bool IsCloudConfigurationValid => _cloudConfigurationStatus.IsConfigurationValid;

        /// <summary>
        /// Only stores the injected services. All handlers are stateless apart from these
        /// references, so one instance can serve the popup it opens.
        /// </summary>
        public KsefAdditionalInfoDataOperationsServiceWithGui(IMetadataDTOFactory metadataDTOFactory, IDocumentAllocator documentAllocator, IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository, IPopupUIService popupUIService, IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, IOperationsPermissionsService permissionsService, ILoginService loginService, IKsefStatusVerification ksefStatusVerification, IKsefAdditionalInfoBankAccountRepository ksefAdditionalInfoBankAccountRepository, Lazy<IValidationInfoUIService> validationInfoUIService, IDictionaryElementsRepository dictionaryElementsRepository, ICashRegistryRepository cashRegistryRepository, Lazy<IKsefDocumentXmlRepository> ksefDocumentXmlRepository, ISaleDocumentRepository saleDocumentRepository, ICloudConfigurationStatus cloudConfigurationStatus, IKSeFPreviewProxy ksefPreviewProxy, IKsefRelatedDocumentsOwnFieldsService ksefRelatedDocumentsOwnFieldsService, IHMeArchiveDictionaryMapper eArchiveMapper, IMetadataLockService metadataLockService, IContractorBankAccountService contractorBankAccountService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _documentAllocator = documentAllocator;
            _dataMetadataService = dataMetadataService;
            _uIMetadataRepository = uIMetadataRepository;
            _popupUIService = popupUIService;
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            _permissionsService = permissionsService;
            _loginService = loginService;
            _ksefStatusVerification = ksefStatusVerification;
            _ksefAdditionalInfoBankAccountRepository = ksefAdditionalInfoBankAccountRepository;
            _eArchiveMapper = eArchiveMapper;
            _validationInfoUIService = validationInfoUIService;
            _dictionaryElementsRepository = dictionaryElementsRepository;
            _cashRegistryRepository = cashRegistryRepository;
            _ksefDocumentXmlRepository = ksefDocumentXmlRepository;
            _saleDocumentRepository = saleDocumentRepository;
            _cloudConfigurationStatus = cloudConfigurationStatus;
            _ksefPreviewProxy = ksefPreviewProxy;
            _ksefRelatedDocumentsOwnFieldsService = ksefRelatedDocumentsOwnFieldsService;
            _contractorBankAccountService = contractorBankAccountService;
        }

        /// <summary>
        /// Shared fallback for unknown operation names in both CanExecuteOperation and
        /// ExecuteOperation. It returns an error-severity result whose message embeds the operation
        /// name and data path.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        /// <summary>
        /// Editing, list and undo operations are always allowed here; their real checks happen
        /// inside the handlers. Preview depends on cloud configuration, and opening the window
        /// depends on a setting and on the document.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "Validation":
                case "ReadExt":
                case "Update":
                case "AddItemToList":
                case "RemoveItemsFromList":
                case "ValueChanged":
                case "Undo":
                case "IsActiveChanged":
                {
                    return new OperationResult(operationArgs, true);
                }
                case "ShowKsefPreview":
                {
                    return new OperationResult(operationArgs, IsCloudConfigurationValid);
                }
                case "ShowKsefAdditionalInfo":
                {
                    return CanOpenKsefAdditionalInfo(operationArgs);
                }

                default:
                {
                    return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        /// <summary>
        /// A missing setting row counts as disabled, so the window cannot be opened until the
        /// setting exists and its user value is true.
        /// </summary>
        private bool IsAdditionalInformationEnabled()
        {
            return _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.KSEF_dodatkowe_informacje)?.SettingBoolUserValue ?? false;
        }

        /// <summary>
        /// Shows the warning popup itself before returning false, so callers only need the boolean.
        /// For a path that is not a document, the result stays false even when the setting is on.
        /// </summary>
        private OperationResult CanOpenKsefAdditionalInfo(ExecuteOperationArgs operationArgs)
        {
            if (!IsAdditionalInformationEnabled())
            {
                _popupUIService.ShowMessage(KsefRelatedPartiesMessages.SettingAdditionalInformationIsNotSetToOpenWindow, PossibleResults.OK, MessageType.Warning);
                return new OperationResult(operationArgs, false);
            }

            var isParentDocumentKsefXml = false;
            if (IsDocument(operationArgs.DataXPath))
            {
                var document = _documentAllocator.Create<BaseDocument>(operationArgs);
                // Opening requires a document type that the mapper treats as a KSeF document and
                // an Id other than 0. For example, a KSeF-type document with Id 0 yields false.
                isParentDocumentKsefXml = _eArchiveMapper.IsKsefDocumentType((int)document.BaseType.Value) && document.Id.Value != 0;
            }

            return new OperationResult(operationArgs, isParentDocumentKsefXml);
        }

        /// <summary>
        /// Maps each operation name to its handler. Every name accepted by CanExecuteOperation has
        /// a case here, and anything else gets the not-implemented error.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "Validation":
                {
                    return Validation(operationArgs);
                }
                case "ReadExt":
                {
                    return ExecuteReadExt(operationArgs);
                }
                case "Update":
                {
                    return ExecuteUpdate(operationArgs);
                }
                case "AddItemToList":
                {
                    return ExecuteAddItemToList(operationArgs);
                }
                case "RemoveItemsFromList":
                {
                    return ExecuteRemoveItemsFromList(operationArgs);
                }
                case "ValueChanged":
                {
                    return ExecuteValueChanged(operationArgs);
                }
                case "IsActiveChanged":
                {
                    return IsActiveChanged(operationArgs);
                }
                case "ShowKsefPreview":
                {
                    return ShowKsefPreview(operationArgs);
                }
                case "ShowKsefAdditionalInfo":
                {
                    return ShowKsefAdditionalInfo(operationArgs);
                }
                case "Undo":
                {
                    return HandleUndoOperation(operationArgs);
                }

                default:
                {
                    return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        /// <summary>
        /// Decides what happens to pending edits when the window undoes or closes. It returns Ok
        /// immediately when the record is already up to date or the window is closing, and
        /// otherwise asks the user a Yes/No/Cancel question.
        /// </summary>
        private OperationResult HandleUndoOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationParams?["IsRecordUpToDate"] as bool? == true)
            {
                return Result.Ok(operationArgs);
            }

            // The pattern match needs the parameter to exist, be a bool and be true. A missing key
            // or a non-bool value falls through to the prompt.
            if (operationArgs.OperationParams is { } &&
                operationArgs.OperationParams.TryGetValue("IsUnderClosing", out var isUnderClosing) &&
                isUnderClosing is bool closing &&
                closing)
            {
                return Result.Ok(operationArgs);
            }

            var messageResult = _popupUIService.ShowMessage(KsefAddtionalInfoMessages.DiscardChangesConfirmation, PossibleResults.YesNoCancel, MessageType.Question);
            switch (messageResult)
            {
                case MessageResult.Cancel:
                {
                    return Result.Cancel(operationArgs);
                }
                // Yes calls Update on the DTO. Only a failed update blocks the flow; on success or
                // on No the operation continues with Ok.
                case MessageResult.Yes:
                {
                    var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);
                    var updateResult = ksefAdditionalInfo.Update();
                    if (updateResult.IsError)
                    {
                        // On update failure, messages from a fresh Validate run and from the
                        // update result are merged. All of them are re-tagged as errors on the
                        // root KsefAdditionalInfo path, so the dialog shows one combined list.
                        var warnings = new List<DataFieldMessage>();
                        
                        // Validation messages are reachable only when the metadata service is a
                        // DataAndUIMetadataWrapper; with any other wrapper, only the update's own
                        // messages are shown.
                        if (!ksefAdditionalInfo.Validate())
                        {
                            var dataAndUIMetadataWrapper = ksefAdditionalInfo.MetadataService as DataAndUIMetadataWrapper;
                            if (dataAndUIMetadataWrapper?.ValidationMessages?.Any() == true)
                            {
                                warnings.AddRange(dataAndUIMetadataWrapper.ValidationMessages.Select(warning => new DataFieldMessage()
                                {
                                    Message = warning.Message,
                                    Severity = MessageSeverity.Error,
                                    XPath = KsefAdditionalInfoXPath,
                                }));
                            }
                        }
                        
                        if (updateResult.Messages?.Any() == true)
                        {
                            warnings.AddRange(updateResult.Messages.Select(warning => new DataFieldMessage()
                            {
                                Message = warning.Message,
                                Severity = MessageSeverity.Error,
                                XPath = KsefAdditionalInfoXPath,
                            }));
                        }
                        
                        // Distinct removes duplicates according to DataFieldMessage's equality, so
                        // the same text reported by both sources can collapse into one entry.
                        warnings = warnings.Distinct().ToList();
                        
                        _validationInfoUIService.Value.Show(warnings, null, null, true, KsefAddtionalInfoMessages.DataValidationResultsTitle);
                        
                        // BreakOperations stops the remaining chained operations, which keeps the
                        // window open with the failed data instead of discarding it.
                        return Result.BreakOperations(operationArgs);
                    }
                    return Result.Ok(operationArgs);
                }
                case MessageResult.No:
                {
                    return Result.Ok(operationArgs);
                }
                default:
                {
                    return Result.Ok(operationArgs);
                }
            }
        }

        /// <summary>
        /// Runs the DTO's own Validate first, then adds cross-field rules as errors on specific
        /// fields. The rules cover contractual currency and rate, bank account numbers, the payment
        /// method description, payment due dates, discounts and transport orders. The final result
        /// carries every collected message.
        /// </summary>
        private OperationResult Validation(ExecuteOperationArgs operationArgs)
        {
            var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);
            ksefAdditionalInfo.Validate();

            // Currency and exchange rate must be given together: a currency without a rate flags
            // the rate, and a rate without a currency flags the currency.
            if (!string.IsNullOrEmpty(ksefAdditionalInfo.ContractualCurrency.Value) && !ksefAdditionalInfo.ContractualExchangeRate.Value.HasValue)
            {
                ksefAdditionalInfo.ContractualExchangeRate.AddError(KsefAddtionalInfoMessages.ContractualExchangeRateRequired);
            }
            if (string.IsNullOrEmpty(ksefAdditionalInfo.ContractualCurrency.Value) && ksefAdditionalInfo.ContractualExchangeRate.Value.HasValue)
            {
                ksefAdditionalInfo.ContractualCurrency.AddError(KsefAddtionalInfoMessages.ContractualCurrencyRequired);
            }
            // A null rate does not match 0m, so only an explicitly entered zero is rejected here.
            if (ksefAdditionalInfo.ContractualExchangeRate.Value == 0m)
            {
                ksefAdditionalInfo.ContractualExchangeRate.AddError(KsefAddtionalInfoMessages.ContractualExchangeRateCannotBeZero);
            }

            ValidateBankAccounts(ksefAdditionalInfo.BankAccounts);
            ValidateBankAccounts(ksefAdditionalInfo.FactorBankAccounts);

            // PaymentMethod 0 requires the free-text description; any other value skips this
            // check.
            if (ksefAdditionalInfo.PaymentMethod.Value == 0 && string.IsNullOrEmpty(ksefAdditionalInfo.OtherPaymentDescription.Value))
            {
                ksefAdditionalInfo.OtherPaymentDescription.AddError(KsefAddtionalInfoMessages.OtherPaymentDescriptionIsEmpty);
            }

            if (ksefAdditionalInfo.PaymentDueDates.Count > 0)
            {
                // The variant comes from the popup values set by GetPopupServiceArgs. When the
                // parameter is absent, variant 3 rules apply.
                int faVariant = operationArgs.GetParam<int>(FAVariant, 3);

                foreach (var item in ksefAdditionalInfo.PaymentDueDates.GetItems<KsefPaymentDueDate>())
                {
                    // Below variant 3, every due-date row needs both a date and a description,
                    // whatever else is filled.
                    if (faVariant < 3)
                    {
                        if (!item.PaymentDueDate.Value.HasValue)
                        {
                            item.PaymentDueDate.AddError(KsefAddtionalInfoMessages.PaymentDueDateIsEmptyV2);
                        }
                        if (string.IsNullOrEmpty(item.PaymentDueDateDescription.Value))
                        {
                            item.PaymentDueDateDescription.AddError(KsefAddtionalInfoMessages.PaymentDueDateDescriptionIsEmptyV2);
                        }
                    }
                    else
                    {
                        // From variant 3 on, amount, unit and description form a group: filling
                        // any one of them requires all three. For example, amount 5 with an empty
                        // unit and description flags unit and description. A row with none of the
                        // three must instead have a date. An amount of 0 counts as not filled.
                        var anyAmountFilled = (item.Amount.Value ?? 0) != 0;
                        var anyUnitFilled = !string.IsNullOrEmpty(item.Unit.Value);
                        var anyDescriptionFilled = !string.IsNullOrEmpty(item.PaymentDueDateDescription.Value);

                        if (anyAmountFilled || anyUnitFilled || anyDescriptionFilled)
                        {
                            if (!anyAmountFilled)
                            {
                                item.Amount.AddError(KsefAddtionalInfoMessages.PaymentDueDateAmountIsEmpty);
                            }

                            if (!anyUnitFilled)
                            {
                                item.Unit.AddError(KsefAddtionalInfoMessages.PaymentDueDateUnitIsEmpty);
                            }

                            if (!anyDescriptionFilled)
                            {
                                item.PaymentDueDateDescription.AddError(KsefAddtionalInfoMessages.PaymentDueDateDescriptionIsEmpty);
                            }
                        }
                        else if (!item.PaymentDueDate.Value.HasValue)
                        {
                            item.PaymentDueDate.AddError(KsefAddtionalInfoMessages.PaymentDueDateIsEmpty);
                        }
                    }
                }
            }

            // Discount terms and a non-zero amount must appear together. A null amount is treated
            // as 0, so terms without an amount flag the amount, and an amount without terms flags
            // the terms.
            if (string.IsNullOrEmpty(ksefAdditionalInfo.DiscountTerms.Value) && (ksefAdditionalInfo.DiscountAmount.Value??0) != 0)
            {
                ksefAdditionalInfo.DiscountTerms.AddError(KsefAddtionalInfoMessages.DiscountTermsIsEmpty);
            }
            if (!string.IsNullOrEmpty(ksefAdditionalInfo.DiscountTerms.Value) && (ksefAdditionalInfo.DiscountAmount.Value ?? 0) == 0)
            {
                ksefAdditionalInfo.DiscountAmount.AddError(KsefAddtionalInfoMessages.DiscountAmountIsZero);
            }

            if (ksefAdditionalInfo.TransportOrders.Count > 0)
            {
                TransportOrdersValidate(ksefAdditionalInfo);
            }

            return _metadataDTOFactory.GetResult(ksefAdditionalInfo, operationArgs);
        }

        /// <summary>
        /// Checks each account in a regular or factor list. An empty or whitespace number is an
        /// error, while a number rejected by FBankingInfos only adds warnings, so a malformed
        /// number does not block saving the way a missing one does.
        /// </summary>
        private void ValidateBankAccounts(ICollectionTypeWrapper? bankAccounts)
        {
            if (bankAccounts != null)
            {
                for (var i = 0; i < bankAccounts.Count; i++)
                {
                    var bankAccount = bankAccounts.Get<KsefBankAccount>(i);

                    // Rows that cannot be read as KsefBankAccount are skipped rather than failing
                    // the whole validation.
                    if (bankAccount != null)
                    {
                        if (string.IsNullOrWhiteSpace(bankAccount.BankAccountNumber.Value))
                        {
                            bankAccount.BankAccountNumber.AddError("Brak numeru rachunku.");
                        }
                        else
                        {
                            var validationResult = FBankingInfos.ValidateBankAccount(bankAccount.BankAccountNumber.Value);

                            if (validationResult.Error)
                            {
                                // Every exception message from the banking validation becomes one
                                // warning on the number field.
                                var errors = validationResult.GetErrors<Exception>(true)?.Select(ex => ex.GetMessage());
                                bankAccount.BankAccountNumber.AddWarnings(errors);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for null, empty or whitespace-only input, otherwise the value cut to the
        /// limit. A zero or negative limit falls back to 256. For example, a 300-character number
        /// returns its first 256 characters, and a 10-character number comes back unchanged.
        /// </summary>
        private string? GetTrimmedNumber(string? orderNumber, int maxNumberLength = 256)
        {
            if (string.IsNullOrEmpty(orderNumber?.Trim()))
            {
                return null;
            }

            maxNumberLength = maxNumberLength <= 0 ? 256 : maxNumberLength;
            var mappedOrderNo = orderNumber?.Length > maxNumberLength ? orderNumber.Substring(0, maxNumberLength) : orderNumber;
            return mappedOrderNo;
        }
        /// <summary>
        /// Reads an order number and date from two custom fields of the sale document, found by
        /// configured definition Id. Read-only definitions are ignored, so a field marked read-only
        /// yields nothing even when it holds a value.
        /// </summary>
        private (string? number, DateTime? date) GetForeginOrdersNumberAndDateFromDocumentFields(SaleDocument? saleDocument, int? ownFieldOrderNumberId, int? ownFieldOrderDateId)
        {
            if (saleDocument == null)
            {
                return (null, null);
            }

            string? orderNumber = null;
            if (ownFieldOrderNumberId.HasValue)
            {
                var ownFieldOrderNumber = saleDocument.GetCustomFieldsDefinitions()?.FirstOrDefault(d => d.Id == ownFieldOrderNumberId.Value && !d.IsReadOnly);
                if (ownFieldOrderNumber != null)
                {
                    var orderNumberString = saleDocument.GetCustomFieldValueBySymbol(ownFieldOrderNumber.Symbol)?.ToString();

                    if (!string.IsNullOrEmpty(orderNumberString))
                    {
                        orderNumber = orderNumberString;
                    }
                }
            }

            string? orderDate = null;
            if (ownFieldOrderDateId.HasValue)
            {
                var ownFieldOrderDate = saleDocument.GetCustomFieldsDefinitions()?.FirstOrDefault(d => d.Id == ownFieldOrderDateId.Value && !d.IsReadOnly);
                if (ownFieldOrderDate != null)
                {
                    var orderDateString = saleDocument.GetCustomFieldValueBySymbol(ownFieldOrderDate.Symbol)?.ToString();

                    if (!string.IsNullOrEmpty(orderDateString))
                    {
                        orderDate = orderDateString;
                    }
                }
            }

            // The number is shortened with GetTrimmedNumber, and the date is parsed with
            // DateTime.TryParse under the current culture and keeps only year, month and day. A
            // number with an unparsable date returns (number, null); when neither field has a
            // value, the result is (null, null).
            if (!string.IsNullOrEmpty(orderNumber) || !string.IsNullOrEmpty(orderDate))
            {
                if (!string.IsNullOrEmpty(orderNumber))
                {
                    orderNumber = GetTrimmedNumber(orderNumber);
                }

                if (!string.IsNullOrEmpty(orderDate) && DateTime.TryParse(orderDate, out var date))
                {
                    return (orderNumber, new DateTime(date.Year, date.Month, date.Day));
                }
                else
                {
                    return (orderNumber, null);
                }
            }
            return (null, null);
        }

        /// <summary>
        /// Returns the foreign order references for ExecuteReadExt according to the configured
        /// reading setting. It returns null when the setting is missing, set to BrakPobierania, of
        /// an unhandled kind, or when the sale document fails IsValid. The caller treats null and
        /// an empty list the same.
        /// </summary>
        private List<(string? number, DateTime? date)>? ExecuteReadRelatedDocumentsFromDocumentExt(ExecuteOperationArgs operationArgs)
        {
            var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);

            var ksefSettings = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.KSEF_odczyt_numerow_obcych_zamowien_powiazanych_z_dokumentu);
            // A null setting row maps to the enum default, but the null check that follows returns
            // before that default can matter.
            var setting = (KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum?)ksefSettings?.SettingSelector ?? default;
            if (ksefSettings == null || setting == KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.BrakPobierania)
            {
                return null;
            }

            var document = _metadataDTOFactory.Empty<SaleDocument>();
            document.Read(ksefAdditionalInfo.DocumentId.Value);

            if (!document.IsValid())
            {
                return null;
            }

            // ZPolaDowolnegoZF always yields a single-entry list, possibly (null, null).
            // ExecuteReadExt skips such an entry because it has neither number nor date.
            if (setting == KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.ZPolaDowolnegoZF)
            {
                var result = GetForeginOrdersNumberAndDateFromDocumentFields(document, ksefSettings.SettingUserValue, ksefSettings.SettingUserValue2);
                var reg = new List<(string? number, DateTime? date)> { result };
                return reg;
            }
            else if (setting == KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.ZWszystkichPowiazanychDokumentowMATwFK)
            {
                // This mode first collects up to MaxSettlements related orders. It then reads the
                // two configured custom fields from those orders; each number is shortened with
                // GetTrimmedNumber and each date comes from GetFixedDim2DateTime.
                var orders = _ksefRelatedDocumentsOwnFieldsService.GetOrderedZOListFromRelatedDocuments(document, MaxSettlements);

                if (!orders.Any())
                {
                    return new List<(string? number, DateTime? date)>();
                }

                var ordersIds = orders.Select(o => o.Id).ToList() ?? new List<int>();
                var results = _ksefRelatedDocumentsOwnFieldsService.GetForeginOrderDocumentCustomFieldsValues(ordersIds, ksefSettings.SettingUserValue, ksefSettings.SettingUserValue2).Select(r => (GetTrimmedNumber(r.Dim1Value), r.GetFixedDim2DateTime())).ToList();
                return results;
            }
            else if (setting == KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.ZWszystkichPowiazanychZONaPodstawieKursorzyZF)
            {
                // This mode takes the related orders' own number and date directly, shortening
                // only the number, so no custom field ids are involved.
                var regList = new List<(string? number, DateTime? date)>();

                var orders = _ksefRelatedDocumentsOwnFieldsService.GetOrderedZOListFromRelatedDocuments(document, MaxSettlements);
                if (!orders.Any())
                {
                    return regList;
                }

                foreach (var order in orders)
                {
                    regList.Add((GetTrimmedNumber(order.Number), order.Date));
                }

                return regList;
            }
            return null;
        }

        /// <summary>
        /// A document without a KSeF status is never considered blocked; otherwise the status must
        /// appear in the forbidden list.
        /// </summary>
        private bool IsStatusKsefDenyToRegenerateBankAccount(int? status)
        {
            if (!status.HasValue)
            {
                return false;
            }

            return _ksefStatusesForbidenToBankAccountRegenarate.Contains(status.Value);
        }

        /// <summary>
        /// Works out the bank account that ReadExt should place on the document as number, name,
        /// SWIFT, source, effective setting and block flag. An all-null tuple means nothing to
        /// apply. SWIFT is filled only by the marked-account branch.
        /// </summary>
        private (string? bankAccountNumber, string? bankName, string? swift, KsefBankAccountSourceType? sourceType, KsefAdditionalSettingsBankAccountsEnum? settingEnum, bool? isStatusKsefDeny) ExecuteReadBankAccountsFromDocumentExt(ExecuteOperationArgs operationArgs)
        {
            var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);

            var ksefSettings = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.KSEF_odczyt_rachunkow_bankowych_z_dokumentu_zakupowego_dostawcy);
            // The setting row is dereferenced without a null check, so this method relies on the
            // bank-account reading setting being present.
            KsefAdditionalSettingsBankAccountsEnum? setting = (KsefAdditionalSettingsBankAccountsEnum)ksefSettings!.SettingSelector;

            var document = _metadataDTOFactory.Empty<SaleDocument>();
            document.Read(ksefAdditionalInfo.DocumentId.Value);

            if (!document.IsValid())
            {
                return (null, null, null, null, null, null);
            }

            var isStatusKsefDeny = IsStatusKsefDenyToRegenerateBankAccount(document.StatusKsef.Value);

            // For an issued document whose status is in the forbidden list, the first stored
            // account for the document is returned, and its source is mapped back to a setting.
            // Because isStatusKsefDeny is then true, ExecuteReadExt does not apply it, so existing
            // accounts stay as saved.
            if (document.IsIssued.Value && isStatusKsefDeny)
            {
                var bankAccount = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountsByDocumentId(document.Id.Value, true).FirstOrDefault()!;
                KsefBankAccountSourceType? selectedBankAccountSource = bankAccount is not null ? (KsefBankAccountSourceType?)bankAccount.Source! : null;
                switch (selectedBankAccountSource)
                {
                    case KsefBankAccountSourceType.FromBankRegistry:
                        setting = KsefAdditionalSettingsBankAccountsEnum.BrakPobierania;
                        break;
                    case KsefBankAccountSourceType.FromDocumentCustomFields:
                        setting = KsefAdditionalSettingsBankAccountsEnum.RozrachunkoweZDokumentu;
                        break;
                    case KsefBankAccountSourceType.FromContractorCustomFields:
                        setting = KsefAdditionalSettingsBankAccountsEnum.OrniZWystawienia;
                        break;
                    case KsefBankAccountSourceType.FromContractorMarkedBankAccount:
                        setting = KsefAdditionalSettingsBankAccountsEnum.MarkowyZKarty;
                        break;
                    default:
                        setting = null;
                        break;
                }
                return (bankAccount?.BankAccountNumber, bankAccount?.BankName, null, selectedBankAccountSource, setting, isStatusKsefDeny);
            }

            // Reads the number and name from two custom fields of the document. This runs only
            // when the pay registry is not an active bank-type registry and both field ids are
            // configured; if either condition fails, the method falls through to the all-null
            // return.
            if (setting == KsefAdditionalSettingsBankAccountsEnum.RozrachunkoweZDokumentu)
            {
                var cashRegistry = _cashRegistryRepository.GetRegisterById(document.PayRegistryId.Value);
                var notOwnCashregister = cashRegistry != null && cashRegistry.Active && cashRegistry.RegistryType == (int)CashRegistryTypeEnum.Bank;

                var ownFielBankNumberId = ksefSettings?.SettingUserValue;
                var ownFieldBankNameId = ksefSettings?.SettingUserValue2;

                // The same read-only-definition filter as for order fields applies: each custom
                // field is used only when its definition is editable and its value is non-empty.
                if (!notOwnCashregister && ownFielBankNumberId != null && ownFieldBankNameId != null)
                {
                    string? bankAccountNumber = null;
                    var ownFielBankNumber = document.GetCustomFieldsDefinitions()?.FirstOrDefault(d => d.Id == ownFielBankNumberId.Value && !d.IsReadOnly);
                    if (ownFielBankNumber != null)
                    {
                        var orderNumberString = document.GetCustomFieldValueBySymbol(ownFielBankNumber.Symbol)?.ToString();

                        if (!string.IsNullOrEmpty(orderNumberString))
                        {
                            bankAccountNumber = orderNumberString;
                        }
                    }

                    string? bankAccountName = null;
                    var ownFieldBankName = document.GetCustomFieldsDefinitions()?.FirstOrDefault(d => d.Id == ownFieldBankNameId.Value && !d.IsReadOnly);
                    if (ownFieldBankName != null)
                    {
                        var orderDateString = document.GetCustomFieldValueBySymbol(ownFieldBankName.Symbol)?.ToString();

                        if (!string.IsNullOrEmpty(orderDateString))
                        {
                            bankAccountName = orderDateString;
                        }
                    }
                    return (bankAccountNumber, bankAccountName, null, KsefBankAccountSourceType.FromDocumentCustomFields, KsefAdditionalSettingsBankAccountsEnum.RozrachunkoweZDokumentu, isStatusKsefDeny);
                }
            }

            // Reads from the contractor's custom fields. A document flagged as non-payer uses
            // NonPayerContractorId, otherwise ContractorId, and a missing contractor ends with
            // only the block flag set.
            if (setting == KsefAdditionalSettingsBankAccountsEnum.OrniZWystawienia)
            {
                var contractorId = document.IsNonPayerContractorDocument.Value ? document.NonPayerContractorId.Value : document.ContractorId.Value;
                if (contractorId == null)
                {
                    return (null, null, null, null, null, isStatusKsefDeny);
                }
                var cashRegistry = _cashRegistryRepository.GetRegisterById(document.PayRegistryId.Value);
                var notOwnCashregister = cashRegistry != null && cashRegistry.Active && cashRegistry.RegistryType == (int)CashRegistryTypeEnum.Bank;

                var ownFielBankNumberId = ksefSettings?.SettingUserValue;
                var ownFieldBankNameId = ksefSettings?.SettingUserValue2;

                if (!notOwnCashregister && ownFielBankNumberId.HasValue && ownFieldBankNameId.HasValue)
                {
                    // The contractor service returns the pair as is, so either part may be null
                    // here. ExecuteReadExt applies the account only when at least one part has a
                    // value.
                    var (bankAccountNumber, bankAccountName) = _contractorBankAccountService.GetBankAccountNumberAndNameFromContractorOwnFields(contractorId.Value, ownFielBankNumberId.Value, ownFieldBankNameId.Value);

                    return (bankAccountNumber, bankAccountName, null, KsefBankAccountSourceType.FromContractorCustomFields, KsefAdditionalSettingsBankAccountsEnum.OrniZWystawienia, isStatusKsefDeny);
                }
            }

            // Uses the contractor's marked bank account under the same contractor choice and
            // registry check. An account without a number is treated as none.
            if (setting == KsefAdditionalSettingsBankAccountsEnum.MarkowyZKarty)
            {
                var contractorId = document.IsNonPayerContractorDocument.Value ? document.NonPayerContractorId.Value : document.ContractorId.Value;
                if (contractorId == null)
                {
                    return (null, null, null, null, null, isStatusKsefDeny);
                }
                var cashRegistry = _cashRegistryRepository.GetRegisterById(document.PayRegistryId.Value);
                var notOwnCashregister = cashRegistry != null && cashRegistry.Active && cashRegistry.RegistryType == (int)CashRegistryTypeEnum.Bank;

                if (!notOwnCashregister)
                {
                    var contractorBankAccount = _contractorBankAccountService.GetBankAccountNumberAndNameFromContractorMarkedBankAccount(contractorId.Value);

                    if (string.IsNullOrEmpty(contractorBankAccount?.AccountNo))
                    {
                        return (null, null, null, null, null, isStatusKsefDeny);
                    }

                    return (contractorBankAccount.AccountNo, contractorBankAccount.BankName, contractorBankAccount.Swift, KsefBankAccountSourceType.FromContractorMarkedBankAccount, KsefAdditionalSettingsBankAccountsEnum.MarkowyZKarty, isStatusKsefDeny);
                }
            }

            return (null, null, null, null, null, null);
        }

        /// <summary>
        /// Runs when the additional information is read. It adds or updates one non-factor bank
        /// account from the document according to settings, adds missing foreign order references,
        /// then raises the transport flags for every transport order. Existing list items are never
        /// removed here.
        /// </summary>
        private OperationResult ExecuteReadExt(ExecuteOperationArgs operationArgs)
        {
            var bankAccount = ExecuteReadBankAccountsFromDocumentExt(operationArgs);

            var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);

            // Applies the derived account only when a setting was resolved, it is not
            // BrakPobierania, and the document is not in a blocked status; a null block flag
            // counts as not blocked.
            if (bankAccount.settingEnum != null && bankAccount.settingEnum.Value != KsefAdditionalSettingsBankAccountsEnum.BrakPobierania 
           && (!bankAccount.isStatusKsefDeny.HasValue || ! bankAccount.isStatusKsefDeny.Value))
            {
                if (bankAccount.sourceType != null && (!string.IsNullOrEmpty(bankAccount.bankAccountNumber) || !string.IsNullOrEmpty(bankAccount.bankName)))
                {
                    // Only non-factor accounts of the same source are candidates for updating. A
                    // user-added account from the KSeF window is therefore never overwritten by a
                    // document-derived one.
                    var bankAccounts = ksefAdditionalInfo.BankAccounts.GetItems<KsefBankAccount>().Where(x => x.Source.Value == (int)bankAccount.sourceType.Value && x.FactorBankAccount.Value == false).ToList();
                    if (_contractorBankAccountService.IsListContainsSourceTypeBankAccount(bankAccounts, false, (int)bankAccount.sourceType.Value))
                    {
                        // An existing account of that source gets its number, name and SWIFT
                        // replaced, even with null values, so the derived data always wins over
                        // earlier values for that source.
                        var sourceBankAccount = bankAccounts.First(x => x.Source.Value == (int)bankAccount.sourceType.Value);
                        sourceBankAccount.BankAccountNumber.Value = bankAccount.bankAccountNumber;
                        sourceBankAccount.BankName.Value = bankAccount.bankName;
                        sourceBankAccount.SWIFT_BIC.Value = bankAccount.swift;
                    }
                    else
                    {
                        // A new account starts with Id 0. When a stored record exists for this
                        // document and setting, its Id, document link, parent id, own-account
                        // value and description are copied. Otherwise own-account is 0 and the
                        // description empty.
                        var newBankAccount = ksefAdditionalInfo.BankAccounts.AddNew<KsefBankAccount>()!;
                        newBankAccount.Id.Value = 0;
                        newBankAccount.Source.Value = (int)bankAccount.sourceType;
                        newBankAccount.BankAccountNumber.Value = bankAccount.bankAccountNumber;
                        newBankAccount.BankName.Value = bankAccount.bankName;
                        newBankAccount.SWIFT_BIC.Value = bankAccount.swift;
                        newBankAccount.FactorBankAccount.Value = false;

                        var ksefAdditionalInfoBankAccount = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountBySetting(ksefAdditionalInfo.DocumentId.Value, bankAccount.settingEnum.Value);
                        if (ksefAdditionalInfoBankAccount != null)
                        {
                            newBankAccount.Id.Value = ksefAdditionalInfoBankAccount.Id;
                            if (ksefAdditionalInfoBankAccount.DocumentId.HasValue)
                            {
                                newBankAccount.DocumentId.Value = ksefAdditionalInfoBankAccount.DocumentId.Value;
                            }
                            if (ksefAdditionalInfoBankAccount.KsefAdditionalInfoId.HasValue)
                            {
                                newBankAccount.IdKsefAdditionalInfo.Value = ksefAdditionalInfoBankAccount.KsefAdditionalInfoId;
                            }
                            newBankAccount.BankOwnAccount.Value = ksefAdditionalInfoBankAccount.BankOwnAccount;
                            newBankAccount.BankAccountDescription.Value = ksefAdditionalInfoBankAccount.BankAccountDescription;
                        }
                        else
                        {
                            newBankAccount.BankOwnAccount.Value = 0;
                            newBankAccount.BankAccountDescription.Value = "";
                        }
                    }
                }
            }

            var orders = ExecuteReadRelatedDocumentsFromDocumentExt(operationArgs);

            if (orders != null && orders.Any())
            {
                foreach (var order in orders)
                {
                    if (!string.IsNullOrEmpty(order.number) || order.date != null)
                    {
                        // An order is added only when no existing order has exactly the same
                        // number (ordinal comparison) and the same date, so repeated reads do not
                        // duplicate entries. A different date alone makes a new entry.
                        if (!ksefAdditionalInfo.Orders.GetItems<KsefContractOrder>().Any(x => string.Equals(x.ReferenceNumber.Value, order.number, StringComparison.Ordinal) && Nullable.Equals(x.ReferenceDate.Value, order.date)))
                        {
                            var createdOrder = ksefAdditionalInfo.Orders.AddNew<KsefContractOrder>();
                            // Id -1 marks orders taken from the document, and
                            // ExecuteRemoveItemsFromList refuses to delete rows with that Id.
                            createdOrder.Id.Value = -1;
                            createdOrder.ReferenceNumber.Value = order.number;
                            if (order.date is DateTime d)
                            {
                                createdOrder.ReferenceDate.Value = d;
                            }
                        }
                    }
                }
            }

            // Restores the UI flags for already stored transport orders, so the dependent fields
            // show on open, not only after a value change.
            var ksefTransportOrders = GetKsefTransportOrders(ksefAdditionalInfo);
            if (ksefTransportOrders != null)
            {
                foreach (var ksefTransportOrder in ksefTransportOrders)
                {
                    RefreshTransportFlags(ksefAdditionalInfo, ksefTransportOrder);
                }
            }

            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Nothing is written here directly. When the popup was opened with the XML generation flag
        /// set, the stored KSeF XML for the document is removed, with a fixed reason text, so it
        /// can be generated again from the changed data.
        /// </summary>
        private OperationResult ExecuteUpdate(ExecuteOperationArgs operationArgs)
        {
            var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);
            var generateKsefPdf = operationArgs.GetParam<bool?>(GenerateKSeFDocumentXmlParameterName);

            if (generateKsefPdf == true)
            {
                _ksefDocumentXmlRepository.Value.RemoveByDocumentId(ksefAdditionalInfo.DocumentId.Value, "informacje dodatkowe KSeF");
            }

            return Result.Ok(operationArgs);
        }

        /// <summary>
        /// Adds one default item to the list addressed by the data path after checking that list's
        /// limit. At the limit the error result is returned and nothing is added. For example, with
        /// MaxSettlements 100, a charges list of 99 grows to 100, and the next add is refused.
        /// </summary>
        private OperationResult ExecuteAddItemToList(ExecuteOperationArgs operationArgs)
        {
            var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);

            var path = operationArgs.DataXPath;

            if (path == ChargesXPath)
            {
                if (ksefAdditionalInfo.Charges.Count >= MaxSettlements)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.MaxCharges(MaxSettlements), MessageSeverity.Error);
                }

                // User-added settlements get source UserAdded, which keeps them deletable;
                // ExecuteRemoveItemsFromList refuses only SystemGenerated rows.
                ksefAdditionalInfo.Charges.AddItem(new KsefSettlementLight()
                {
                    Source = (int)KsefSettlementSource.UserAdded
                }, targetProps: KsefSettlementLight.Props);
            }

            if (path == DeductionsXPath)
            {
                if (ksefAdditionalInfo.Deductions.Count >= MaxSettlements)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.MaxDeductions(MaxSettlements), MessageSeverity.Error);
                }

                ksefAdditionalInfo.Deductions.AddItem(new KsefSettlementLight()
                {
                    Source = (int)KsefSettlementSource.UserAdded

                }, targetProps: KsefSettlementLight.Props);
            }

            if (path == PaymentDueDatesXPath)
            {
                if (ksefAdditionalInfo.PaymentDueDates.Count >= MaxPayments)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.MaxPayments(MaxPayments), MessageSeverity.Error);
                }

                // Source true marks a due date as entered by hand, the only kind that removal
                // accepts. The date starts as today.
                ksefAdditionalInfo.PaymentDueDates.AddItem(new KsefPaymentDueDateLight
                {
                    Source = true,
                    PaymentDueDate = DateTime.Today
                }, targetProps: KsefPaymentDueDateLight.Props);
            }

            if (path == BatchesXPath)
            {
                if (ksefAdditionalInfo.Batches.Count >= MaxBatches)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.MaxBatches(MaxBatches), MessageSeverity.Error);
                }

                ksefAdditionalInfo.Batches.AddItem(new KsefProductBatchesLight(), targetProps: KsefProductBatchesLight.Props);
            }

            if (path == BankAccountsXPath)
            {
                if (ksefAdditionalInfo.BankAccounts.Count >= MaxBankAccounts)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.MaxBankAccounts(MaxBankAccounts), MessageSeverity.Error);
                }

                // New accounts get source FromKSefDocumentWindow, the only source that removal
                // accepts for regular bank accounts. The factor flag separates the two account
                // lists.
                ksefAdditionalInfo.BankAccounts.AddItem(new KsefBankAccountLight
                {
                    Source = (int)KsefBankAccountSourceType.FromKSefDocumentWindow,
                    FactorBankAccount = false

                }, targetProps: KsefBankAccountLight.Props);
            }

            if (path == FactorBankAccountsXPath)
            {
                if (ksefAdditionalInfo.FactorBankAccounts.Count >= MaxFactorBankAccounts)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.MaxFactorBankAccounts(MaxFactorBankAccounts), MessageSeverity.Error);
                }

                ksefAdditionalInfo.FactorBankAccounts.AddItem(new KsefBankAccountLight
                {
                    Source = (int)KsefBankAccountSourceType.FromKSefDocumentWindow,
                    FactorBankAccount = true

                }, targetProps: KsefBankAccountLight.Props);
            }
            if (path == ContractsXPath)
            {
                if (ksefAdditionalInfo.Contracts.Count >= MaxSettlements)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.MaxContracts(MaxSettlements), MessageSeverity.Error);
                }

                ksefAdditionalInfo.Contracts.AddItem(new KsefContractOrderLight
                {
                    ReferenceDate = DateTime.Today
                },
                    targetProps: KsefContractOrderLight.Props);
            }
            if (path == OrdersXPath)
            {
                if (ksefAdditionalInfo.Orders.Count >= MaxSettlements)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.MaxOrders(MaxSettlements), MessageSeverity.Error);
                }

                ksefAdditionalInfo.Orders.AddItem(new KsefContractOrderLight
                {
                    ReferenceDate = DateTime.Today
                },
                    targetProps: KsefContractOrderLight.Props);
            }
            if (path == TransportOrdersXPath)
            {
                if (ksefAdditionalInfo.TransportOrders.Count >= MaxTransportOrders)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.MaxTransportOrders(MaxTransportOrders), MessageSeverity.Error);
                }

                ksefAdditionalInfo.TransportOrders.AddItem(new KsefTransportOrderLight(),
                    targetProps: KsefTransportOrderLight.Props);
            }

            return _metadataDTOFactory.GetResult(ksefAdditionalInfo, operationArgs);
        }

        /// <summary>
        /// Removes the selected rows from the list addressed by the data path after a Yes/No
        /// confirmation. Protected rows are kept and reported as warnings on that path instead of
        /// failing the operation.
        /// </summary>
        private OperationResult ExecuteRemoveItemsFromList(ExecuteOperationArgs operationArgs)
        {
            var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);

            var path = operationArgs.DataXPath;
            // The parameter is cast directly, so SelectedItems must be present in the parameters.
            // A null or empty list returns an error before any prompt is shown.
            var selectedItems = (List<int>)operationArgs.OperationParams!["SelectedItems"]!;

            if (selectedItems == null || selectedItems.Count == 0)
            {
                return new OperationResult(operationArgs, KsefAddtionalInfoMessages.NoItemsSelectedForDeletion, MessageSeverity.Error);
            }

            var msg = (path == TransportOrdersXPath) ? KsefAddtionalInfoMessages.ConfirmDeleteSelectedTransportOrder : KsefAddtionalInfoMessages.ConfirmDeleteSelectedItems;
            var mr = _popupUIService.ShowMessage(msg, PossibleResults.YesNo, MessageType.Warning);

            // Only an explicit No cancels; any other answer proceeds to deletion.
            if (mr == MessageResult.No)
            {
                return new OperationResult(operationArgs);
            }

            var errors = new List<string>();

            // potrzebuję iterowac od ostatniego zaznaczonego do pierwszego
            // +1 -1 -2 ... ponieważ eliminuje się itemy i jak iterowane w jeden sposób od 1 do n to przestaje to być spójne

            foreach (var index in selectedItems.OrderByDescending(x => x))
            {
                // Settlements created by the system stay in place, and each blocked row adds one
                // warning.
                if (path == ChargesXPath)
                {
                    var item = ksefAdditionalInfo.Charges.GetItem<KsefSettlementLight>(index, targetProps: KsefSettlementLight.Props);
                    if (item.Source == (int)KsefSettlementSource.SystemGenerated)
                    {
                        errors.Add(KsefAddtionalInfoMessages.AutoAddedItemsCannotBeRemovedMessage);

                    }
                    else
                    {
                        ksefAdditionalInfo.Charges.Delete(index);
                    }
                }
                if (path == DeductionsXPath)
                {
                    var item = ksefAdditionalInfo.Deductions.GetItem<KsefSettlementLight>(index, targetProps: KsefSettlementLight.Props);

                    if (item.Source == (int)KsefSettlementSource.SystemGenerated)
                    {
                        errors.Add(KsefAddtionalInfoMessages.AutoAddedItemsCannotBeRemovedMessage);
                    }
                    else
                    {
                        ksefAdditionalInfo.Deductions.Delete(index);
                    }
                }
                if (path == PaymentDueDatesXPath)
                {
                    var item = ksefAdditionalInfo.PaymentDueDates.GetItem<KsefPaymentDueDateLight>(index, targetProps: KsefPaymentDueDateLight.Props);

                    // Only due dates with source true, which is how ExecuteAddItemToList marks
                    // them, are deleted. Others report their description in the warning.
                    if (item.Source == true)
                    {
                        ksefAdditionalInfo.PaymentDueDates.Delete(index);
                    }
                    else
                    {
                        errors.Add(KsefAddtionalInfoMessages.CannotRemovePaymentDueDate(item.PaymentDueDateDescription));
                    }
                }
                if (path == BatchesXPath)
                {
                    ksefAdditionalInfo.Batches.Delete(index);
                }
                // Regular bank accounts can be deleted only when they came from the KSeF window.
                // Document- or contractor-derived accounts stay, and the warning names their
                // number and bank.
                if (path == BankAccountsXPath)
                {
                    var item = ksefAdditionalInfo.BankAccounts.GetItem<KsefBankAccountLight>(index, targetProps: KsefBankAccountLight.Props);

                    if (item.Source == (int)KsefBankAccountSourceType.FromKSefDocumentWindow)
                    {
                        ksefAdditionalInfo.BankAccounts.Delete(index);
                    }
                    else
                    {
                        errors.Add(KsefAddtionalInfoMessages.CannotRemoveBankAccount(item.BankAccountNumber, item.BankName));
                    }
                }
                if (path == FactorBankAccountsXPath)
                {
                    ksefAdditionalInfo.FactorBankAccounts.Delete(index);
                }
                if (path == ContractsXPath)
                {
                    ksefAdditionalInfo.Contracts.Delete(index);
                }
                // Orders with Id -1 were read from the document by ExecuteReadExt and are kept.
                if (path == OrdersXPath)
                {
                    var order = ksefAdditionalInfo.Orders.Get<KsefContractOrder>(index);
                    if (order.Id.Value != -1)
                    {
                        ksefAdditionalInfo.Orders.Delete(index);
                    }
                    else
                    {
                        errors.Add(KsefAddtionalInfoMessages.CannotRemoveOrderFromDocument);
                    }
                }
                if (path == TransportOrdersXPath)
                {
                    ksefAdditionalInfo.TransportOrders.Delete(index);
                }
            }

            // Several blocked orders collapse into one plural message. For example, three refused
            // orders give one CannotRemoveMultipleOrdersFromDocument warning, while a single
            // refusal keeps the singular text.
            if (errors.Count(s => string.Equals(s, KsefAddtionalInfoMessages.CannotRemoveOrderFromDocument, StringComparison.Ordinal)) > 1)
            {
                errors.RemoveAll(s => string.Equals(s, KsefAddtionalInfoMessages.CannotRemoveOrderFromDocument, StringComparison.Ordinal));
                errors.Add(KsefAddtionalInfoMessages.CannotRemoveMultipleOrdersFromDocument);
            }

            // The result is built from the DTO after the deletions, and warnings are attached
            // afterwards, so allowed rows are removed even when others were refused.
            var operationResult = _metadataDTOFactory.GetResult(ksefAdditionalInfo, operationArgs);
            if (errors.Count > 0)
            {
                operationResult.AddMessages(errors, MessageSeverity.Warning, path);
            }

            return operationResult;
        }

        /// <summary>
        /// Routes field changes to the bank-account or transport handlers by data path. Other paths
        /// return the DTO result unchanged.
        /// </summary>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);

            if (operationArgs.DataXPath == BankAccountsXPath || operationArgs.DataXPath == FactorBankAccountsXPath)
            {
                return UpdateBankAccountDetails(ksefAdditionalInfo, operationArgs);
            }

            if (operationArgs.DataXPath == TransportOrdersXPath)
            {
                return TransportOrdersExecuteValueChanged(ksefAdditionalInfo, operationArgs);
            }

            return _metadataDTOFactory.GetResult(ksefAdditionalInfo, operationArgs);
        }

        /// <summary>
        /// Looks up the code in the country dictionary by exact, case-sensitive Shortcut match and
        /// reads its boolean EU attribute. An empty code, a missing country, attribute or value all
        /// give false.
        /// </summary>
        private Boolean IsCountryFromUe(string country)
        {
            if (!string.IsNullOrEmpty(country)) 
            {
                return ((bool?)_dictionaryElementsRepository.GetElements("Kraje", true)?.FirstOrDefault(x => x.Shortcut.Equals(country))?.ExtendedAttributes?.FirstOrDefault(x => x.Name == "kraj.czyUE")?.Value) ?? false;
            }
            return false;
        }
        /// <summary>
        /// Acts only on change events raised for the TransportOrders field with a focused row. It
        /// refreshes the UI flags from that single row.
        /// </summary>
        private OperationResult TransportOrdersExecuteValueChanged(KsefAdditionalInfo ksefAdditionalInfo, ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.TryGetParam<ExecuteEventOperationParams>("EventParams", out var eventParams) &&
                operationArgs.TryGetParam<int>("FocusedItem", out var focusedItem) &&
                eventParams.FieldName == nameof(KsefAdditionalInfo.TransportOrders))
            {
                var ksefTransportOrder = ksefAdditionalInfo.TransportOrders.Get<KsefTransportOrder>(focusedItem);
                RefreshTransportFlags(ksefAdditionalInfo, ksefTransportOrder);
            }

            return _metadataDTOFactory.GetResult(ksefAdditionalInfo, operationArgs);
        }

        /// <summary>
        /// Adds field errors to each transport order for other-type descriptions, carrier
        /// identifier details, carrier country and address, and the three address blocks. Each rule
        /// runs independently, so one row can collect several errors on the same field.
        /// </summary>
        private void TransportOrdersValidate(KsefAdditionalInfo ksefAdditionalInfo)
        {
            var ksefTransportOrders = GetKsefTransportOrders(ksefAdditionalInfo);
            if (ksefTransportOrders == null)
            {
                return;
            }

            foreach (var ksefTransportOrder in ksefTransportOrders)
            {
                // TransportType 9 and CargoDescription 21 are the values that require their
                // free-text description, matching IsTransportTypeOther and
                // IsCargoDescriptionOther.
                if (ksefTransportOrder?.TransportType?.Value == 9)
                {
                    if (IsWrappedStringEmpty(ksefTransportOrder.OtherTransportDescription))
                    {
                        ksefTransportOrder.OtherTransportDescription.AddError(KsefAddtionalInfoMessages.OtherTransportDescriptionRequired);
                    }
                }

                if (ksefTransportOrder?.CargoDescription?.Value == 21)
                {
                    if (IsWrappedStringEmpty(ksefTransportOrder.OtherCargoDescription))
                    {
                        ksefTransportOrder.OtherCargoDescription.AddError(KsefAddtionalInfoMessages.OtherCargoDescriptionRequired);
                    }
                }

                // CarrierTaxIdentifierType 1 requires the carrier NIP.
                if (ksefTransportOrder.CarrierTaxIdentifierType.Value == 1)
                {
                    if (string.IsNullOrEmpty(ksefTransportOrder.CarrierNip.Value))
                    {
                        ksefTransportOrder.CarrierNip.AddError(KsefAddtionalInfoMessages.CarrierNipRequired);
                    }
                }

                if (ksefTransportOrder.CarrierTaxIdentifierType.Value == (int)CarrierTaxIdentifierType.VatEU)
                {
                    if (string.IsNullOrEmpty(ksefTransportOrder.CarrierCountryCode.Value) || string.IsNullOrEmpty(ksefTransportOrder.CarrierVatEuNumber.Value))
                    {
                        if (string.IsNullOrEmpty(ksefTransportOrder.CarrierCountryCode.Value))
                        {
                            ksefTransportOrder.CarrierCountryCode.AddError(KsefAddtionalInfoMessages.CarrierCountryCodeRequired);
                        }

                        if (string.IsNullOrEmpty(ksefTransportOrder.CarrierVatEuNumber.Value))
                        {
                            ksefTransportOrder.CarrierVatEuNumber.AddError(KsefAddtionalInfoMessages.CarrierVatEuRequired);
                        }
                    }
                }

                // This runs even when the code is empty, because IsCountryFromUe returns false for
                // an empty code. For example, a VatEU carrier with no country code gets both the
                // required error and the not-in-EU error on that field.
                if (ksefTransportOrder.CarrierTaxIdentifierType.Value == (int)CarrierTaxIdentifierType.VatEU && !IsCountryFromUe(ksefTransportOrder.CarrierCountryCode.Value))
                {
                    ksefTransportOrder.CarrierCountryCode.AddError(KsefAddtionalInfoMessages.VatUeCountryCodeNotFromUe);
                }

                if (ksefTransportOrder.CarrierTaxIdentifierType.Value == (int)CarrierTaxIdentifierType.TaxIdentifierFromOutsideEU)
                {
                    if (string.IsNullOrEmpty(ksefTransportOrder.CarrierOtherTaxIdentifier.Value))
                    {
                        ksefTransportOrder.CarrierOtherTaxIdentifier.AddError(KsefAddtionalInfoMessages.CarrierOtherTaxIdentifierRequired);
                    }
                }

                // Any identifier type above NotProvided also needs the carrier country and
                // address.
                if(ksefTransportOrder.CarrierTaxIdentifierType.Value > (int)CarrierTaxIdentifierType.NotProvided)
                {
                    if (string.IsNullOrEmpty(ksefTransportOrder.CarrierCountry.Value) || string.IsNullOrEmpty(ksefTransportOrder.CarrierAddress.Value))
                    {
                        if (string.IsNullOrEmpty(ksefTransportOrder.CarrierCountry.Value))
                        {
                            ksefTransportOrder.CarrierCountry.AddError(KsefAddtionalInfoMessages.CountryRequired("Przewoźnik"));
                        }

                        if (string.IsNullOrEmpty(ksefTransportOrder.CarrierAddress.Value))
                        {
                            ksefTransportOrder.CarrierAddress.AddError(KsefAddtionalInfoMessages.AddressRequired("Przewoźnik"));
                        }
                    }
                }

                // With NotProvided selected, a filled NIP, other identifier, VAT EU number or
                // country code is reported on the type field, so the user must pick the matching
                // type.
                if (ksefTransportOrder.CarrierTaxIdentifierType.Value == (int)CarrierTaxIdentifierType.NotProvided
                    && (!string.IsNullOrEmpty(ksefTransportOrder.CarrierNip.Value) ||
                    !string.IsNullOrEmpty(ksefTransportOrder.CarrierOtherTaxIdentifier.Value) ||
                    !string.IsNullOrEmpty(ksefTransportOrder.CarrierVatEuNumber.Value) ||
                    !string.IsNullOrEmpty(ksefTransportOrder.CarrierCountryCode.Value)))
                {
                    ksefTransportOrder.CarrierTaxIdentifierType.AddError(KsefAddtionalInfoMessages.CarrierTaxIdentifierTypeRequired("Przewoźnik"));
                }

                // Each address block is checked the same way; the label only goes into the error
                // text.
                ValidateAddressBlock(ksefTransportOrder?.OriginAddressLine1, ksefTransportOrder?.OriginAddressCountry, ksefTransportOrder?.OriginAddressGLN, "Adres miejsca wysyłki");
                ValidateAddressBlock(ksefTransportOrder?.IntermediateAddressLine1, ksefTransportOrder?.IntermediateAddressCountry, ksefTransportOrder?.IntermediateAddressGLN, "Adres pośredni wysyłki");
                ValidateAddressBlock(ksefTransportOrder?.DeliveryAddressLine1, ksefTransportOrder?.DeliveryAddressCountry, ksefTransportOrder?.DeliveryAddressGLN, "Adres docelowy wysyłki");
            }
        }

        /// <summary>
        /// Raises each root UI flag when this order uses the matching choice. The method only sets
        /// flags to true, so with several orders a flag stays raised if any row needs it.
        /// </summary>
        private void RefreshTransportFlags(KsefAdditionalInfo ksefAdditionalInfo, KsefTransportOrder ksefTransportOrder)
        {
            if (IsTransportTypeOther(ksefTransportOrder))
            {
                ksefAdditionalInfo.IsOtherTransportSelected.SetValue(true);
            }

            if (IsCargoDescriptionOther(ksefTransportOrder))
            {
                ksefAdditionalInfo.IsCargoDescriptionOtherSelected.SetValue(true);
            }

            if (IsCarrierTaxIdentifierTypeOther(ksefTransportOrder))
            {
                ksefAdditionalInfo.IsCarrierTaxIdentifierTypeOtherSelected.SetValue(true);
            }

            if (IsCarrierTaxIdentifierTypeVatEu(ksefTransportOrder))
            {
                ksefAdditionalInfo.IsCarrierTaxIdentifierTypeVatEuSelected.SetValue(true);
            }

            if (IsAnyCarrierTaxIdentifierTypeSelected(ksefTransportOrder))
            {
                ksefAdditionalInfo.IsCarrierTaxIdentifierTypeSelected.SetValue(true);
            }
        }

        /// <summary>
        /// Null wrappers and whitespace-only values both count as empty.
        /// </summary>
        private static bool IsWrappedStringEmpty(ISimpleTypeWrapper<string> wrapper)
            => string.IsNullOrWhiteSpace(wrapper?.Value);

        private ICollection<KsefTransportOrder>? GetKsefTransportOrders(KsefAdditionalInfo ksefAdditionalInfo)
            => ksefAdditionalInfo.TransportOrders.GetItems<KsefTransportOrder>();

        private bool IsTransportTypeOther(KsefTransportOrder ksefTransportOrder)
        {
            if (ksefTransportOrder is null)
            {
                return false;
            }

            return ksefTransportOrder.TransportType?.Value == 9;
        }

        private bool IsCargoDescriptionOther(KsefTransportOrder ksefTransportOrder)
        {
            if (ksefTransportOrder is null)
            {
                return false;
            }

            return ksefTransportOrder.CargoDescription?.Value == 21;
        }


        /// <summary>
        /// A null wrapper yields false, so callers can pass members of a null order through the
        /// null-conditional operator.
        /// </summary>
        private static bool CarrierTaxTypeEquals(IDictionaryTypeWrapper<int> wrapper, CarrierTaxIdentifierType expected)
        {
            return wrapper is not null && wrapper.Value == (int)expected;
        }

        private bool IsCarrierTaxIdentifierTypeOther(KsefTransportOrder ksefTransportOrder)
        {
            return CarrierTaxTypeEquals(ksefTransportOrder?.CarrierTaxIdentifierType, CarrierTaxIdentifierType.TaxIdentifierFromOutsideEU);
        }

        private bool IsCarrierTaxIdentifierTypeVatEu(KsefTransportOrder ksefTransportOrder)
        {
            return CarrierTaxTypeEquals(ksefTransportOrder?.CarrierTaxIdentifierType, CarrierTaxIdentifierType.VatEU);
        }

        /// <summary>
        /// Any positive identifier type counts as selected.
        /// </summary>
        private bool IsAnyCarrierTaxIdentifierTypeSelected(KsefTransportOrder ksefTransportOrder)
        {
            if (ksefTransportOrder is null)
            {
                return false;
            }

            return ksefTransportOrder.CarrierTaxIdentifierType.Value > 0;
        }

        /// <summary>
        /// Kinds of missing data that ValidateAddressBlock turns into field errors.
        /// </summary>
        private enum MissingField { None, Address, Country }
        /// <summary>
        /// Turns the missing-field list into errors on the address and country wrappers. The
        /// HashSet ensures each kind is reported at most once per block.
        /// </summary>
        private void ValidateAddressBlock(ISimpleTypeWrapper<string> address, ISimpleTypeWrapper<string> country, ISimpleTypeWrapper<string> gln, string tabName)
        {
            List<MissingField> missingFields = ValidateTransportAddressData(address, country, gln);
            HashSet<MissingField> missingFieldsHash = new HashSet<MissingField>();
            foreach (var missingField in missingFields)
            {
                if (missingFieldsHash.Add(missingField))
                {
                    switch (missingField)
                    {
                        case MissingField.Address:
                            address.AddError(KsefAddtionalInfoMessages.AddressRequired(tabName));
                            break;
                        case MissingField.Country:
                            country.AddError(KsefAddtionalInfoMessages.CountryRequired(tabName));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// GLN makes address and country both required; without GLN they must be given together or
        /// not at all. Examples: GLN and country only gives Address; no GLN, address only gives
        /// Country; nothing filled gives an empty list.
        /// </summary>
        private static List<MissingField> ValidateTransportAddressData(ISimpleTypeWrapper<string> addressWrapper, ISimpleTypeWrapper<string> countryWrapper, ISimpleTypeWrapper<string> glnWrapper)
        {
            List<MissingField> missingFields = new List<MissingField>();

            bool hasAddress = !string.IsNullOrWhiteSpace(addressWrapper?.Value);
            bool hasCountry = !string.IsNullOrWhiteSpace(countryWrapper?.Value);
            bool hasGLN = !string.IsNullOrWhiteSpace(glnWrapper?.Value);

            if (hasGLN)
            {
                if (!hasAddress)
                {
                    missingFields.Add(MissingField.Address);
                }

                if (!hasCountry)
                {
                    missingFields.Add(MissingField.Country);
                }
            }
            else
            {
                // XOR - jeżeli tylko jedno jest wypełnione
                if (hasAddress ^ hasCountry)
                {
                    if (!hasAddress)
                    {
                        missingFields.Add(MissingField.Address);
                    }

                    if (!hasCountry)
                    {
                        missingFields.Add(MissingField.Country);
                    }
                }
            }

            return missingFields;
        }

        /// <summary>
        /// Acts only when the changed field path ends with the bank account number. A non-empty new
        /// value is checked with FBankingInfos, and failures become errors on that exact field,
        /// unlike ValidateBankAccounts, which adds them only as warnings.
        /// </summary>
        private OperationResult UpdateBankAccountDetails(KsefAdditionalInfo ksefAdditionalInfo, ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.TryGetParam<ExecuteEventOperationParams>("EventParams", out var eventParams) &&
                operationArgs.TryGetParam<int>("FocusedItem", out var focusedItem) &&
                eventParams.FieldPath.EndsWith($"/{nameof(KsefBankAccount.BankAccountNumber)}"))
            {
                var newValue = eventParams.NewValue as string;
                if (newValue != null && !string.IsNullOrEmpty(newValue))
                {
                    var validationResult = FBankingInfos.ValidateBankAccount(newValue);

                    if (validationResult.Error)
                    {
                        var errors = validationResult.GetErrors<Exception>(true)?.Select(ex => ex.GetMessage())!;
                        ksefAdditionalInfo.GetFieldByPath(eventParams.FieldPath)?.AddErrors(errors);
                    }
                    else
                    {
                        // FieldName decides which list the focused index belongs to. Any other
                        // name leaves the account null and nothing is filled.
                        KsefBankAccount? ksefBankAccount = null;
                        if (eventParams.FieldName == "BankAccounts")
                        {
                            ksefBankAccount = ksefAdditionalInfo.BankAccounts.Get<KsefBankAccount>(focusedItem);
                        }

                        if (eventParams.FieldName == "FactorBankAccounts")
                        {
                            ksefBankAccount = ksefAdditionalInfo.FactorBankAccounts.Get<KsefBankAccount>(focusedItem);
                        }

                        if (ksefBankAccount != null)
                        {
                            // Bank name and SWIFT/BIC are derived from the number and written only
                            // when the lookup succeeds with a non-empty value, so a failed lookup
                            // keeps whatever the user entered.
                            var getBankNameResult = FBankingInfos.GetBankNameFromAccountNo(newValue, out var bankName);
                            if (getBankNameResult.Success && !string.IsNullOrEmpty(bankName))
                            {
                                ksefBankAccount.BankName.SetValue(bankName);
                            }

                            var getSwiftCodeResult = FBankingInfos.GetSwiftBicFromAccountNo(newValue, out var swiftCode);
                            if (getSwiftCodeResult.Success && !string.IsNullOrEmpty(swiftCode))
                            {
                                ksefBankAccount.SWIFT_BIC.SetValue(swiftCode);
                            }
                        }
                    }
                }
            }

            return _metadataDTOFactory.GetResult(ksefAdditionalInfo, operationArgs);
        }

        /// <summary>
        /// Points the preview at the current sale document. The archive id stays Guid.Empty unless
        /// the document says its archive guid is filled and the repository returns one.
        /// </summary>
        private void UpdateKSeFPreview(ExecuteOperationArgs operationArgs)
        {
            if (this._ksefPreviewProxy is not null)
            {
                var documentData = _documentAllocator.Create<SaleDocument>(operationArgs);
                if (documentData != null)
                {
                    var documentId = documentData.Id.Value;
                    var documentNumber = documentData.DocumentNumber.Value;
                    var arcId = Guid.Empty;

                    if (documentData.IsGuidEarchFilled.Value is true)
                    {
                        var guidEarchNumberKsef = _saleDocumentRepository.GetGuidEarchNumberKsefByDocumentId(documentData.Id.Value);
                        if (guidEarchNumberKsef.HasValue)
                        {
                            arcId = guidEarchNumberKsef.Value;
                        }
                    }


                    this._ksefPreviewProxy.Navigate(documentId, documentNumber, arcId);
                }
            }
        }

        /// <summary>
        /// Refreshes the preview when the window becomes active, but only for a valid cloud
        /// configuration and an already visible preview. It never opens the preview itself.
        /// </summary>
        private OperationResult IsActiveChanged(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.TestParam("IsActive", false) is true && IsCloudConfigurationValid)
            {
                if (this._ksefPreviewProxy?.IsPreviewVisible is true)
                {
                    UpdateKSeFPreview(operationArgs);
                }
            }

            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Shows the preview first, then navigates it to the current document. With an invalid
        /// configuration it does nothing and still returns an empty result.
        /// </summary>
        private OperationResult ShowKsefPreview(ExecuteOperationArgs operationArgs)
        {
            if (IsCloudConfigurationValid)
            {
                this._ksefPreviewProxy?.Show();
                UpdateKSeFPreview(operationArgs);
            }

            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Opens the additional-information popup. A permission result with Access false stops with
        /// an error naming the current login, while a missing permission record lets the call
        /// continue. Editable mode also needs a saved record with a non-zero Id and a successful
        /// lock.
        /// </summary>
        private OperationResult ShowKsefAdditionalInfo(ExecuteOperationArgs operationArgs)
        {
            var permissionsData = _permissionsService.GetPermissionsData(new List<string>() { "HMF2246" })?.FirstOrDefault();
            if (permissionsData?.Access == false)
            {
                return Result.Error(operationArgs, KsefAddtionalInfoMessages.NoPermissionForEditingKsefAdditionalInfo(_loginService.CurrentUser.Login));
            }

            var isReadOnly = GetIsReadOnly(operationArgs);

            if (!isReadOnly)
            {
                var ksefAdditionalInfo = _metadataDTOFactory.Create<KsefAdditionalInfo>(operationArgs);
                if (ksefAdditionalInfo?.Id == null || ksefAdditionalInfo.Id.Value == 0)
                {
                    return Result.Error(operationArgs, KsefAddtionalInfoMessages.MissingKsefAdditionalInfoIdMessage);
                }
                
                // The lock keeps another user from editing the same data. The finally block
                // releases it once the popup call returns or throws, so every successful lock is
                // paired with an unlock.
                var lockResult = ksefAdditionalInfo.Lock();
                if (!lockResult.Value)
                {
                    return new OperationResult(operationArgs, KsefAddtionalInfoMessages.DataIsEditedByAnotherUser, MessageSeverity.Error);
                }

                try
                {
                    return ShowAdditionalInfoPopup(operationArgs);
                }
                finally
                {
                    ksefAdditionalInfo.UnLock();
                }
            }
            else
            {
                return ShowAdditionalInfoPopup(operationArgs);
            }
        }

        /// <summary>
        /// The popup's own operations reach this instance through DataOperationsService in the
        /// arguments, so the handlers above serve the window opened here.
        /// </summary>
        private OperationResult ShowAdditionalInfoPopup(ExecuteOperationArgs operationArgs)
        {
            var popupArgs = GetPopupServiceArgs(operationArgs);
            var popupPresentationArgs = GetPopupServicePresentationArgs(operationArgs);

            var poupResult = _popupUIService.Show(popupArgs, popupPresentationArgs);

            return new OperationResult(operationArgs, poupResult);
        }

        /// <summary>
        /// Combines the caller's IsEdited flag with the document's state. Cancelled documents and
        /// KSeF statuses that do not allow editing are always read-only. An unissued document
        /// inverts the flag, so IsEdited true means editable. An issued one is editable only when
        /// the flag is false. For a non-document path the flag itself is returned.
        /// </summary>
        private bool GetIsReadOnly(ExecuteOperationArgs operationArgs)
        {
            var isReadOnlyInitParam = operationArgs.OperationParams?["IsEdited"] as bool? == true;

            if (IsDocument(operationArgs.DataXPath))
            {
                var document = _documentAllocator.Create<TradeBaseDocument>(operationArgs);
                var isIssued = document.IsIssued.Value;
                var isCancel = document.Canceled.Value;
                // The KSeF status is dereferenced without a null check, so document paths rely on
                // the document carrying a status.
                var isStatusKsefAllowedToEdit = _ksefStatusVerification.IsAllowedToEditDocument((KSeFInvoiceState)document.StatusKsef.Value!.Value!);

                if (isCancel)
                {
                    return true;
                }

                if (! isStatusKsefAllowedToEdit)
                {
                    return true;
                }

                if (!isIssued)
                {
                    return !isReadOnlyInitParam;
                }

                // An issued document with IsEdited true matches neither branch and ends with the
                // final return of true, so it opens read-only.
                if (isIssued && !isReadOnlyInitParam)
                {
                    return false;
                }
            }

            return isReadOnlyInitParam;
        }
        /// <summary>
        /// Reads the document's XML generation flag for the popup values; a non-document path gives
        /// false, so ExecuteUpdate removes nothing.
        /// </summary>
        private bool GenerateKSeFDocumentXml(ExecuteOperationArgs operationArgs)
        {
            TradeBaseDocument? document = null;
            if (IsDocument(operationArgs.DataXPath))
            {
                document = _documentAllocator.Create<TradeBaseDocument>(operationArgs);
            }
            if (document is null)
            {
                return false;
            }
            return document.GenerateKSeFDocumentXml;
        }

        /// <summary>
        /// Builds the popup from the KsefAdditionalInfo data and UI metadata. The values dictionary
        /// carries the read-only flag, the schema variant for this Id (0 when no Id is given) and
        /// the XML flag, which Validation and ExecuteUpdate read back later. Read-only mode offers
        /// only OK.
        /// </summary>
        private PopupServiceArgs GetPopupServiceArgs(ExecuteOperationArgs operationArgs)
        {
            string name = nameof(KsefAdditionalInfo);
            _ = XPathExtensions.JoinWithRoot(name);
            string dataMetadataXml = _dataMetadataService.GetDataMetadataXml(name);
            // The Id parameter is cast directly to int?, so it must be absent, null or an int.
            int? id = (int?)operationArgs.OperationParams?["Id"];
            bool isReadOnly = GetIsReadOnly(operationArgs);
            int? objectId = id;
            bool isReadOnlyValue = isReadOnly;
            int fAVariant = _ksefAdditionalSettingsRepository.GetSchemaVariant(objectId ?? 0);
            bool generateKsefDocumentXml = GenerateKSeFDocumentXml(operationArgs);
            Dictionary<string, object?> values = new()
            {
                {
                    "IsReadOnly", isReadOnlyValue
                },
                {
                    FAVariant, fAVariant
                },
                {
                    GenerateKSeFDocumentXmlParameterName, generateKsefDocumentXml
                }
            };
            return new PopupServiceArgs
            {
                ObjectId = objectId,
                PossibleButtons = (isReadOnly ? PossibleResults.OK : PossibleResults.OKCancel),
                DataMetadata = dataMetadataXml,
                UiMetadata = _uIMetadataRepository.GetUIMetadata(name),
                ValuesDict = values,
                DataOperationsService = this
            };
        }

        /// <summary>
        /// The title appends the document number, which is empty for non-document paths. The window
        /// is a flat window of 840 by 480.
        /// </summary>
        private PopupServicePresentationArgs GetPopupServicePresentationArgs(ExecuteOperationArgs operationArgs)
        {
            return new PopupServicePresentationArgs()
            {
                Title = "Informacje dodatkowe do dokumentu " + this.GetTitle(operationArgs),
                WindowType = WindowType.FlatWindow,
                Width = 840,
                Height = 480
            };
        }

        private string GetTitle(ExecuteOperationArgs operationArgs)
        {
            if (IsDocument(operationArgs.DataXPath))
            {
                var document = _documentAllocator.Create<BaseDocument>(operationArgs);
                return document.DocumentNumber.Value ?? string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// A path counts as a document path whenever the allocator maps it to a document data name.
        /// </summary>
        private bool IsDocument(string dataXPath) => _documentAllocator.GetDocumentDataName(dataXPath) != null;

        /// <summary>
        /// Resolves a single operation from the same list GetOperations builds, so both always
        /// agree.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Reports the operations each path supports. Purchase documents get preview operations
        /// only; sale documents can also open the additional information, with the record updated
        /// first. List paths get add and remove, the two account lists and transport orders also
        /// get ValueChanged, and the root gets ReadExt, Validation, Update and Undo.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var list = new List<DataOperation>();
            var buildInWithUI = new[] { "BuildIn", "WithUI" };

            if (dataXPath == PurchaseDocumentXPath)
            {
                list.Add(new DataOperation(dataXPath, "ShowKsefPreview", buildInWithUI));
                list.Add(new DataOperation(dataXPath, "IsActiveChanged", buildInWithUI));
            }
            if (dataXPath == SaleDocumentXPath)
            {
                list.Add(new DataOperation(dataXPath, "ShowKsefAdditionalInfo", buildInWithUI) { UpdateRecordBeforeExecution = true});
                list.Add(new DataOperation(dataXPath, "ShowKsefPreview", buildInWithUI));
                list.Add(new DataOperation(dataXPath, "IsActiveChanged", buildInWithUI));
            }
            if (dataXPath == ChargesXPath || dataXPath == PaymentDueDatesXPath || dataXPath == DeductionsXPath || dataXPath == BatchesXPath || dataXPath == BankAccountsXPath || dataXPath == FactorBankAccountsXPath || dataXPath == ContractsXPath || dataXPath == OrdersXPath || dataXPath == TransportOrdersXPath)
            {
                list.Add(new DataOperation(dataXPath, "AddItemToList", buildInWithUI));
                list.Add(new DataOperation(dataXPath, "RemoveItemsFromList", buildInWithUI));
            }
            if (dataXPath == BankAccountsXPath || dataXPath == FactorBankAccountsXPath)
            {
                list.Add(new DataOperation(dataXPath, "ValueChanged", null));
            }
            if (dataXPath == KsefAdditionalInfoXPath)
            {
                list.Add(new DataOperation(dataXPath, "ReadExt", null));
                list.Add(new DataOperation(dataXPath, "Validation", null));
                // Update is given priority -100 and Undo 100, while the other root operations keep
                // the default.
                list.Add(new DataOperation(dataXPath, "Update", null) { ExecutionPriority = -100 });
                list.Add(new DataOperation(dataXPath, "Undo", null) { ExecutionPriority = 100 });
            }
            if (dataXPath == TransportOrdersXPath)
            {
                list.Add(new DataOperation(dataXPath, "ValueChanged", null));
            }
            return list;
        }

        /// <summary>
        /// All twelve paths this service registers for, built as a new array on each access.
        /// </summary>
        public static IList<string> DataXPaths => new[] { PurchaseDocumentXPath, SaleDocumentXPath, KsefAdditionalInfoXPath, ChargesXPath, PaymentDueDatesXPath, DeductionsXPath, BatchesXPath, BankAccountsXPath, FactorBankAccountsXPath, ContractsXPath, OrdersXPath, TransportOrdersXPath };
    }
}
