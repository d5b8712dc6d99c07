/*
 * Describes one contact entry of a client or contractor as a set of wrapper-typed properties, each
 * fetched through base.GetProp with its name and a factory that builds an empty wrapper.
 * PopulateData fills the type, icon, content, default flag and comment from a CMType value, and
 * leaves Id and DocumentTypes untouched.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Wrapper dla kontatków do klienta i kontrachęta
    /// </summary>
    public class ContactDetail : ComplexTypeWrapper
    { 
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id { get { return base.GetProp("Id", () => { return new SimpleTypeWrapper<int>(); }); } }

        [XmlElement("TypeIcon")]
        public virtual ISimpleTypeWrapper<string> TypeIcon { get { return base.GetProp("TypeIcon", () => { return new SimpleTypeWrapper<string>(); }); } }

        /// <summary>
        /// Type and DocumentTypes use DictionaryTypeWrapper, built with a fixed string argument,
        /// where the other properties use a plain SimpleTypeWrapper.
        /// </summary>
        [XmlElement("Type")]
        public virtual IDictionaryTypeWrapper<int> Type { get { return base.GetProp("Type", () => { return new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDb250YWN0RGV0YWlsVHlwZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="); }); } }

        [XmlElement("Content")]
        public virtual ISimpleTypeWrapper<string> Content { get { return base.GetProp("Content", () => { return new SimpleTypeWrapper<string>(); }); } }

        [XmlElement("DocumentTypes")]
        public virtual IDictionaryTypeWrapper<string> DocumentTypes { get { return base.GetProp("DocumentTypes", () => { return new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0NvbnRhY3RQZXJzb25Eb2N1bWVudFR5cGVzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="); }); } }

        [XmlElement("Comment")]
        public virtual ISimpleTypeWrapper<string> Comment { get { return base.GetProp("Comment", () => { return new SimpleTypeWrapper<string>(); }); } }

        [XmlElement("IsDefault")]
        public virtual ISimpleTypeWrapper<bool> IsDefault { get { return base.GetProp("IsDefault", () => { return new SimpleTypeWrapper<bool>(); }); } }

        public void PopulateData(CMType contactDetailType, string content, bool isDefault, string comment = null)
        {
            // TypeIcon repeats the numeric type as text, so CMType.Email gives Type 3 and TypeIcon
            // "3". Type must be set first because the icon is read back from it.
            Type.Value = (int)contactDetailType;
            TypeIcon.Value = ((int)Type.Value).ToString();

            Content.Value = content;
            IsDefault.Value = isDefault;
            // When comment is omitted, Comment.Value is set to null, which replaces any earlier
            // text.
            Comment.Value = comment;
        }

        /// <summary>
        /// Values start at 1 and are stored as integers in Type and TypeIcon, so renumbering a
        /// member changes what existing data means.
        /// </summary>
        public enum CMType
        {
            Phone = 1,
            PrivatePhone = 2,
            Email = 3,
            Fax = 4,
            Other = 5,
            WWW = 6
        }
    }
}
