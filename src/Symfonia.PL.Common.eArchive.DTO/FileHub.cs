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
