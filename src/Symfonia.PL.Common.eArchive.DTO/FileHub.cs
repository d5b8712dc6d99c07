/*
 * Plain data carriers for handing documents to a file hub and products to the SoD cloud. One class
 * holds per-document sending settings, one holds an invoice's chosen attachments with its
 * notification e-mail, one holds a single attachment, and one holds a product's fields. The types
 * have no logic and call nothing, so whoever fills them decides what is sent.
 */
using System;
using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.DTO.Enums;

namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>How one document is sent to the file hub.</summary>
    public class FileHubSendingSettingsDTO
    {
        public int DocumentId { get; set; }
        public bool IncludePdf { get; set; }
        public bool IncludeXml { get; set; }
        public bool SaveUrlLink { get; set; }
        /// <summary>
        /// When a caller never sets AttachmentSendType, it holds the enum's zero value.
        /// </summary>
        public FileHubAttachmentsSendTypeEnum AttachmentSendType { get; set; }
        public string EmailMessage { get; set; }
        public bool IsPinProtection { get; set; }
        public bool UseAlsoMainEmailAddress { get; set; }
        public bool IsAttachmentsDefaultPrivate { get; set; }
        /// <summary>
        /// EmailAdresses starts as an empty list, so callers can add addresses without a null
        /// check; it becomes null only if a caller assigns null.
        /// </summary>
        public List<string> EmailAdresses { get; set; } = new List<string>();
        /// <summary>
        /// A null ExpirationLinkDate means no expiration date was given for the link.
        /// </summary>
        public DateTime? ExpirationLinkDate { get; set; }
    }

    /// <summary>A product sent to the SoD cloud.</summary>
    public class SodProductDTO
    {
        public int ProductId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string UnitOfMeassure { get; set; }
        public string VatRate { get; set; }
        public string ProductType { get; set; }
        public string PKWiU { get; set; }
    }
}

namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>What is sent to the file hub for one invoice: the chosen attachments and the notification e-mail.</summary>
    public class FileHubInvoiceSendAttachmentsDTO
    {
        public int DocumentId { get; set; }
        public string InvoiceNumber { get; set; }
        public Guid InvoiceKsefGuid { get; set; }
        public bool IsPublicAttachmentDefault { get; set; }
        public Enums.FileHubAttachmentsSendTypeEnum AttachmentSendType { get; set; }
        public bool IsKSeFAttachmentsOnly { get; set; }
        public bool HasAttachmentsByUserChoice { get; set; }
        /// <summary>
        /// SelectedAttachments has no initializer, so it is null until a caller assigns a list.
        /// </summary>
        public List<FileHubInvoiceAttachmentDTO> SelectedAttachments { get; set; }
        public FileHubNotificationEmailDTO Notification { get; set; }
    }

    /// <summary>One attachment chosen for the file hub.</summary>
    public class FileHubInvoiceAttachmentDTO
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public bool IsPublic { get; set; }
    }

    /// <summary>The notification e-mail sent with the attachments of the file hub.</summary>
    public class FileHubNotificationEmailDTO
    {
        /// <summary>
        /// Unlike EmailAdresses on the settings class, this list has no initializer and stays null
        /// until set.
        /// </summary>
        public List<string> EmailAddresses { get; set; }
        public bool IncludePdf { get; set; }
        public bool IncludeXml { get; set; }
        public bool SaveUrlLink { get; set; }
        public string EmailMessage { get; set; }
        public string ShareName { get; set; }
        public bool IsProtected { get; set; }
        public DateTime? ExpirationLinkDate { get; set; }
    }
}
