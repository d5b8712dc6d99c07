/*
 * Models a bank account as XML-serializable wrapped values on top of ComplexTypeWrapper. Each
 * property getter passes a key string and a factory for an empty SimpleTypeWrapper to the
 * inherited GetProp and returns whatever it yields. The values are therefore reached through the
 * base class, not held in fields declared here.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    public class BankAccount : ComplexTypeWrapper
    {
        /// <summary>
        /// The XmlElement name, the GetProp key and the property name are the same literal here and
        /// in every other property of this class. A rename has to change all three together to keep
        /// the key and the XML element aligned.
        /// </summary>
        [XmlElement("Guid")]
        public virtual ISimpleTypeWrapper<Guid> Guid => GetProp("Guid", () => new SimpleTypeWrapper<Guid>());

        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp("Id", () => new SimpleTypeWrapper<int>());

        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name => GetProp("Name", () => new SimpleTypeWrapper<string>());

        [XmlElement("AccountNo")]
        public virtual ISimpleTypeWrapper<string> AccountNo => GetProp("AccountNo", () => new SimpleTypeWrapper<string>());

        [XmlElement("BankName")]
        public virtual ISimpleTypeWrapper<string> BankName => GetProp("BankName", () => new SimpleTypeWrapper<string>());

        [XmlElement("SwiftBicNumber")]
        public virtual ISimpleTypeWrapper<string> SwiftBicNumber => GetProp("SwiftBicNumber", () => new SimpleTypeWrapper<string>());

        [XmlElement("IsActive")]
        public virtual ISimpleTypeWrapper<bool> IsActive => GetProp("IsActive", () => new SimpleTypeWrapper<bool>());

        [XmlElement("IsInTaxPayerRegistry")]
        public virtual ISimpleTypeWrapper<bool> IsInTaxPayerRegistry => GetProp("IsInTaxPayerRegistry", () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// This string status sits under its own key, separate from the bool IsInTaxPayerRegistry,
        /// and nothing in this class keeps the two consistent.
        /// </summary>
        [XmlElement("IsInTaxPayerRegistryStatus")]
        public virtual ISimpleTypeWrapper<string> IsInTaxPayerRegistryStatus => GetProp("IsInTaxPayerRegistryStatus", () => new SimpleTypeWrapper<string>());

        [XmlElement("VerificationDate")]
        public virtual ISimpleTypeWrapper<DateTime> VerificationDate => GetProp("VerificationDate", () => new SimpleTypeWrapper<DateTime>());

        [XmlElement("IsDefault")]
        public virtual ISimpleTypeWrapper<bool> IsDefault => GetProp("IsDefault", () => new SimpleTypeWrapper<bool>());
    }
}
