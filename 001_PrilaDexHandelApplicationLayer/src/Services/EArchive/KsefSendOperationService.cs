/*
 * Sends one or many invoices to KSeF through the e-archive operation service while holding
 * document locks for the duration of the send. Both public overloads funnel into
 * SendToKsefInternal, which locks the documents, hands the lock results to an operation-specific
 * send delegate, and then releases the locks and shows any collected validation messages, whether
 * or not the send succeeded. The single-invoice overload runs the InvoiceToKsef operation. The
 * group overload rebuilds its argument list from the locked entries and runs GroupInvoiceToKsef.
 * When LockDocuments returns nothing, no operation is executed and an empty result array is
 * produced.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.EArchive;
using Symfonia.PL.Common.eArchive.API.Const;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Common.eArchive.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class KsefSendOperationService : IKsefSendOperationService
    {
        private readonly IeArchiveOperationService _eArchiveOperationService;
        private readonly IKsefDocumentLockService _ksefDocumentLockService;
        private readonly IValidationInfoUIService _validationInfoUIService;

        /// <summary>
        /// Title of the validation window that is shown after a send that collected messages.
        /// </summary>
        private const string KsefSendValidationTitle = "Wysyłka dokumentów do KSeF";

        public KsefSendOperationService(
            IeArchiveOperationService eArchiveOperationService,
            IKsefDocumentLockService ksefDocumentLockService,
            IValidationInfoUIService validationInfoUIService)
        {
            _eArchiveOperationService = eArchiveOperationService;
            _ksefDocumentLockService = ksefDocumentLockService;
            _validationInfoUIService = validationInfoUIService;
        }

        public void SendToKsef(KsefInvoiceSendOperationArgs args)
        {
            // Wraps the single argument in a one-element array so it takes the same locking path
            // as a group. Only the DocumentArgs of the first locked entry are sent.
            SendToKsefInternal(
                new[] { args },
                args.InvoiceType,
                (lockedDocuments) => lockedDocuments.Any()
                    ? _eArchiveOperationService.ExecuteOperationAsync<ExecuteOperationResult, KsefInvoiceSendOperationArgs>(
                        EArchiveOperationNames.InvoiceToKsef, lockedDocuments.First().DocumentArgs)
                    : Task.FromResult(Array.Empty<ExecuteOperationResult>()));
        }

        public void SendToKsef(KsefInvoicesSendOperationArgs args)
        {
            SendToKsefInternal(
                args.DocumentList,
                args.InvoiceBoundType,
                (lockedDocuments) =>
                {
                    // Builds the group arguments from the entries returned by LockDocuments rather
                    // than from args.DocumentList, while keeping the original bound type.
                    var groupArgs = new KsefInvoicesSendOperationArgs(
                        lockedDocuments.Select(x => x.DocumentArgs).ToList(),
                        args.InvoiceBoundType);

                    return groupArgs.DocumentList.Any()
                        ? _eArchiveOperationService.ExecuteOperationAsync<ExecuteOperationResult, KsefInvoicesSendOperationArgs>(
                            EArchiveOperationNames.GroupInvoiceToKsef, groupArgs)
                        : Task.FromResult(Array.Empty<ExecuteOperationResult>());
                });
        }

        /// <summary>
        /// The lock, send and unlock steps run as one async delegate inside
        /// DispatcherFrameScope.Execute, whose result is returned as the array from the send
        /// delegate.
        /// </summary>
        private ExecuteOperationResult[] SendToKsefInternal(
            IEnumerable<KsefInvoiceSendOperationArgs> documents,
            InvoiceBoundEnumType invoiceBoundType,
            Func<IReadOnlyCollection<KsefLockedDocumentInfo>, Task<ExecuteOperationResult[]>> sendOperation) =>
            DispatcherFrameScope.Execute(async () =>
            {
                // Collects the messages reported by LockDocuments. It is shown to the user only
                // after the locks are released.
                var validationMessages = new List<DataFieldMessage>();
                var lockedDocuments = _ksefDocumentLockService.LockDocuments(
                    documents,
                    invoiceBoundType,
                    validationMessages);
                try
                {
                    return await sendOperation(lockedDocuments);
                }
                finally
                {
                    // Sits in finally so locks are released even when the send throws. SelectMany
                    // flattens every entry's DocumentLocks into one sequence for a single unlock
                    // call.
                    _ksefDocumentLockService.UnlockDocuments(lockedDocuments.SelectMany(x => x.DocumentLocks));
                    // Runs after unlocking and also on a failed send, but shows the window only
                    // when at least one message was collected.
                    if (validationMessages.Any())
                    {
                        _validationInfoUIService.Show(
                            validationMessages,
                            documentTitle: KsefSendValidationTitle,
                            sortOrder: MessagesSortOrder.PropertiesDeclOrder);
                    }
                }
            });
    }
}
