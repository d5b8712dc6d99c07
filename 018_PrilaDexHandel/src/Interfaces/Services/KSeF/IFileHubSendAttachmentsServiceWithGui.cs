using Symfonia.PL.Common.eArchive.API.FileHub.Model;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    /// <summary>
    /// Service that provides functionality for sending attachments with email notification to FileHub.
    /// This service displays a dialog with progress and loging functionalities.
    /// </summary>
    public interface IFileHubSendAttachmentsServiceWithGui
    {
        /// <summary>
        /// Prepares attachment(s) and sends them to FileHub with attached email notification.
        /// Display dialog with progress and loging functionalities.
        /// </summary>
        /// <param name="documentId">Unique document identifier</param>
        /// <param name="documentCode">Document code, e.g. SPEC/BIU/2022.405</param>
        /// <param name="invoiceId">Invoice identifier in KSeF database</param>
        /// <param name="selectedAttachments">Collection of selected attachments to send</param>
        /// <param name="isAttachmentsPublicDefault">Whether attachments are sent without authorization (default FileHub setting)</param>
        /// <param name="attachmentSendType">Kind of attachment to send (reports, attachments or both)</param>
        /// <param name="notification">FileHub's email notification</param>
        /// <returns>DTO with email notification result and various session data</returns>
        Task<AddAttachmentsWithEmailNotificationDTO> SendAttachmentsWithEmailNotificationToFileHubByIdAsync(
            int documentId,
            string documentCode,
            Guid invoiceId,
            List<FileHubDbAttachment> selectedAttachments, 
            bool isAttachmentsPublicDefault, 
            FileHubAttachmentsSendTypeEnum attachmentSendType,
            FileHubNotificationEmail notification);

        /// <summary>
        /// Displays a message about cancelling send operation.
        /// </summary>
        /// <param name="message">Messsage to be displayed</param>
        void ShowCancelSendOperationMessage(string message);

        /// <summary>
        /// Display a message about given parameters with exception.
        /// That exception was thrown through SendAttachmentsWithEmailNotificationToFileHubByIdAsync method.
        /// </summary>
        /// <param name="documentId">Unique document identifier</param>
        /// <param name="documentCode">Document code, e.g. SPEC/BIU/2022.405</param>
        /// <param name="message">Exception message</param>
        void LogSendAttachmentsWithEmailNotificationToFileHubByIdAsyncException(int documentId, string documentCode, string message);

        /// <summary>
        /// Checks if given email address is valid.
        /// </summary>
        /// <param name="email">Email included in email notification</param>
        bool IsEmailAddressValid(string email);
    }
}
