/*
 * Represents one price entry of a product as a bundle of wrapped values, each with its own XML
 * element name: integer product and price-type keys, text type and name, an active flag, double
 * margin, overhead and sale price, a currency and an exchange rate held in dictionary wrappers,
 * text Brutto and a nullable decimal OmnibusPrice. Every member is a get-only virtual property
 * whose body only calls the inherited GetProp, so the class declares no state of its own.
 * PriceTypeLight holds the same twelve values as plain properties.
 */
using System;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Linq.Expressions;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PriceType : ComplexTypeWrapper
    {
        #region ProductId property

        /// <summary>
        /// The lambda passed to GetProp is a factory for a new SimpleTypeWrapper&lt;int&gt;. It
        /// builds nothing until it is invoked, and the property returns whatever GetProp hands
        /// back. Every other property here repeats this pattern with its own wrapper type.
        /// </summary>
        [XmlElement("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId => GetProp(() => new SimpleTypeWrapper<int>());
        #endregion

        #region PriceTypeId property

        [XmlElement("PriceTypeId")]
        public virtual ISimpleTypeWrapper<int> PriceTypeId => GetProp(() => new SimpleTypeWrapper<int>());
        #endregion

        #region Type property

        [XmlElement("Type")]
        public virtual ISimpleTypeWrapper<string> Type => GetProp(() => new SimpleTypeWrapper<string>());
        #endregion

        #region Name property

        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name => GetProp(() => new SimpleTypeWrapper<string>());
        #endregion

        #region IsActive property

        [XmlElement("IsActive")]
        public virtual ISimpleTypeWrapper<bool> IsActive => GetProp(() => new SimpleTypeWrapper<bool>());
        #endregion

        #region Margin property

        [XmlElement("Margin")]
        public virtual ISimpleTypeWrapper<double> Margin => GetProp(() => new SimpleTypeWrapper<double>());
        #endregion

        #region Overhead property

        [XmlElement("Overhead")]
        public virtual ISimpleTypeWrapper<double> Overhead => GetProp(() => new SimpleTypeWrapper<double>());
        #endregion

        #region SalePrice property

        [XmlElement("SalePrice")]
        public virtual ISimpleTypeWrapper<double> SalePrice => GetProp(() => new SimpleTypeWrapper<double>());
        #endregion

        #region Currency property

        /// <summary>
        /// Unlike the simple properties, this factory builds a DictionaryTypeWrapper&lt;string&gt;
        /// from a fixed string literal passed straight to its constructor. The class reads that
        /// literal nowhere else, so it has to be kept exactly as written.
        /// </summary>
        [XmlElement("Currency")]
        public virtual IDictionaryTypeWrapper<string> Currency => GetProp(
			() => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDdXJyZW5jeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXI+SXNBY3RpdmUgZXEgdHJ1ZTwvRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
        #endregion

        #region CurrencyExchange property

        /// <summary>
        /// CurrencyExchange gets its own literal and a double? value type, so unlike Margin,
        /// Overhead and SalePrice it can hold no value at all.
        /// </summary>
        [XmlElement("CurrencyExchange")]
        public virtual IDictionaryTypeWrapper<double?> CurrencyExchange => GetProp(
			() => new DictionaryTypeWrapper<double?>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IkN1cnJlbmN5VmFsdWUiPg0KICA8RmlsdGVycz4NCiAgICA8UmVsYXRlZERhdGFGaWx0ZXIgRGF0YVR5cGU9IlRyYWRlRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0V4Y2hhbmdlUmF0ZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9QcmljZVR5cGUvQ3VycmVuY3kiPlNob3J0Y3V0IGVxIHJlbGF0ZWQuU2hvcnRjdXQgPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5DdXJyZW5jeVZhbHVlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
        #endregion

        #region Brutto property

        [XmlElement("Brutto")]
        public virtual ISimpleTypeWrapper<string> Brutto => GetProp(() => new SimpleTypeWrapper<string>());
        #endregion

        #region OmnibusPrice property

        /// <summary>
        /// OmnibusPrice is the only amount here typed decimal? rather than double, and
        /// PriceTypeLight keeps the same type.
        /// </summary>
        [XmlElement("OmnibusPrice")]
        public virtual ISimpleTypeWrapper<decimal?> OmnibusPrice => GetProp(() => new SimpleTypeWrapper<decimal?>());
        #endregion

    }
}
