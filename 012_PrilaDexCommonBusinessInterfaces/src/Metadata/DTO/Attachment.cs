/*
 * Describes one attachment record in two forms, with the same twenty fields in the same order.
 * Attachment is a ComplexTypeWrapper: each field is a wrapper object that GetProp obtains by a
 * string key, and XmlElement gives each field the same name in XML. AttachmentLight is a
 * LightDataRow holding the same fields as plain typed values, and its Props list names them. A
 * field added to one class needs the matching property, key and list entry in the other, or the
 * two forms stop lining up.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Exposes no settable properties; each field is read through GetProp, which is given the key
    /// and a factory that builds an empty wrapper of the field's type.
    /// </summary>
    public class Attachment : ComplexTypeWrapper
    {
        /// <summary>
        /// Overrides the base NotificationDataName with the fixed short code "ATT" for this record
        /// type.
        /// </summary>
        public override string NotificationDataName => "ATT";

        /// <summary>
        /// The GetProp key string and the XmlElement name are both spelled the same as the
        /// property, so renaming a property means changing all three together.
        /// </summary>
        [XmlElement(ElementName = "Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp("Id", () => new SimpleTypeWrapper<int>());

        [XmlElement(ElementName = "FileName")]
        public virtual ISimpleTypeWrapper<string> FileName => GetProp("FileName", () => new SimpleTypeWrapper<string>());

        [XmlElement(ElementName = "File")]
        public virtual ISimpleTypeWrapper<byte> File => GetProp("File", () => new SimpleTypeWrapper<byte>());

        [XmlElement(ElementName = "PictureThumbnail")]
        public virtual ISimpleTypeWrapper<byte> PictureThumbnail => GetProp("PictureThumbnail", () => new SimpleTypeWrapper<byte>());

        [XmlElement(ElementName = "AddTime")]
        public virtual ISimpleTypeWrapper<DateTime> AddTime => GetProp("AddTime", () => new SimpleTypeWrapper<DateTime>());

        [XmlElement(ElementName = "UserId")]
        public virtual ISimpleTypeWrapper<int> UserId => GetProp("UserId", () => new SimpleTypeWrapper<int>());

        [XmlElement(ElementName = "UserInfo")]
        public virtual ISimpleTypeWrapper<string> UserInfo => GetProp("UserInfo", () => new SimpleTypeWrapper<string>());

        [XmlElement(ElementName = "Description")]
        public virtual ISimpleTypeWrapper<string> Description => GetProp("Description", () => new SimpleTypeWrapper<string>());

        [XmlElement(ElementName = "TemporaryFilePath")]
        public virtual ISimpleTypeWrapper<string> TemporaryFilePath => GetProp("TemporaryFilePath", () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Uses a dictionary wrapper with a nullable int value, unlike every other field here. The
        /// constructor receives an encoded string that this class passes through without reading
        /// it.
        /// </summary>
        [XmlElement(ElementName = "ShouldSend")]
        public virtual IDictionaryTypeWrapper<int?> ShouldSend => GetProp("ShouldSend", () => new DictionaryTypeWrapper<int?>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdJbnZvaWNlVGVtcGxhdGVFbWFpbFNlbmRpbmdPcHRpb24nPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyPklzQWN0aXZlIGVxIHRydWU8L0ZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));

        [XmlElement(ElementName = "IsPrivate")]
        public virtual ISimpleTypeWrapper<bool> IsPrivate => GetProp("IsPrivate", () => new SimpleTypeWrapper<bool>());

        [XmlElement(ElementName = "SentByUser")]
        public virtual ISimpleTypeWrapper<string> SentByUser => GetProp("SentByUser", () => new SimpleTypeWrapper<string>());

        [XmlElement(ElementName = "ExternalId")]
        public virtual ISimpleTypeWrapper<Guid?> ExternalId => GetProp("ExternalId", () => new SimpleTypeWrapper<Guid?>());

        [XmlElement(ElementName = "SentDateTime")]
        public virtual ISimpleTypeWrapper<DateTime> SentDateTime => GetProp("SentDateTime", () => new SimpleTypeWrapper<DateTime>());

        [XmlElement(ElementName = "SentTime")]
        public virtual ISimpleTypeWrapper<DateTime> SentTime => GetProp("SentTime", () => new SimpleTypeWrapper<DateTime>());

        [XmlElement(ElementName = "EmailRecipients")]
        public virtual ISimpleTypeWrapper<string> EmailRecipients => GetProp("EmailRecipients", () => new SimpleTypeWrapper<string>());

        [XmlElement(ElementName = "ContentType")]
        public virtual ISimpleTypeWrapper<int> ContentType => GetProp("ContentType", () => new SimpleTypeWrapper<int>());

        [XmlElement(ElementName = "State")]
        public virtual ISimpleTypeWrapper<int> State => GetProp("State", () => new SimpleTypeWrapper<int>());

        [XmlElement(ElementName = "IsPhoto")]
        public virtual ISimpleTypeWrapper<bool> IsPhoto => GetProp("IsPhoto", () => new SimpleTypeWrapper<bool>());

        [XmlElement(ElementName = "ModuleCode")]
        public virtual ISimpleTypeWrapper<string> ModuleCode => GetProp("ModuleCode", () => new SimpleTypeWrapper<string>());
    }

    /// <summary>
    /// Carries the same fields as Attachment but with plain values and public setters, so it can be
    /// filled and read directly.
    /// </summary>
    public class AttachmentLight : LightDataRow
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public byte File { get; set; }
        public byte PictureThumbnail { get; set; }
        public DateTime AddTime { get; set; }
        public int UserId { get; set; }
        public string UserInfo { get; set; }
        public string Description { get; set; }
        public string TemporaryFilePath { get; set; }
        /// <summary>
        /// Is nullable here because the matching Attachment field is an
        /// IDictionaryTypeWrapper&lt;int?&gt;. Every other field keeps the exact value type of its
        /// wrapper.
        /// </summary>
        public int? ShouldSend { get; set; }
        public bool IsPrivate { get; set; }
        public string SentByUser { get; set; }
        public Guid? ExternalId { get; set; }
        public DateTime SentDateTime { get; set; }
        public DateTime SentTime { get; set; }
        public string EmailRecipients { get; set; }
        public int ContentType { get; set; }
        public int State { get; set; }
        public bool IsPhoto { get; set; }
        public string ModuleCode { get; set; }

        /// <summary>
        /// Built with nameof, so renaming a property also updates its entry here. The entries
        /// follow the property declaration order, twenty in all.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]
        {
            nameof(Id),
            nameof(FileName),
            nameof(File),
            nameof(PictureThumbnail),
            nameof(AddTime),
            nameof(UserId),
            nameof(UserInfo),
            nameof(Description),
            nameof(TemporaryFilePath),
            nameof(ShouldSend),
            nameof(IsPrivate),
            nameof(SentByUser),
            nameof(ExternalId),
            nameof(SentDateTime),
            nameof(SentTime),
            nameof(EmailRecipients),
            nameof(ContentType),
            nameof(State),
            nameof(IsPhoto),
            nameof(ModuleCode),
        };
        /// <summary>
        /// Returns the static LocalProps array itself rather than a copy, so every caller gets the
        /// same instance.
        /// </summary>
        public static string[] Props => LocalProps;
    }
}
