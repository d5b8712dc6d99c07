// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the wrapper form of KsefTransportOrderLight, written from that class, its subclasses and callers.
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>KSeF transport order of a document in its metadata form; KsefTransportOrderLight is its plain-row form.</summary>
    public class KsefTransportOrder : ComplexTypeWrapper
    {
        /// <summary>
        /// Each property below gets its wrapper from GetProp under the property's nameof, and its
        /// XmlElement literal spells the same name. Keep the two identical when renaming, or the
        /// stored key and the serialized element will differ.
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// Nullable, unlike Id, so a null Value is a legal state and readers must check for it
        /// before use.
        /// </summary>
        [XmlElement("IdKsefAdditionalInfo")]
        public virtual ISimpleTypeWrapper<int?> IdKsefAdditionalInfo => GetProp(nameof(IdKsefAdditionalInfo), () => new SimpleTypeWrapper<int?>());

        /// <summary>
        /// Held as a plain int in a SimpleTypeWrapper, not in a DictionaryTypeWrapper like
        /// CarrierTaxIdentifierType.
        /// </summary>
        [XmlElement("TransportType")]
        public virtual ISimpleTypeWrapper<int> TransportType => GetProp(nameof(TransportType), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// The transport order number is kept as a string, so leading zeros or letters in it are
        /// not lost.
        /// </summary>
        [XmlElement("TransportOrderNumber")]
        public virtual ISimpleTypeWrapper<string> TransportOrderNumber => GetProp(nameof(TransportOrderNumber), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// CargoDescription is an int code, while OtherCargoDescription below is free text;
        /// TransportType and OtherTransportDescription are split the same way.
        /// </summary>
        [XmlElement("CargoDescription")]
        public virtual ISimpleTypeWrapper<int> CargoDescription => GetProp(nameof(CargoDescription), () => new SimpleTypeWrapper<int>());

        [XmlElement("PackageUnit")]
        public virtual ISimpleTypeWrapper<string> PackageUnit => GetProp(nameof(PackageUnit), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Free text held alongside TransportType; this class sets no rule on when it is filled.
        /// </summary>
        [XmlElement("OtherTransportDescription")]
        public virtual ISimpleTypeWrapper<string> OtherTransportDescription => GetProp(nameof(OtherTransportDescription), () => new SimpleTypeWrapper<string>());

        [XmlElement("OtherCargoDescription")]
        public virtual ISimpleTypeWrapper<string> OtherCargoDescription => GetProp(nameof(OtherCargoDescription), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Both dates are nullable, so an order may carry neither, one or both; nothing here checks
        /// that StartDate comes before EndDate.
        /// </summary>
        [XmlElement("StartDate")]
        public virtual ISimpleTypeWrapper<DateTime?> StartDate => GetProp(nameof(StartDate), () => new SimpleTypeWrapper<DateTime?>());

        [XmlElement("EndDate")]
        public virtual ISimpleTypeWrapper<DateTime?> EndDate => GetProp(nameof(EndDate), () => new SimpleTypeWrapper<DateTime?>());

        /// <summary>
        /// Carrier fields are all strings except CarrierTaxIdentifierType, and each is stored as
        /// entered, with no format check in this class.
        /// </summary>
        [XmlElement("CarrierNip")]
        public virtual ISimpleTypeWrapper<string> CarrierNip => GetProp(nameof(CarrierNip), () => new SimpleTypeWrapper<string>());

        [XmlElement("CarrierName")]
        public virtual ISimpleTypeWrapper<string> CarrierName => GetProp(nameof(CarrierName), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// CarrierCountry and CarrierCountryCode are separate strings; nothing here keeps them
        /// consistent.
        /// </summary>
        [XmlElement("CarrierCountry")]
        public virtual ISimpleTypeWrapper<string> CarrierCountry => GetProp(nameof(CarrierCountry), () => new SimpleTypeWrapper<string>());

        [XmlElement("CarrierAddress")]
        public virtual ISimpleTypeWrapper<string> CarrierAddress => GetProp(nameof(CarrierAddress), () => new SimpleTypeWrapper<string>());

        [XmlElement("CarrierGln")]
        public virtual ISimpleTypeWrapper<string> CarrierGln => GetProp(nameof(CarrierGln), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// The only dictionary-typed field of the order: it uses IDictionaryTypeWrapper&lt;int&gt;
        /// and DictionaryTypeWrapper&lt;int&gt; instead of the simple wrapper the other fields use.
        /// </summary>
        [XmlElement("CarrierTaxIdentifierType")]
        public virtual IDictionaryTypeWrapper<int> CarrierTaxIdentifierType => GetProp(nameof(CarrierTaxIdentifierType), () => new DictionaryTypeWrapper<int>());

        [XmlElement("CarrierCountryCode")]
        public virtual ISimpleTypeWrapper<string> CarrierCountryCode => GetProp(nameof(CarrierCountryCode), () => new SimpleTypeWrapper<string>());

        [XmlElement("CarrierOtherTaxIdentifier")]
        public virtual ISimpleTypeWrapper<string> CarrierOtherTaxIdentifier => GetProp(nameof(CarrierOtherTaxIdentifier), () => new SimpleTypeWrapper<string>());

        [XmlElement("CarrierVatEuNumber")]
        public virtual ISimpleTypeWrapper<string> CarrierVatEuNumber => GetProp(nameof(CarrierVatEuNumber), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// The origin, intermediate and delivery addresses each use the same three string fields:
        /// country, first address line and GLN.
        /// </summary>
        [XmlElement("OriginAddressCountry")]
        public virtual ISimpleTypeWrapper<string> OriginAddressCountry => GetProp(nameof(OriginAddressCountry), () => new SimpleTypeWrapper<string>());

        [XmlElement("OriginAddressLine1")]
        public virtual ISimpleTypeWrapper<string> OriginAddressLine1 => GetProp(nameof(OriginAddressLine1), () => new SimpleTypeWrapper<string>());

        [XmlElement("OriginAddressGLN")]
        public virtual ISimpleTypeWrapper<string> OriginAddressGLN => GetProp(nameof(OriginAddressGLN), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Intermediate address, with the same three-field shape as the origin group; its strings
        /// stay null until set.
        /// </summary>
        [XmlElement("IntermediateAddressCountry")]
        public virtual ISimpleTypeWrapper<string> IntermediateAddressCountry => GetProp(nameof(IntermediateAddressCountry), () => new SimpleTypeWrapper<string>());

        [XmlElement("IntermediateAddressLine1")]
        public virtual ISimpleTypeWrapper<string> IntermediateAddressLine1 => GetProp(nameof(IntermediateAddressLine1), () => new SimpleTypeWrapper<string>());

        [XmlElement("IntermediateAddressGLN")]
        public virtual ISimpleTypeWrapper<string> IntermediateAddressGLN => GetProp(nameof(IntermediateAddressGLN), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Delivery address group, the last group of the order, with the same country, line and GLN
        /// fields.
        /// </summary>
        [XmlElement("DeliveryAddressCountry")]
        public virtual ISimpleTypeWrapper<string> DeliveryAddressCountry => GetProp(nameof(DeliveryAddressCountry), () => new SimpleTypeWrapper<string>());

        [XmlElement("DeliveryAddressLine1")]
        public virtual ISimpleTypeWrapper<string> DeliveryAddressLine1 => GetProp(nameof(DeliveryAddressLine1), () => new SimpleTypeWrapper<string>());

        [XmlElement("DeliveryAddressGLN")]
        public virtual ISimpleTypeWrapper<string> DeliveryAddressGLN => GetProp(nameof(DeliveryAddressGLN), () => new SimpleTypeWrapper<string>());
    }
}
