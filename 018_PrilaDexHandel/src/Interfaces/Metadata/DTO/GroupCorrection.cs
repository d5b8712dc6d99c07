/*
 * Describes a group correction as an XML-mapped wrapper with six properties: five dictionary
 * references typed on int, and a plain decimal Discount. Each getter asks the inherited GetProp
 * for its value under a string key equal to its XML element name. It passes a lambda that builds
 * the matching wrapper type. No property has a setter, so callers read and change values through
 * the returned wrapper objects.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// GetProp comes from ComplexTypeWrapper, and every property below goes through it instead of
    /// keeping a field of its own.
    /// </summary>
    public class GroupCorrection : ComplexTypeWrapper
    {
        
        #region Atrybuty Xml

        [XmlElement("CorrectionType")]
        public virtual IDictionaryTypeWrapper<int> CorrectionType
        {
            get
            {
                // The key "CorrectionType" matches the XmlElement name and the property name. The
                // string passed to the constructor is the only thing that tells this reference
                // apart from the other dictionary properties.
                return this.GetProp<DictionaryTypeWrapper<int>>(
                    "CorrectionType",
                    () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDb3JyZWN0aW9uVHlwZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
            }
        }

        [XmlElement("ProductId")]
        public virtual IDictionaryTypeWrapper<int> ProductId
        {
            get
            {
                // The getter builds the concrete DictionaryTypeWrapper<int>, which the property's
                // declared type exposes as IDictionaryTypeWrapper<int>.
                return this.GetProp<DictionaryTypeWrapper<int>>(
                    "ProductId",
                    () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1Byb2R1Y3RzVXNlZERpY3Rpb25hcnknPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
            }
        }

        [XmlElement("DocumentId")]
        public virtual IDictionaryTypeWrapper<int> DocumentId
        {
            get
            {
                // Follows the same int-typed dictionary pattern as ProductId; only the key and the
                // constructor string differ.
                return this.GetProp<DictionaryTypeWrapper<int>>(
                    "DocumentId",
                    () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0RvY3VtZW50c1VzZWREaWN0aW9uYXJ5JzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
            }
        }

        [XmlElement("DiscountKind")]
        public virtual IDictionaryTypeWrapper<int> DiscountKind
        {
            get
            {
                // DiscountKind is typed on int like the others; its key again mirrors the
                // XmlElement name.
                return this.GetProp<DictionaryTypeWrapper<int>>(
                    "DiscountKind",
                    () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdEaXNjb3VudEtpbmQnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
            }
        }

        [XmlElement("VatRateId")]
        public virtual IDictionaryTypeWrapper<int> VatRateId
        {
            get
            {
                // VatRateId follows the same pattern, with its own key and constructor string.
                return this.GetProp<DictionaryTypeWrapper<int>>(
                    "VatRateId",
                    () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1ZhdFJhdGVzVXNlZERpY3Rpb25hcnknPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
            }
        }

        [XmlElement("Discount")]
        public virtual ISimpleTypeWrapper<decimal> Discount
        {
            get
            {
                // Unlike the five dictionary properties, Discount is built with a parameterless
                // SimpleTypeWrapper<decimal>, so its factory takes no string argument.
                return this.GetProp<SimpleTypeWrapper<decimal>>(
                    "Discount",
                    () => new SimpleTypeWrapper<decimal>());
            }
        }

        #endregion
    }
}
