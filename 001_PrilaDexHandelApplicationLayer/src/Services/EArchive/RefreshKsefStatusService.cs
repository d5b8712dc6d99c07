/*
 * Refreshes the KSeF status of chosen sales documents from the eArchive cloud service and writes
 * the results back to each invoice. RefreshKsefStatus loads the documents, ValidateDocuments
 * filters out those that cannot be queried, and BuildKsefGetStatusArgs with ExecuteGetStatusAsync
 * sends one batched status request. ApplyStatuses then stores each returned status or, after
 * asking the user, clears the data of invoices missing from the reply. Every step appends to one
 * message list, which is shown in a single validation window at the end. The busy indicator stays
 * up during the work and is hidden only around each question popup and when the run finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using AutoMapper;
using Microsoft.Extensions.Logging;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using Symfonia.PL.Common.eArchive.API.Const;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class RefreshKsefStatusService : IRefreshKsefStatusService
    {
        /// <summary>
        /// Shared by the initial busy indicator and by its restoration after each question popup,
        /// so both show the same text.
        /// </summary>
        private const string RefreshBusyMessage = "Trwa odświeżanie statusu KSeF dokumentów...";
        private readonly ILogger<RefreshKsefStatusService> _logger;
        private readonly IeArchiveOperationService _ieArchiveOperationService;
        private readonly IKsefDocumentRepository _ksefDocumentRepository;
        private readonly IKsefStatusVerification _ksefStatusVerification;
        private readonly IValidationInfoUIService _validationInfoUIService;
        private readonly IAppBusyUIService _iAppBusyUIService;
        private readonly IInvoiceStatusService _invoiceStatusService;
        private readonly IMapper _mapper;
        private readonly IKsefSendingHistoryService _ksefSendingHistoryService;
        private readonly IPopupUIService _popupUIService;

        public RefreshKsefStatusService(
            ILogger<RefreshKsefStatusService> logger,
            IeArchiveOperationService ieArchiveOperationService,
            IKsefDocumentRepository ksefDocumentRepository,
            IKsefStatusVerification ksefStatusVerification,
            IValidationInfoUIService validationInfoUIService,
            IAppBusyUIService iAppBusyUIService,
            IInvoiceStatusService invoiceStatusService,
            IMapper mapper,
            IKsefSendingHistoryService ksefSendingHistoryService,
            IPopupUIService popupUIService)
        {
            _logger = logger;
            _ieArchiveOperationService = ieArchiveOperationService;
            _ksefDocumentRepository = ksefDocumentRepository;
            _ksefStatusVerification = ksefStatusVerification;
            _validationInfoUIService = validationInfoUIService;
            _iAppBusyUIService = iAppBusyUIService;
            _invoiceStatusService = invoiceStatusService;
            _mapper = mapper;
            _ksefSendingHistoryService = ksefSendingHistoryService;
            _popupUIService = popupUIService;
        }

        /// <summary>
        /// Returns at once, because the work is queued on the calling thread's dispatcher at Send
        /// priority. Callers cannot await completion, and exceptions are logged and reported as a
        /// warning message instead of being thrown. A null id list is treated as empty.
        /// </summary>
        public void RefreshKsefStatus(List<int> documentIds)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Func<Task>(async () =>
            {
                _logger.LogInformation($"Starting KsefRefreshStatus document count: {documentIds?.Count ?? 0}");
                _iAppBusyUIService.ShowAppBusy(RefreshBusyMessage);

                // Collects messages from validation, from the cloud call and from status
                // application; nothing is shown until the whole run ends.
                var messages = new List<DataFieldMessage>();

                try
                {
                    var documents = _ksefDocumentRepository.GetDocumentsForKsefStatus(documentIds ?? new List<int>());
                    var validation = ValidateDocuments(documents ?? new List<KsefDocumentInfoDBO>());
                    var validDocuments = validation.ValidDocuments;

                    // When nothing passes validation, the cloud service is not called and only the
                    // skip reasons are reported.
                    if (validDocuments.Count == 0)
                    {
                        messages.AddRange(validation.Messages);
                        _logger.LogInformation("No valid documents for KSeF status refresh.");
                    }
                    else
                    {
                        var args = BuildKsefGetStatusArgs(validDocuments);
                        var cloudResult = await ExecuteGetStatusAsync( args);

                        // A null result covers both an empty response and result data of an
                        // unexpected type, and both cases are reported as one warning.
                        if (cloudResult == null)
                        {
                            AddMessage(messages, "Brak wyników z usługi statusów KSeF.", MessageSeverity.Warning);
                        }
                        else if (cloudResult.IsError())
                        {
                            messages.AddRange(BuildValidationMessagesFromCloudError(cloudResult.GetErrors()));
                        }
                        else
                        {
                            var resultData = cloudResult.Result();
                            var statuses = resultData ?? new List<InvoiceStatusTypeBaseDTO>();

                            ApplyStatuses(validDocuments, statuses, messages);
                        }
                        // In this branch the skip reasons are appended after the messages about
                        // the cloud outcome.
                        messages.AddRange(validation.Messages);
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError($"Exception in KsefRefreshStatus: {ex}");
                    AddMessage(messages, "Wystąpił błąd podczas odświeżania statusu KSeF.", MessageSeverity.Warning);
                }
                finally
                {
                    // Runs in finally so that a failure cannot leave the indicator on when the
                    // message window opens.
                    _iAppBusyUIService.HideAppBusy();
                }

                if (messages.Count > 0)
                {
                    _validationInfoUIService.Show(messages, null, null, true, "Odświeżanie statusu KSeF dokumentów.", MessagesSortOrder.Desc);
                }

                _logger.LogInformation("Ending KsefRefreshStatus");
            }), DispatcherPriority.Send);
        }

        /// <summary>
        /// Reading GuidEarch.Value relies on ValidateDocuments having already dropped documents
        /// whose identifier is null or empty.
        /// </summary>
        private KsefGetStatusAsyncOperationArgs BuildKsefGetStatusArgs(
            List<KsefDocumentInfoDBO> validDocuments)
        {
            var docs = validDocuments
                .Select(doc => new KsefGetStatusOperationArgs
                {
                    id = doc.Id,
                    eArchiveInvoiceId = doc.GuidEarch.Value
                })
                .ToList();

            return new KsefGetStatusAsyncOperationArgs
            {
                DocumentList = docs
            };
        }

        private async Task<LorvomexCloudResult<List<InvoiceStatusTypeBaseDTO>>> ExecuteGetStatusAsync(
            KsefGetStatusAsyncOperationArgs args)
        {
            var result = await _ieArchiveOperationService
                .ExecuteOperationAsync<ExecuteOperationResult, KsefGetStatusAsyncOperationArgs>(
                    EArchiveOperationNames.GetInvoiceStatusAsync,
                    args);

            // Only the first operation result is used; any further entries are ignored.
            if (result == null || result.Count() == 0 || result[0] == null)
            {
                return null;
            }

            // The as cast yields null when ResultData has another type, and the caller reports
            // that the same way as an empty result.
            return result[0].ResultData as LorvomexCloudResult<List<InvoiceStatusTypeBaseDTO>>;
        }

        private void ApplyStatuses(
            List<KsefDocumentInfoDBO> validDocuments,
            List<InvoiceStatusTypeBaseDTO> statuses,
            List<DataFieldMessage> messages)
        {
            if (statuses == null)
            {
                return;
            }

            // Statuses are keyed by their Id, which is looked up with each document's eArchive
            // GUID. Null entries are dropped first.
            var statusById = statuses
                .Where(s => s != null)
                .ToDictionary(s => s.Id, s => s);

            var updated = 0;
            // These two flags live across the whole loop and are passed by ref. Once the user
            // ticks the popup checkbox, the same decision is applied to every later missing
            // invoice without asking again.
            var missingDecisionApplied = false;
            var shouldClearMissingKsefStatus = false;
            foreach (var documentInfo in validDocuments)
            {
                var guid = documentInfo.GuidEarch.Value;
                var deletedStatusMessage =
                    $"Faktura '{documentInfo.DocumentNumber}' o identyfikatorze KSeF '{guid}' została usunięta z Lorvomex KSeF Plus.";

                // A document whose GUID is absent from the reply is treated as deleted from the
                // cloud service. The user decides whether to clear its local KSeF data, or keep it
                // and get an error message.
                if (!statusById.TryGetValue(guid, out var status))
                {
                    var question = deletedStatusMessage + " Czy na pewno chcesz wyczyścić status KSeF?";
                    var shouldClearMissingStatus = ShouldClearMissingStatus(question, ref missingDecisionApplied, ref shouldClearMissingKsefStatus);

                    if (!shouldClearMissingStatus)
                    {
                        AddMessage(messages, $"{deletedStatusMessage} Pozostawiono status KSeF.", MessageSeverity.Error);
                        continue;
                    }

                    AddMessage(messages, $"{deletedStatusMessage} Wyczyszczono status KSeF.", MessageSeverity.Info);
                    // Clearing is also recorded in the sending history with the current local
                    // time, and a cleared document counts as updated.
                    _invoiceStatusService.ClearKsefData(documentInfo.Id, guid);
                    _ksefSendingHistoryService.InsertIntoSendingHistory(
                        DateTime.Now,
                        documentInfo.Id,
                        KSeFSendingHistoryType.Authorization,
                        KSeFSendingHistoryKind.OwnXMLSchema,
                        MessageSeverity.Info,
                        $"Faktura o identyfikatorze {guid} została usunięta z Lorvomex KSeF Plus. Wyczyszczono status KSeF.");
                    updated++;
                    continue;
                }

                // A failed mapping does not stop the loop; the invoice is still updated, with an
                // Unknown state.
                var ksefStatus = MapKsefStatusSafe(status.KSeFStatus);
                _invoiceStatusService.SetInvoiceStatus(
                    documentInfo.Id,
                    status.Id,
                    status.KsefDate,
                    status.KsefNumber,
                    ksefStatus);
                updated++;
            }

            // Cleared documents count as updated, so missing counts only the documents left
            // unchanged. For example, 5 documents with one cleared and one kept log updated=4,
            // missing=1.
            _logger.LogInformation($"ApplyStatuses: updated={updated}, missing={validDocuments.Count - updated}");
        }

        /// <summary>
        /// Asks the user once per missing invoice until a decision is marked for all. After that it
        /// returns the remembered answer without showing a popup.
        /// </summary>
        private bool ShouldClearMissingStatus(
            string question,
            ref bool applyDecisionToAll,
            ref bool shouldClearMissingStatus)
        {
            if (applyDecisionToAll)
            {
                return shouldClearMissingStatus;
            }

            try
            {
                // The busy indicator is hidden while the question popup is shown, and restored in
                // finally even if the popup throws.
                _iAppBusyUIService.HideAppBusy();

                var result = _popupUIService.ShowMessage(
                    question,
                    PossibleResults.YesNo,
                    MessageType.Question | MessageType.WithCheckBoxAndText,
                    null,
                    true);

                // The result combines the chosen button with a checkbox flag. For Yes plus
                // checked, applyDecisionToAll becomes true and the flag is masked off, so the Yes
                // comparison still matches. Any answer other than Yes gives false.
                applyDecisionToAll = (result & MessageResult.CheckBoxChecked) == MessageResult.CheckBoxChecked;
                var selectedResult = result & ~MessageResult.CheckBoxChecked;
                shouldClearMissingStatus = selectedResult == MessageResult.Yes;

                return shouldClearMissingStatus;
            }
            finally
            {
                _iAppBusyUIService.ShowAppBusy(RefreshBusyMessage);
            }
        }

        /// <summary>
        /// Returns Unknown for a null status, or when AutoMapper throws while mapping the value; in
        /// that case only the exception message is logged.
        /// </summary>
        private KSeFInvoiceState MapKsefStatusSafe(object ksefStatus)
        {
            try
            {
                if (ksefStatus == null)
                {
                    return KSeFInvoiceState.Unknown;
                }

                return _mapper.Map<Symfonia.PL.Common.eArchive.DTO.KSeFInvoiceState>(ksefStatus);
            }
            catch (Exception ex)
            {
                _logger.LogWarning($"Unable to map KSeF status: {ex.Message}");
                return KSeFInvoiceState.Unknown;
            }
        }

        /// <summary>
        /// Turns each cloud error text into a warning; a null list yields no messages.
        /// </summary>
        private IEnumerable<DataFieldMessage> BuildValidationMessagesFromCloudError(IEnumerable<string> errors)
        {
            var result = new List<DataFieldMessage>();

            if (errors == null)
            {
                return result;
            }

            foreach (var message in errors)
            {
                AddMessage(result, message, MessageSeverity.Warning);
            }

            return result;
        }

        /// <summary>
        /// Applies its checks in a fixed order and skips a document at the first rule it matches,
        /// so each skipped document gets exactly one info message. The order is: in buffer,
        /// e-invoice state 3, canceled (any nonzero value), final KSeF status, then a missing or
        /// empty eArchive GUID.
        /// </summary>
        private (
            List<KsefDocumentInfoDBO> ValidDocuments,
            List<DataFieldMessage> Messages) ValidateDocuments(
            List<KsefDocumentInfoDBO> documents)
        {
            var existedInMemory = new List<KsefDocumentInfoDBO>();
            var messages = new List<DataFieldMessage>();

            foreach (var doc in documents ?? Enumerable.Empty<KsefDocumentInfoDBO>())
            {
                if (doc.IsInBuffer)
                {
                    var bufferMessage =
                        $"Dokument '{doc.DocumentNumber}' znajduje się w buforze i został pominięty podczas aktualizowania statusu.";
                    AddMessage(messages, bufferMessage, MessageSeverity.Info);
                    continue;
                }

                if (doc.EInvoiceState == 3)
                {
                    var eInvoiceMessage =
                        $"Dokument '{doc.DocumentNumber}' występuje zawsze jako 'faktura papierowa' i został pominięty podczas aktualizowania statusu.";
                    AddMessage(messages, eInvoiceMessage, MessageSeverity.Info);
                    continue;
                }

                if (doc.Canceled != 0)
                {
                    var canceledMessage =
                        $"Anulowany dokument '{doc.DocumentNumber}' został pominięty podczas pobierania statusu.";
                    AddMessage(messages, canceledMessage, MessageSeverity.Info);
                    continue;
                }

                if (doc.StatusKsef != null)
                {
                    // The stored numeric status is cast to KSeFInvoiceState. A document with no
                    // stored status is never treated as final.
                    if (_ksefStatusVerification.IsFinalStatus((KSeFInvoiceState)doc.StatusKsef.Value))
                    {
                        var statusMessage =
                            $"Dokument '{doc.DocumentNumber}' jest w statusie końcowym i został pominięty podczas pobierania statusu.";
                        AddMessage(messages, statusMessage, MessageSeverity.Info);
                        continue;
                    }
                }

                if (doc.GuidEarch == null || doc.GuidEarch == Guid.Empty)
                {
                    var guidMessage =
                        $"Dokument '{doc.DocumentNumber}' nie posiada identyfikatora Lorvomex KSeF i został pominięty.";
                    AddMessage(messages, guidMessage, MessageSeverity.Info);
                    continue;
                }

                existedInMemory.Add(doc);
            }

            // The skipped count is derived as input count minus allowed, not counted directly.
            _logger.LogInformation($"ValidateDocuments: allowed={existedInMemory.Count}, skipped={(documents?.Count ?? 0) - existedInMemory.Count}");
            return (existedInMemory, messages);
        }

        /// <summary>
        /// Every message in this class is built here, so each one carries an empty XPath.
        /// </summary>
        private void AddMessage(List<DataFieldMessage> messages, string message, MessageSeverity severity)
        {
            messages.Add(new DataFieldMessage
            {
                Message = message,
                Severity = severity,
                XPath = string.Empty
            });
        }
    }
}
