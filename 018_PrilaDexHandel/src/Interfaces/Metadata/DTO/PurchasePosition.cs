/*
 * Describes a purchase document position as a set of wrapped properties, each serialized under an
 * XML element with the same name as the property. Every getter passes GetProp a name and a factory
 * lambda; the lambda builds either a SimpleTypeWrapper for a plain value or a
 * DictionaryTypeWrapper, given an encoded string argument, for a value picked from a lookup. Five
 * properties override PurchaseBasePosition members using the same pattern, and the rest are added
 * here as virtual. An explicit conversion builds this full form from a PurchasePositionLight.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PurchasePosition : PurchaseBasePosition
    {
        /// <summary>
        /// The same text is used for the XmlElement name, the GetProp key and the property name, as
        /// in every property here; keep all three in step when renaming or adding a property.
        /// </summary>
        [XmlElement("ForeignCode")]
        public virtual IDictionaryTypeWrapper<string> ForeignCode => GetProp(
            "ForeignCode", () => new DictionaryTypeWrapper<string>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdGb3JlaWduQ29kZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGRPblNlcnZlciBYUGF0aD0iLy4uLy4uL0NvbnRyYWN0b3JJZCIgU2VydmVyRmlsdGVyPSJDb250cmFjdG9ySWQgZXEgcmVsYXRlZC5JZCIgLz4NCiAgICA8RmlsdGVyPklzQWN0aXZlIGVxIHRydWU8L0ZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));

        /// <summary>
        /// Plain decimal wrapper with no lookup string, unlike the dictionary-backed properties.
        /// ExchangeRate is a separate decimal property further down.
        /// </summary>
        [XmlElement("CostPLN")]
        public virtual ISimpleTypeWrapper<decimal> CostPLN => GetProp(
            "CostPLN", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Plain bool wrapper, so the value is not chosen from a lookup.
        /// </summary>
        [XmlElement("Vat50")]
        public virtual ISimpleTypeWrapper<bool> Vat50 => GetProp(
            "Vat50", () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// Overrides the base AccountingPattern with a string-keyed dictionary wrapper; the lambda
        /// only runs when GetProp invokes it.
        /// </summary>
        [XmlElement("AccountingPattern")]
        public override IDictionaryTypeWrapper<string> AccountingPattern => GetProp(
            "AccountingPattern", () => new DictionaryTypeWrapper<string>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQdXJjaGFzZUFjY291bnRpbmdQYXR0ZXJuJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlcj5Jc0FjdGl2ZSBlcSB0cnVlPC9GaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));

        /// <summary>
        /// Overrides the base member with an int-keyed dictionary wrapper, so a value is always
        /// expected here, unlike DueRegister below.
        /// </summary>
        [XmlElement("VatRegister")]
        public override IDictionaryTypeWrapper<int> VatRegister => GetProp(
            "VatRegister", () => new DictionaryTypeWrapper<int>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQdXJjaGFzZVZhdFJlZ2lzdGVyc1dpdGhSYXRlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL1RyYWRlQmFzZVBvc2l0aW9uL1ZhdFJhdGVJZCI+RGljdGlvbmFyeUlkIGVxIHJlbGF0ZWQuSWQ8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));

        /// <summary>
        /// Wraps int? rather than int, so the position may hold no due register at all;
        /// PurchasePositionLight.DueRegister is int? as well, keeping both forms able to carry that
        /// empty value.
        /// </summary>
        [XmlElement("DueRegister")]
        public virtual IDictionaryTypeWrapper<int?> DueRegister => GetProp(
            "DueRegister", () => new DictionaryTypeWrapper<int?>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdWYXRSZWdpc3RlcnNXaXRoUmF0ZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9UcmFkZUJhc2VQb3NpdGlvbi9WYXRSYXRlSWQiPkRpY3Rpb25hcnlJZCBlcSByZWxhdGVkLklkPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));

        /// <summary>
        /// The override keeps a plain int wrapper with no lookup string.
        /// </summary>
        [XmlElement("ProductId")]
        public override ISimpleTypeWrapper<int> ProductId => GetProp(
            "ProductId", () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// InventoryValueSum and InventoryQuantity are independent decimal wrappers; nothing in
        /// this class derives one from the other.
        /// </summary>
        [XmlElement("InventoryValueSum")]
        public virtual ISimpleTypeWrapper<decimal> InventoryValueSum => GetProp(
            "InventoryValueSum", () => new SimpleTypeWrapper<decimal>());

        [XmlElement("InventoryQuantity")]
        public virtual ISimpleTypeWrapper<decimal> InventoryQuantity => GetProp(
            "InventoryQuantity", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Overrides the base unit with a string-keyed dictionary wrapper given its own encoded
        /// argument.
        /// </summary>
        [XmlElement("UnitOfMeasurement")]
        public override IDictionaryTypeWrapper<string> UnitOfMeasurement => GetProp(
            "UnitOfMeasurement", () => new DictionaryTypeWrapper<string>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdVbml0c09mTWVhc3VyZSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZE9uU2VydmVyIFhQYXRoPSIvQmFzZVBvc2l0aW9uL1Byb2R1Y3RJZCIgU2VydmVyRmlsdGVyPSJQcm9kdWN0SWQgZXEgcmVsYXRlZC5JZCIgLz4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));

        /// <summary>
        /// Overrides the base VatRateId with an int-keyed dictionary wrapper, built the same way as
        /// VatRegister.
        /// </summary>
        [XmlElement("VatRateId")]
        public override IDictionaryTypeWrapper<int> VatRateId => GetProp(
            "VatRateId", () => new DictionaryTypeWrapper<int>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdWYXRSYXRlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9CYXNlVHlwZSI+cmVsYXRlZC5WYWx1ZSBuZSA5NyBvciBJc05wIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9CYXNlVHlwZSI+cmVsYXRlZC5WYWx1ZSBuZSA5OCBvciBJc05wIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9CYXNlVHlwZSI+cmVsYXRlZC5WYWx1ZSBuZSA5OSBvciBJc1JSIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9CYXNlVHlwZSI+cmVsYXRlZC5WYWx1ZSBuZSAxMDAgb3IgSXNSUiBlcSB0cnVlPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));

        [XmlElement("ExchangeRate")]
        public virtual ISimpleTypeWrapper<decimal> ExchangeRate => GetProp(
            "ExchangeRate", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Needs an explicit (PurchasePosition) cast. The result comes from GetXSourceRow on the
        /// light object, typed to this class, rather than from copying the light object's flat
        /// properties one by one.
        /// </summary>
        public static explicit operator PurchasePosition(PurchasePositionLight purchasePositionLight)
        {
            return purchasePositionLight.GetXSourceRow<PurchasePosition>();
        }
    }
}
