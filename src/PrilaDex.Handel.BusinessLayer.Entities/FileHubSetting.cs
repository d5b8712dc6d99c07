// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class FileHubSetting
    {
        public string NotificationText { get; set; }
        public bool PinProtection { get; set; }
        public bool UseAlsoMainEmailAddress { get; set; }
        public bool IsAttachmentsDefaultPrivate { get; set; }
        public int AttachmentSendType { get; set; }
        public bool DocumentSendPdf { get; set; }
        public bool DocumentSendXml { get; set; }
        public bool SaveUrlLink { get; set; }
        public int? LinkExpirationDays { get; set; }
        public int Id { get; set; }
    }
}
