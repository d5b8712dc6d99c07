/*
 * Sends a document's selected attachments, and optionally an email share notification, to a file
 * hub while asking the user about each doubtful case. The public send method first checks the
 * email addresses and the selection. It then asks about private or already-sent attachments and
 * collects the ones the user declines in an omitted list. It builds a request DTO, adds the
 * notification and reads the stored files through the attachment service. Unsupported file types,
 * found through the settings service, join the omitted list, and the request without the omitted
 * items is run as an eArchive operation. Decisions and cancellations are written to a sending
 * history, and results are shown through a message service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using Symfonia.PL.Common.eArchive.API.Const;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.API.FileHub.Model;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    /// <summary>
    /// Every early exit of the send method returns the freshly created, empty response object; only
    /// the final path can return null, when the operation yields no usable first result.
    /// </summary>
    public class FileHubSendAttachmentsServiceWithGui : IFileHubSendAttachmentsServiceWithGui
    {
        /// <summary>
        /// Starts with a colon because it is always appended to a document code. The same text is
        /// used for both the history entry and the error dialog.
        /// </summary>
        private const string NoAttachmentsToSendMessage = ": Brak załączników do wysłania lub załączniki zostały pominięte z powodu ustawień udostępniania.";
        /// <summary>
        /// Shared by the history warning and the error dialog when the send type is Blocked, so
        /// both show the same wording.
        /// </summary>
        private const string AttachmentsSendBlockedMessage = "Wysyłka załączników została zablokowana w konfiguracji udostępniania.";

        /// <summary>
        /// The three lazily wrapped services are resolved only on first access to Value, so a send
        /// that exits early may never create them.
        /// </summary>
        private readonly Lazy<ILorvomexCloudFileHubUserInputHelperService> _fileHubHelperService;
        private readonly Lazy<ILorvomexCloudFileHubAtachmentService> _fileHubService;
        private readonly Lazy<ILorvomexCloudAttachmentFileHubSettingsService> _attachmentFileHubSettingsService;
        private readonly IKsefSendingHistoryService _ksefSendingHistoryService;
        private readonly IShowMessage _showMessage;
        private readonly IeArchiveOperationService _eArchiveOperationService;

        public FileHubSendAttachmentsServiceWithGui(
            Lazy<ILorvomexCloudFileHubUserInputHelperService> fileHubHelperService,
            Lazy<ILorvomexCloudFileHubAtachmentService> fileHubService,
            Lazy<ILorvomexCloudAttachmentFileHubSettingsService> attachmentFileHubSettingsService,
            IKsefSendingHistoryService ksefSendingHistoryService,
            IShowMessage showMessage,
            IeArchiveOperationService eArchiveOperationService)
        {
            _fileHubHelperService = fileHubHelperService;
            _fileHubService = fileHubService;
            _attachmentFileHubSettingsService = attachmentFileHubSettingsService;
            _ksefSendingHistoryService = ksefSendingHistoryService;
            _showMessage = showMessage;
            _eArchiveOperationService = eArchiveOperationService;
        }

        /// <summary>
        /// Only an explicit Yes counts as consent; any other dialog result is treated as refusal.
        /// Used when nothing is selected, a valid address exists and the notification includes PDF
        /// or XML.
        /// </summary>
        private bool IsOnlyKsefAttachmentsWithAsk(string documentCode)
        {
            return _showMessage.ShowQuestion(documentCode + ": Nie zaznaczono załączników do wysłania." + Environment.NewLine + "Czy wysłać powiadomienie email o udostępnieniu mimo to?", null) == MessageResult.Yes;
        }

        private bool IsSendAgainAttachmentWithAsk(string fileName)
        {
            return _showMessage.ShowQuestion("Załącznik " + fileName + " był już wysyłany. Czy wysłać go jeszcze raz?", null) == MessageResult.Yes;
        }

        private void ShowNoValidEmailAndNoSelectedAttachmentsWarning()
        {
            _showMessage.ShowWarning("Brak adresu email. Powiadomienie nie zostanie wysłane, link do udostępnienia nie zostanie utworzony.", null);
        }

        /// <summary>
        /// When the attachment was already sent, an extra clause is appended so the user answers
        /// one combined question instead of separate private and resend questions.
        /// </summary>
        private bool IsPrivateAttachmentSendAnywaWithAsk(string fileName, bool wasSent)
        {
            string wasSentText = wasSent ? " oraz był już wysyłany" : string.Empty;
            return _showMessage.ShowQuestion("Załącznik " + fileName + " jest prywatny i nie będzie widoczny na udostępnieniu" + wasSentText + ". Czy wysłać go mimo to?", null) == MessageResult.Yes;
        }

        /// <summary>
        /// Recorded under the notification history type rather than the attachments type, because
        /// in this mode no user-selected files are sent.
        /// </summary>
        private void LogWarnOfSendNotificationWithOnlyKsefAttachments(int documentId)
        {
            _ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.FileHubNotification, KSeFSendingHistoryKind.FileHub, MessageSeverity.Warning, "Wybrano wysyłkę powiadomienia o udostępnieniu na żądanie użytkownika.");
        }

        /// <summary>
        /// Public so that a caller catching a failure of the send can record it. The entry is an
        /// error prefixed with the document code.
        /// </summary>
        public void LogSendAttachmentsWithEmailNotificationToFileHubByIdAsyncException(int documentId, string documentCode, string message)
        {
            _ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.FileHubAttachments, KSeFSendingHistoryKind.FileHub, MessageSeverity.Error, documentCode + ": " + message);
        }

        public bool IsEmailAddressValid(string email)
        {
            return _fileHubHelperService.Value.IsEmailAddressValid(email);
        }

        private void LogWarnOfSendAgainAttachment(int documentId, string fileName)
        {
            _ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.FileHubAttachments, KSeFSendingHistoryKind.FileHub, MessageSeverity.Warning, "Wybrano ponowną wysyłkę załącznika " + fileName);
        }

        /// <summary>
        /// The wasSend flag only inserts an extra clause into the warning text; the history type
        /// stays FileHubAttachments.
        /// </summary>
        private void LogWarnOfSendPrivateAttachment(int documentId, string fileName, bool wasSend)
        {
            string wasSentText = wasSend ? " który był już wysyłany" : string.Empty;
            _ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.FileHubAttachments, KSeFSendingHistoryKind.FileHub, MessageSeverity.Warning, "Wybrano wysyłkę prywatnego załącznika" + wasSentText + " " + fileName);
        }

        private void ShowNoAttachmetsToSend(string documentCode)
        {
            string message = documentCode + NoAttachmentsToSendMessage;
            _showMessage.ShowError(message, null);
        }

        /// <summary>
        /// Used instead of the plainer question when the notification includes neither the XML nor
        /// the PDF, so the user is told that nothing at all would be attached.
        /// </summary>
        private bool ShowAskNotificationToSendAnywayQuestion(string documentCode)
        {
            return _showMessage.ShowQuestion(documentCode + ": Nie zaznaczono załączników do wysłania oraz w konfiguracji nie zaznaczono opcji wysyłki dokumentów." + Environment.NewLine + "Czy wysłać powiadomienie email o udostępnieniu mimo to?", null) == MessageResult.Yes;
        }

        /// <summary>
        /// Picks one of four outcomes. If no attachment failed and the notification succeeded, it
        /// lists the file names as a success message. If no attachment failed but the notification
        /// did, it shows a warning with the file names. If any attachment failed, it shows a
        /// warning to check the history. If there were only a successful notification and no
        /// attachment responses, it confirms the notification. A null response shows nothing.
        /// </summary>
        private void ShowMessageOfSendAttachmentsWithEmailNotification(AddAttachmentsWithEmailNotificationDTO response, string documentCode)
        {
            bool hasAttachmentResponses = response?.AddAttachmentResponseList?.Any() ?? false;
            bool isNotificationSent = response?.SendEmailNotification != null && !response.SendEmailNotification.IsError();
            bool isNotificationError = response?.SendEmailNotification?.IsError() ?? false;
            bool isAnyAttachmentError = response?.AddAttachmentResponseList?.Any(x => x.IsError()) ?? false;
            bool areAllAttachmentsSent = hasAttachmentResponses && response != null && response.AddAttachmentResponseList.All(x => !x.IsError());

            // The non-short-circuit | gives the same result as || here. The branch is entered when
            // nothing failed and either every attachment succeeded or the notification failed.
            if (!isAnyAttachmentError && (areAllAttachmentsSent | isNotificationError))
            {
                if (!isNotificationError)
                {
                    string notificationText = isNotificationSent ? " wraz z powiadomieniem email" : string.Empty;
                    string message = "Poprawnie wysłano załączniki dla dokumentu " + documentCode + notificationText;
                    foreach (var attachmentResponse in response.AddAttachmentResponseList)
                    {
                        // When a response has no result, Result() yields null and an empty line is
                        // appended for it.
                        message = message + Environment.NewLine + attachmentResponse.Result()?.FileName;
                    }
                    _showMessage.ShowMessage(message, null);
                    return;
                }

                string warning = "Napotkano błąd przy wysyłaniu powiadomienia email. Sprawdź historię wysyłki." + Environment.NewLine + "Poprawnie wysłano załączniki dla dokumentu " + documentCode;
                foreach (var attachmentResponse in response.AddAttachmentResponseList)
                {
                    warning = warning + Environment.NewLine + attachmentResponse.Result()?.FileName;
                }
                _showMessage.ShowWarning(warning, null);
                return;
            }

            // An attachment failure takes priority over the notification outcome; this warning
            // does not mention the notification.
            if (isAnyAttachmentError)
            {
                _showMessage.ShowWarning("Niektóre załączniki dla dokumentu " + documentCode + " nie zostały wysłane. Sprawdź historię wysyłki.", null);
                return;
            }

            // Reached only when there were no attachment responses. If the notification is also
            // missing, nothing is displayed.
            if (isNotificationSent)
            {
                _showMessage.ShowMessage("Wysłano powiadomienie email o załącznikach dla dokumentu " + documentCode, null);
            }
        }

        private void ShowNoAttachmentOrBadEmailError()
        {
            _showMessage.ShowError("Nie wybrano załączników do wysłania lub brak adresu email do wysłania powiadomienia.", null);
        }

        private void ShowAttachmentsSendBlockedByConfiguration()
        {
            _showMessage.ShowError(AttachmentsSendBlockedMessage, null);
        }

        /// <summary>
        /// Returns true (continue) when there is no valid email or the history shows no successful
        /// share send. Because || short-circuits, the override question appears only when both a
        /// valid address exists and a previous share succeeded.
        /// </summary>
        private bool IsPinAndLinkExpirationDateOverride(bool sendNotificationWithOnlyKsefAttachments, bool hasAnyValidEmail, int documentId)
        {
            return !hasAnyValidEmail
                || !_ksefSendingHistoryService.IsSendingHistoryContainsSuccessfulSendOfFileHubShare(documentId)
                || ShowPinAndLinkExpirationDateOverrideWarningQuestion(sendNotificationWithOnlyKsefAttachments);
        }

        private bool ShowPinAndLinkExpirationDateOverrideWarningQuestion(bool sendNotificationWithOnlyKsefAttachments)
        {
            // The question names the attachment in notification-only mode and the email
            // notification otherwise, matching what triggers the update of PIN and link expiry.
            string subject = sendNotificationWithOnlyKsefAttachments ? "załącznika" : "powiadomienia email";
            return _showMessage.ShowQuestion("Dokumentu posiada już udostępnienie." + Environment.NewLine + "Ponowna wysyłka " + subject + " zaktualizuje ustawienia udostępnienia dla pinu i daty ważności linku." + Environment.NewLine + Environment.NewLine + "Czy chcesz kontynuować?", null) == MessageResult.Yes;
        }

        /// <summary>
        /// The literal newline followed by a space puts the caller's message on its own line under
        /// the cancellation text.
        /// </summary>
        public void ShowCancelSendOperationMessage(string message)
        {
            _showMessage.ShowError("Operacja wysyłki załączników została przerwana.\n " + message, null);
        }

        /// <summary>
        /// Called only after at least one unsupported file was found, so the warning always lists
        /// at least one name. Each unsupported file also gets its own history warning. The using
        /// block disposes each item at the end of its iteration.
        /// </summary>
        private async Task IsNotSupportedExtensionsWithMessageAsync(IList<IAttachmentDTO> attachmentsFromDb, int documentId, string documentCode)
        {
            if (attachmentsFromDb == null || !attachmentsFromDb.Any())
            {
                return;
            }

            string notSupportedExtensionsMessage = "Poniższe typy załączników nie są obsługiwane i zostaną pominięte." + Environment.NewLine;
            foreach (var attachmentFromDb in attachmentsFromDb)
            {
                using (var file = attachmentFromDb)
                {
                    if (file != null && !await _attachmentFileHubSettingsService.Value.IsSupportedAttachmentFileAsync(file.FileName, documentId))
                    {
                        notSupportedExtensionsMessage = notSupportedExtensionsMessage + Environment.NewLine + file.FileName;
                        _ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.FileHubAttachments, KSeFSendingHistoryKind.FileHub, MessageSeverity.Warning, "Próba wysłania nieobsługiwanego typu załącznika " + file.FileName + ".");
                    }
                }
            }
            _showMessage.ShowWarning(notSupportedExtensionsMessage, null);
        }

        /// <summary>
        /// IsKSeFAttachmentsOnly is true only when notification-only mode was chosen and at least
        /// one address is valid.
        /// </summary>
        private FileHubInvoiceSendAttachmentsDTO CreateFileHubInvoiceSendAttachmentsDTO(List<FileHubDbAttachment> selectedAttachments, int documentId, string documentCode, Guid invoiceId, bool isAttachmentsPublicDefault, FileHubAttachmentsSendTypeEnum attachmentSendType, bool sendNotificationWithOnlyKsefAttachments, bool anyAddressesValid)
        {
            var invoiceAttachment = new FileHubInvoiceSendAttachmentsDTO
            {
                DocumentId = documentId,
                InvoiceNumber = documentCode,
                InvoiceKsefGuid = invoiceId,
                IsPublicAttachmentDefault = isAttachmentsPublicDefault,
                AttachmentSendType = attachmentSendType,
                IsKSeFAttachmentsOnly = sendNotificationWithOnlyKsefAttachments & anyAddressesValid
            };

            // With nothing selected, SelectedAttachments stays null and the public-by-default flag
            // is forced to false, whatever the caller passed.
            if (selectedAttachments == null || !selectedAttachments.Any())
            {
                invoiceAttachment.SelectedAttachments = null;
                invoiceAttachment.IsPublicAttachmentDefault = false;
            }
            else
            {
                // A new list holding only Id, IsPublic and FileName, so later removals from the
                // request never change the caller's selection list.
                invoiceAttachment.SelectedAttachments = new List<FileHubInvoiceAttachmentDTO>();
                foreach (var attachment in selectedAttachments)
                {
                    invoiceAttachment.SelectedAttachments.Add(new FileHubInvoiceAttachmentDTO
                    {
                        Id = attachment.Id,
                        IsPublic = attachment.IsPublic,
                        FileName = attachment.FileName
                    });
                }
            }
            return invoiceAttachment;
        }

        /// <summary>
        /// The notification is attached only when at least one address is valid; otherwise
        /// Notification keeps the DTO's default. The full address list is copied, including blank
        /// or invalid entries.
        /// </summary>
        private void SetFileHubNotificationEmailDTO(FileHubNotificationEmail notification, FileHubInvoiceSendAttachmentsDTO invoiceAttachment)
        {
            if (invoiceAttachment != null && notification != null && IsAnyAddressesValid(notification))
            {
                invoiceAttachment.Notification = new FileHubNotificationEmailDTO
                {
                    EmailAddresses = notification.EmailAddresses,
                    IncludePdf = notification.IncludePdf,
                    IncludeXml = notification.IncludeXml,
                    SaveUrlLink = notification.SaveUrlLink,
                    EmailMessage = notification.EmailMessage,
                    ShareName = notification.ShareName,
                    IsProtected = notification.IsProtected,
                    ExpirationLinkDate = notification.ExpirationLinkDate
                };
            }
        }

        /// <summary>
        /// Returns false for a null notification or a null address list, and true when any entry is
        /// null, empty or whitespace.
        /// </summary>
        private bool HasEmptyEmail(FileHubNotificationEmail notification)
        {
            if (notification == null)
            {
                return false;
            }
            return notification.EmailAddresses?.Any(x => string.IsNullOrWhiteSpace(x)) ?? false;
        }

        private bool IsAnyAddressesValid(FileHubNotificationEmail notification)
        {
            if (notification == null)
            {
                return false;
            }
            return notification.EmailAddresses?.Any(x => !string.IsNullOrWhiteSpace(x) && _fileHubHelperService.Value.IsEmailAddressValid(x)) ?? false;
        }

        /// <summary>
        /// Matches by file name only and removes the first match for each omitted entry. If two
        /// selected items share a name and one is omitted, one of them is removed, not necessarily
        /// the omitted one.
        /// </summary>
        private void RemoveInvalidAtachmentsFromSendList(FileHubInvoiceSendAttachmentsDTO invoiceAttachment, IList<FileHubDbAttachment> omitedAtachments)
        {
            if (invoiceAttachment == null)
            {
                return;
            }

            bool hasSelectedAttachments = invoiceAttachment.SelectedAttachments?.Any() ?? false;
            if (hasSelectedAttachments && omitedAtachments != null && omitedAtachments.Any())
            {
                foreach (var toRemove in omitedAtachments)
                {
                    var attachment = invoiceAttachment.SelectedAttachments.FirstOrDefault(x => x.FileName == toRemove.FileName);
                    if (attachment != null)
                    {
                        invoiceAttachment.SelectedAttachments.Remove(attachment);
                    }
                }
            }
        }

        /// <summary>
        /// A blank file name is counted as supported, so the settings service is never asked about
        /// it.
        /// </summary>
        private async Task<bool> IsNotSupportedAttachmentAsync(string fileName, int documentId)
        {
            return !string.IsNullOrWhiteSpace(fileName) && !await _attachmentFileHubSettingsService.Value.IsSupportedAttachmentFileAsync(fileName, documentId);
        }

        /// <summary>
        /// Only items from the caller's selected list, matched by file name, are added, so
        /// unsupported stored files that were not selected never enter the omitted list.
        /// </summary>
        private async Task FillNotSupportedAttachmentsAsync(int documentId, List<FileHubDbAttachment> omittedAtachments, IList<IAttachmentDTO> attachmentsFromDb, List<FileHubDbAttachment> selectedAttachments)
        {
            if (omittedAtachments == null)
            {
                omittedAtachments = new List<FileHubDbAttachment>();
            }

            foreach (var attachmentFromDb in attachmentsFromDb)
            {
                using (var attachment = attachmentFromDb)
                {
                    if (attachment != null && await IsNotSupportedAttachmentAsync(attachment.FileName, documentId))
                    {
                        var selectedAttachment = selectedAttachments?.FirstOrDefault(x => x.FileName == attachment.FileName);
                        if (selectedAttachment != null)
                        {
                            omittedAtachments.Add(selectedAttachment);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The first pass stops at the first unsupported file. In notification-only mode
        /// unsupported files are neither reported nor added to the omitted list here.
        /// </summary>
        private async Task ManageNotSupportedAttachmentsAsync(List<FileHubDbAttachment> selectedAttachments, List<FileHubDbAttachment> omittedAtachments, IList<IAttachmentDTO> attachmentsFromDb, int documentId, string documentCode, bool sendNotificationWithOnlyKsefAttachments)
        {
            bool isAnyInvalid = false;
            if (attachmentsFromDb != null)
            {
                foreach (var attachment in attachmentsFromDb)
                {
                    if (!await _attachmentFileHubSettingsService.Value.IsSupportedAttachmentFileAsync(attachment.FileName, documentId))
                    {
                        isAnyInvalid = true;
                        break;
                    }
                }
            }

            if (!sendNotificationWithOnlyKsefAttachments & isAnyInvalid)
            {
                await IsNotSupportedExtensionsWithMessageAsync(attachmentsFromDb, documentId, documentCode);
                await FillNotSupportedAttachmentsAsync(documentId, omittedAtachments, attachmentsFromDb, selectedAttachments);
            }
        }

        /// <summary>
        /// Returns false to abort the whole send, which happens only when the user declines this
        /// attachment and no other attachment would remain. A private attachment gets a combined
        /// question. Declining adds it to the omitted list; accepting logs the private warning and,
        /// if it was already sent, the resend warning.
        /// </summary>
        protected bool ManageAttachmentsIsPrivateSendAgainWithAsk(int documentId, bool sendNotificationWithOnlyKsefAttachments, FileHubDbAttachment attachment, List<FileHubDbAttachment> selectedAttachments, List<FileHubDbAttachment> omittedAtachments)
        {
            bool wasSent = _ksefSendingHistoryService.IsSendingHistoryContainsSuccessfulSendOfAttachmentForFileHub(documentId, attachment.FileName);
            bool privateAccepted = false;

            if (!attachment.IsPublic && !IsPrivateAttachmentSendAnywaWithAsk(attachment.FileName, wasSent))
            {
                if (!HasOtherAttachmentsToSend(attachment, sendNotificationWithOnlyKsefAttachments, selectedAttachments, omittedAtachments))
                {
                    return false;
                }
                omittedAtachments.Add(attachment);
            }
            else if (!attachment.IsPublic)
            {
                privateAccepted = true;
                LogWarnOfSendPrivateAttachment(documentId, attachment.FileName, wasSent);
                if (wasSent)
                {
                    LogWarnOfSendAgainAttachment(documentId, attachment.FileName);
                }
            }

            // The & binds tighter than &&, so this reads (not omitted and was sent) && not
            // privateAccepted. A public attachment sent before gets its own resend question, and
            // an accepted private one is not asked twice.
            if (!omittedAtachments.Contains(attachment) & wasSent && !privateAccepted)
            {
                if (IsSendAgainAttachmentWithAsk(attachment.FileName))
                {
                    LogWarnOfSendAgainAttachment(documentId, attachment.FileName);
                }
                else
                {
                    if (!HasOtherAttachmentsToSend(attachment, sendNotificationWithOnlyKsefAttachments, selectedAttachments, omittedAtachments))
                    {
                        return false;
                    }
                    omittedAtachments.Add(attachment);
                }
            }
            return true;
        }

        /// <summary>
        /// A blank name gives false, and notification-only mode gives true, so declining never
        /// aborts there. Otherwise it counts selected items not in the omitted list (same name and
        /// Id) with an Id other than the current one. For example, with A(1) and B(2) selected, B
        /// omitted and A current, nothing remains, so the result is false.
        /// </summary>
        public bool HasOtherAttachmentsToSend(FileHubDbAttachment currentAttachmen, bool sendNotificationWithOnlyKsefAttachments, List<FileHubDbAttachment> selectedAttachments, List<FileHubDbAttachment> omittedAtachments)
        {
            if (string.IsNullOrWhiteSpace(currentAttachmen?.FileName))
            {
                return false;
            }
            if (sendNotificationWithOnlyKsefAttachments)
            {
                return true;
            }

            return selectedAttachments != null
                && selectedAttachments
                    .Where(x => omittedAtachments?.FirstOrDefault(z => z.FileName == x.FileName && z.Id == x.Id) == null)
                    .Any(x => x.Id != currentAttachmen?.Id);
        }

        public async Task<AddAttachmentsWithEmailNotificationDTO> SendAttachmentsWithEmailNotificationToFileHubByIdAsync(int documentId, string documentCode, Guid invoiceId, List<FileHubDbAttachment> selectedAttachments, bool isAttachmentsPublicDefault, FileHubAttachmentsSendTypeEnum attachmentSendType, FileHubNotificationEmail notification)
        {
            bool sendNotificationWithOnlyKsefAttachments = false;
            bool noSelectedAttachments = selectedAttachments == null || !selectedAttachments.Any();
            bool anyAddressesValid = IsAnyAddressesValid(notification);
            bool hasEmptyEmail = HasEmptyEmail(notification);
            var response = new AddAttachmentsWithEmailNotificationDTO();

            // Ends with an error only when nothing is selected, no address is valid and at least
            // one entry is blank. An empty address list with nothing selected passes here and
            // stops at the no-valid-email check below.
            if ((noSelectedAttachments && !anyAddressesValid) & hasEmptyEmail)
            {
                ShowNoAttachmentOrBadEmailError();
                return response;
            }

            var omittedAtachments = new List<FileHubDbAttachment>();
            // With nothing selected but a valid address, the user decides whether to send the
            // notification alone; refusal returns the empty response.
            if (noSelectedAttachments & anyAddressesValid)
            {
                // The null check always passes here, because a valid address implies a non-null
                // notification; the branch only chooses which question text to show.
                if (notification != null && !notification.IncludeXml && !notification.IncludePdf)
                {
                    sendNotificationWithOnlyKsefAttachments = ShowAskNotificationToSendAnywayQuestion(documentCode);
                }
                else
                {
                    sendNotificationWithOnlyKsefAttachments = IsOnlyKsefAttachmentsWithAsk(documentCode);
                }

                if (!sendNotificationWithOnlyKsefAttachments)
                {
                    return response;
                }
            }

            // The warning appears whenever no address is valid, but selected attachments are still
            // sent, without a notification.
            if (!anyAddressesValid)
            {
                ShowNoValidEmailAndNoSelectedAttachmentsWarning();
                if (noSelectedAttachments)
                {
                    return response;
                }
            }

            if (sendNotificationWithOnlyKsefAttachments)
            {
                LogWarnOfSendNotificationWithOnlyKsefAttachments(documentId);
            }

            // The request is built before the blocked check because that check reads the send type
            // from the request.
            var invoiceAttachment = CreateFileHubInvoiceSendAttachmentsDTO(selectedAttachments, documentId, documentCode, invoiceId, isAttachmentsPublicDefault, attachmentSendType, sendNotificationWithOnlyKsefAttachments, anyAddressesValid);

            if (!noSelectedAttachments)
            {
                // Blocked is checked only when attachments are selected, so a notification-only
                // send still proceeds.
                if (invoiceAttachment.AttachmentSendType == FileHubAttachmentsSendTypeEnum.Blocked)
                {
                    _ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.FileHubAttachments, KSeFSendingHistoryKind.FileHub, MessageSeverity.Warning, AttachmentsSendBlockedMessage);
                    ShowAttachmentsSendBlockedByConfiguration();
                    return response;
                }

                // The omitted list grows during this loop. On an abort, the answers given and
                // warnings logged for earlier attachments stay in the history.
                foreach (var attachment in selectedAttachments)
                {
                    if (!ManageAttachmentsIsPrivateSendAgainWithAsk(documentId, sendNotificationWithOnlyKsefAttachments, attachment, selectedAttachments, omittedAtachments))
                    {
                        return response;
                    }
                }
            }

            // A cancellation at the override question is logged under the notification type in
            // notification-only mode and under attachments otherwise.
            if (!IsPinAndLinkExpirationDateOverride(sendNotificationWithOnlyKsefAttachments, anyAddressesValid, documentId))
            {
                string subject = sendNotificationWithOnlyKsefAttachments ? "powiadomienia" : "załączników";
                string cancelMessage = "Wysyłka " + subject + " została przerwana przez wybór użytkownika.";
                _ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, sendNotificationWithOnlyKsefAttachments ? KSeFSendingHistoryType.FileHubNotification : KSeFSendingHistoryType.FileHubAttachments, KSeFSendingHistoryKind.FileHub, MessageSeverity.Warning, cancelMessage);
                return response;
            }

            SetFileHubNotificationEmailDTO(notification, invoiceAttachment);
            // Omitted items always come from the selection, so this is true whenever the caller
            // selected at least one attachment, even if all are later removed.
            invoiceAttachment.HasAttachmentsByUserChoice = (omittedAtachments?.Any() ?? false) || (selectedAttachments?.Any() ?? false);

            // Stored files are read before the omitted items are stripped, so the request still
            // lists every selected attachment at this point.
            IList<IAttachmentDTO> attachmentsFromDb = _fileHubService.Value.GetFileHubAttachmentsFromTable(invoiceAttachment);
            if ((attachmentsFromDb == null || !attachmentsFromDb.Any()) && !sendNotificationWithOnlyKsefAttachments)
            {
                _ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.FileHubAttachments, KSeFSendingHistoryKind.FileHub, MessageSeverity.Warning, documentCode + NoAttachmentsToSendMessage);
                ShowNoAttachmetsToSend(documentCode);
                return response;
            }

            await ManageNotSupportedAttachmentsAsync(selectedAttachments, omittedAtachments, attachmentsFromDb, documentId, documentCode, sendNotificationWithOnlyKsefAttachments);
            // Stripping runs after the unsupported check, so user-declined and unsupported
            // attachments are removed in one pass.
            RemoveInvalidAtachmentsFromSendList(invoiceAttachment, omittedAtachments);

            bool noAttachmentsLeft = !(invoiceAttachment?.SelectedAttachments?.Any() ?? false);
            // When the user selected attachments but every one was removed, the method returns
            // quietly; the questions or the unsupported warning have already told the user why.
            if (!noSelectedAttachments && !sendNotificationWithOnlyKsefAttachments && noAttachmentsLeft)
            {
                return response;
            }

            if (noAttachmentsLeft && !sendNotificationWithOnlyKsefAttachments)
            {
                _ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.FileHubAttachments, KSeFSendingHistoryKind.FileHub, MessageSeverity.Warning, documentCode + NoAttachmentsToSendMessage);
                ShowNoAttachmetsToSend(documentCode);
                return response;
            }

            var operationArgs = new FileHubAttachmentsWithEmailNotificationOperationArgs(documentId, documentCode, invoiceAttachment);
            // The operation's first result is cast with as, so a missing result or one of another
            // type gives a null response, for which no message is displayed.
            ExecuteOperationResult[] results = await _eArchiveOperationService.ExecuteOperationAsync<ExecuteOperationResult, FileHubAttachmentsWithEmailNotificationOperationArgs>(EArchiveOperationNames.SendAttachmentsToFileHub, operationArgs);
            response = results.FirstOrDefault()?.ResultData as AddAttachmentsWithEmailNotificationDTO;
            ShowMessageOfSendAttachmentsWithEmailNotification(response, documentCode);
            return response;
        }
    }
}
