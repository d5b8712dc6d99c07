// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using Symfonia.PL.Common.eArchive.DTO.Enums;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.DTO
{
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
}
