using System;
using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.DTO.Enums;

namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>The stored settings of sending documents to the file hub.</summary>
    public class FileHubSetting
    {
        public int Id { get; set; }
        public int LinkExpirationDays { get; set; }
        public bool DocumentSendPdf { get; set; }
        public bool DocumentSendXml { get; set; }
        public bool SaveUrlLink { get; set; }
        public int AttachmentSendType { get; set; }
        public string NotificationText { get; set; }
        public bool PinProtection { get; set; }
        public bool UseAlsoMainEmailAddress { get; set; }
        public bool IsAttachmentsDefaultPrivate { get; set; }
    }

    /// <summary>The settings of sending documents to the file hub, as edited.</summary>
    public class FileHubSettingDTO
    {
        public int Id { get; set; }
        public int? LinkExpirationDays { get; set; }
        public bool DocumentSendPdf { get; set; }
        public bool DocumentSendXml { get; set; }
        public bool SaveUrlLink { get; set; }
        public FileHubAttachmentsSendTypeEnum AttachmentSendType { get; set; }
        public string NotificationText { get; set; }
        public bool PinProtection { get; set; }
        public bool UseAlsoMainEmailAddress { get; set; }
        public bool IsAttachmentsDefaultPrivate { get; set; }
    }

    /// <summary>How one document is sent to the file hub.</summary>
    public class FileHubSendingSettingsDTO
    {
        public int DocumentId { get; set; }
        public bool IncludePdf { get; set; }
        public bool IncludeXml { get; set; }
        public bool SaveUrlLink { get; set; }
        public FileHubAttachmentsSendTypeEnum AttachmentSendType { get; set; }
        public string EmailMessage { get; set; }
        public bool IsPinProtection { get; set; }
        public bool UseAlsoMainEmailAddress { get; set; }
        public bool IsAttachmentsDefaultPrivate { get; set; }
        public List<string> EmailAdresses { get; set; } = new List<string>();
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
