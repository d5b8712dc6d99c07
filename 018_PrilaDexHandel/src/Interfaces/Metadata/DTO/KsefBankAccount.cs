/*
 * Describes a bank account attached to a document in two forms. KsefBankAccount exposes each field
 * as a typed wrapper obtained through GetProp by name and tagged with a matching XML element name.
 * KsefBankAccountLight carries the same ten fields as plain values, plus a Props list of their
 * names.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class KsefBankAccount : ComplexTypeWrapper
    {
        /// <summary>
        /// Each property here passes GetProp its own name and a factory for an empty wrapper. The
        /// name string, the XmlElement name and the property name are identical throughout, so a
        /// rename must change all three together.
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(
            "Id",
            () => new SimpleTypeWrapper<int>());
        
        [XmlElement("Source")]
        public virtual ISimpleTypeWrapper<int> Source => GetProp("Source",
            () => new SimpleTypeWrapper<int>());
        
        [XmlElement("DocumentId")]
        public virtual ISimpleTypeWrapper<int> DocumentId => GetProp("DocumentId",
            () => new SimpleTypeWrapper<int>());
        
        /// <summary>
        /// This is the only nullable integer here, so this link may be absent, while Id, Source and
        /// DocumentId always carry a number.
        /// </summary>
        [XmlElement("IdKsefAdditionalInfo")]
        public virtual ISimpleTypeWrapper<int?> IdKsefAdditionalInfo => GetProp("IdKsefAdditionalInfo",
            () => new SimpleTypeWrapper<int?>());
        
        [XmlElement("BankAccountNumber")]
        public virtual ISimpleTypeWrapper<string> BankAccountNumber => GetProp("BankAccountNumber",
            () => new SimpleTypeWrapper<string>());
        
        [XmlElement("BankName")]
        public virtual ISimpleTypeWrapper<string> BankName => GetProp("BankName",
            () => new SimpleTypeWrapper<string>());
        
        [XmlElement("SWIFT_BIC")]
        public virtual ISimpleTypeWrapper<string> SWIFT_BIC => GetProp("SWIFT_BIC",
            () => new SimpleTypeWrapper<string>());
        
        /// <summary>
        /// This is a dictionary-backed value rather than a simple one. Its DictionaryTypeWrapper is
        /// built with a fixed encoded string constant, while the Light class stores the same field
        /// as a bare int.
        /// </summary>
        [XmlElement("BankOwnAccount")]
        public virtual IDictionaryTypeWrapper<int> BankOwnAccount => GetProp("BankOwnAccount",
            () => new DictionaryTypeWrapper<int>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+DQogICAgICAgICAgICBTaG9ydGN1dCBlcSAnS1NlRkJhbmtPd25BY2NvdW50Jw0KICAgICAgICAgIDwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="
            ));
        
        
        [XmlElement("BankAccountDescription")]
        public virtual ISimpleTypeWrapper<string> BankAccountDescription => GetProp("BankAccountDescription",
            () => new SimpleTypeWrapper<string>());


        [XmlElement("FactorBankAccount")]
        public virtual ISimpleTypeWrapper<bool> FactorBankAccount => GetProp("FactorBankAccount",
            () => new SimpleTypeWrapper<bool>());
    }

    /// <summary>
    /// Flat counterpart of KsefBankAccount, with the same properties in the same order and each
    /// wrapper replaced by its underlying value type.
    /// </summary>
    public class KsefBankAccountLight : LightDataRow
    {
        public int Id { get; set; }
        
        public int Source { get; set; }
        
        public int DocumentId { get; set; }
        
        public int? IdKsefAdditionalInfo { get; set; }
        
        public string? BankAccountNumber { get; set; }
        public string? BankName { get; set; }
        public string? SWIFT_BIC { get; set; }

        public int BankOwnAccount { get; set; }
        public string? BankAccountDescription { get; set; }

        public bool FactorBankAccount { get; set; }


        public static string[] Props => LocalProps;

        /// <summary>
        /// Names all ten properties in declaration order, and each string must match a property
        /// name exactly.
        /// </summary>
        protected static readonly string[] LocalProps =
        [
            "Id",
            "Source",
            "DocumentId",
            "IdKsefAdditionalInfo",
            "BankAccountNumber",
            "BankName",
            "SWIFT_BIC",
            "BankOwnAccount",
            "BankAccountDescription",
            "FactorBankAccount",
        ];
    }
}
