/*
 * Carries a message and the contractor address choice that goes with it. ContractorAddressInfo
 * exposes each value as a wrapper fetched from GetProp by key. The address name uses a dictionary
 * wrapper built from a fixed encoded descriptor. ContractorAddressInfoLight mirrors all five
 * values as plain properties, and its LocalProps names each one.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ContractorAddressInfo : ComplexTypeWrapper
    {
        [XmlElement("MessageType")]
        public virtual ISimpleTypeWrapper<string> MessageType
        {
            get { return GetProp("MessageType", () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("Message")]
        public virtual ISimpleTypeWrapper<string> Message
        {
            get { return GetProp("Message", () => new SimpleTypeWrapper<string>()); }
        }

        /// <summary>
        /// Nullable, so the wrapper can hold "no contractor" as distinct from an id of 0.
        /// </summary>
        [XmlElement("ContractorId")]
        public virtual ISimpleTypeWrapper<int?> ContractorId
        {
            get { return GetProp("ContractorId", () => new SimpleTypeWrapper<int?>()); }
        }

        [XmlElement("ContractorAddressName")]
        public virtual IDictionaryTypeWrapper<string> ContractorAddressName
        {
            get
            {
                // A string-valued dictionary wrapper, unlike the int-keyed one used for discount
                // kinds. The encoded descriptor passed to its constructor must stay unchanged.
                return GetProp("ContractorAddressName",
                               () =>
                               new DictionaryTypeWrapper<string>(
                                   "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlRpdGxlIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdBZGRyZXNzZXNDYXRhbG9nJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkT25TZXJ2ZXIgWFBhdGg9Ii9Db250cmFjdG9yQWRkcmVzc0luZm8vQ29udHJhY3RvcklkIiBTZXJ2ZXJGaWx0ZXI9IkNvbnRyYWN0b3JJZCBlcSBsb2NhbC5JZCIgLz4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); }
        }
        [XmlElement("KsefDepartmentValue")]
        public virtual ISimpleTypeWrapper<string> KsefDepartmentValue
        {
            get { return GetProp("KsefDepartmentValue", () => new SimpleTypeWrapper<string>()); }
        }

    }

    public class ContractorAddressInfoLight : LightDataRow
    {
        /// <summary>
        /// All five scalar properties are listed, so every value of the light row is reachable by
        /// name.
        /// </summary>
        protected static readonly string[] LocalProps = new[]
            {
                "MessageType",
                "Message",
                "ContractorId",
                "ContractorAddressName",
                "KsefDepartmentValue"
            };

        public static string[] Props
        {
            get { return LocalProps; }
        }

        public string MessageType { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Kept as int? to match the wrapper's nullable type, so a missing contractor survives the
        /// move to the light row as null.
        /// </summary>
        public int? ContractorId { get; set; }
        public string ContractorAddressName { get; set; }
        public string KsefDepartmentValue { get; set; }
    }
}
