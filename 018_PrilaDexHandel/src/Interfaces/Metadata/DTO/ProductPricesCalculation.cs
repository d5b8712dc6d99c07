/*
 * Models one product's price calculation as wrapped properties that are read and written through
 * the ComplexTypeWrapper base, with XmlElement attributes naming each element for XmlSerializer.
 * Every getter forwards to base.GetProp with its own name as key and a lambda that builds an empty
 * wrapper, so this class holds no fields and all state sits behind the base. The data forms a
 * suggested price group, a matching current price group, and product, VAT and document details.
 * Lookup values use DictionaryTypeWrapper built from an encoded relation string, and lists use
 * CollectionTypeWrapper of PriceType.
 */
using System;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using System.Xml.Serialization;
using PrilaDex.Common.Wpf;
using System.Xml;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO {
	/// <summary>
	/// Each property is virtual and typed by its wrapper interface, while GetProp is called with
	/// the concrete wrapper class, so a derived class can override any getter and still expose the
	/// same interface to callers.
	/// </summary>
	public class ProductPricesCalculation : ComplexTypeWrapper {
        #region Props

        /// <summary>
        /// The GetProp key matches the XmlElement name on every property here, so keep both in step
        /// when renaming. ProductId is the only property whose flag arguments read true, false,
        /// false, false, false; every other property passes false, false, true, false, false. The
        /// meaning of those flags is set by GetProp in the base.
        /// </summary>
        [XmlElement("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId { get { return base.GetProp<SimpleTypeWrapper<int>>("ProductId", () => new SimpleTypeWrapper<int>(), true, false, false, false, false); } }

        [XmlElement("Shortcut")]
        public virtual ISimpleTypeWrapper<string> Shortcut { get { return base.GetProp<SimpleTypeWrapper<string>>("Shortcut", () => new SimpleTypeWrapper<string>(), false, false, true, false, false); } }

        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name { get { return base.GetProp<SimpleTypeWrapper<string>>("Name", () => new SimpleTypeWrapper<string>(), false, false, true, false, false); } }

        [XmlElement("UnitOfMeasurment")]
        public virtual ISimpleTypeWrapper<string> UnitOfMeasurment { get { return base.GetProp<SimpleTypeWrapper<string>>("UnitOfMeasurment", () => new SimpleTypeWrapper<string>(), false, false, true, false, false); } }

        /// <summary>
        /// DictionaryTypeWrapper receives an encoded relation string in its constructor; this class
        /// only passes it through, and the wrapper interprets it. VatRateId, SuggestedPriceRounding
        /// and SuggestedSalePriceTranslation hold integer keys through
        /// DictionaryTypeWrapper&lt;int&gt;.
        /// </summary>
        [XmlElement("VatRateId")]
        public virtual IDictionaryTypeWrapper<int> VatRateId { get { return base.GetProp<DictionaryTypeWrapper<int>>("VatRateId", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdWYXRSYXRlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"), false, false, true, false, false); } }

        /// <summary>
        /// VatRate is a plain string wrapper stored beside VatRateId; nothing in this class links
        /// or syncs the two values.
        /// </summary>
        [XmlElement("VatRate")]
        public virtual ISimpleTypeWrapper<string> VatRate { get { return base.GetProp<SimpleTypeWrapper<string>>("VatRate", () => new SimpleTypeWrapper<string>(), false, false, true, false, false); } }

        [XmlElement("SuggestedBuyPrice")]
        public virtual ISimpleTypeWrapper<double> SuggestedBuyPrice { get { return base.GetProp<SimpleTypeWrapper<double>>("SuggestedBuyPrice", () => new SimpleTypeWrapper<double>(), false, false, true, false, false); } }

        [XmlElement("SuggestedBuyDate")]
        public virtual ISimpleTypeWrapper<DateTime> SuggestedBuyDate { get { return base.GetProp<SimpleTypeWrapper<DateTime>>("SuggestedBuyDate", () => new SimpleTypeWrapper<DateTime>(), false, false, true, false, false); } }

        [XmlElement("CreationDate")]
        public virtual ISimpleTypeWrapper<DateTime> CreationDate { get { return base.GetProp<SimpleTypeWrapper<DateTime>>("CreationDate", () => new SimpleTypeWrapper<DateTime>(), false, false, true, false, false); } }

        [XmlElement("SuggestedBasePriceNetto")]
        public virtual ISimpleTypeWrapper<double> SuggestedBasePriceNetto { get { return base.GetProp<SimpleTypeWrapper<double>>("SuggestedBasePriceNetto", () => new SimpleTypeWrapper<double>(), false, false, true, false, false); } }

        /// <summary>
        /// SuggestedBasePriceCurrency and BasePriceCurrency pass the same encoded relation string
        /// and both hold the currency as a string, so the two lookups are configured identically.
        /// </summary>
        [XmlElement("SuggestedBasePriceCurrency")]
        public virtual IDictionaryTypeWrapper<string> SuggestedBasePriceCurrency { get { return base.GetProp<DictionaryTypeWrapper<string>>("SuggestedBasePriceCurrency", () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDdXJyZW5jeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"), false, false, true, false, false); } }

        /// <summary>
        /// The exchange rate is typed double?, so a rate can be absent rather than zero.
        /// BasePriceExchange passes this same relation string character for character.
        /// </summary>
        [XmlElement("SuggestedBasePriceExchange")]
        public virtual IDictionaryTypeWrapper<double?> SuggestedBasePriceExchange { get { return base.GetProp<DictionaryTypeWrapper<double?>>("SuggestedBasePriceExchange", () => new DictionaryTypeWrapper<double?>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IkN1cnJlbmN5VmFsdWUiPg0KICA8RmlsdGVycz4NCiAgICA8UmVsYXRlZERhdGFGaWx0ZXIgRGF0YVR5cGU9IlRyYWRlRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0V4Y2hhbmdlUmF0ZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9Qcm9kdWN0UHJpY2VzQ2FsY3VsYXRpb24vU3VnZ2VzdGVkQmFzZVByaWNlQ3VycmVuY3kiPlNob3J0Y3V0IGVxIHJlbGF0ZWQuU2hvcnRjdXQgPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5DdXJyZW5jeVZhbHVlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"), false, false, true, false, false); } }

        [XmlElement("SuggestedPriceRounding")]
        public virtual IDictionaryTypeWrapper<int> SuggestedPriceRounding { get { return base.GetProp<DictionaryTypeWrapper<int>>("SuggestedPriceRounding", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQcmljZVJvdW5kaW5ncyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"), false, false, true, false, false); } }

        [XmlElement("SuggestedSalePriceTranslation")]
        public virtual IDictionaryTypeWrapper<int> SuggestedSalePriceTranslation { get { return base.GetProp<DictionaryTypeWrapper<int>>("SuggestedSalePriceTranslation", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTYWxlUHJpY2VUcmFuc2xhdGlvbnMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="), false, false, true, false, false); } }

        /// <summary>
        /// Collections use the GetProp overload that also takes the item element name and item
        /// type; both match the XmlArrayItem attribute, PriceType, so serialized items and the
        /// wrapper's item type agree.
        /// </summary>
        [XmlElement("SuggestedPriceTypes"), XmlArrayItem("PriceType", typeof(PriceType))]
        public virtual ICollectionTypeWrapper SuggestedPriceTypes { get { return base.GetProp<CollectionTypeWrapper>("SuggestedPriceTypes", "PriceType", typeof(PriceType), () => new CollectionTypeWrapper(), false, false, true, false, false); } }

        /// <summary>
        /// From here down, the current price fields mirror the suggested group above, except that
        /// there is no sale price translation counterpart and rounding is held as a string.
        /// </summary>
        [XmlElement("BuyPrice")]
        public virtual ISimpleTypeWrapper<double> BuyPrice { get { return base.GetProp<SimpleTypeWrapper<double>>("BuyPrice", () => new SimpleTypeWrapper<double>(), false, false, true, false, false); } }

        [XmlElement("PurchaseDate")]
        public virtual ISimpleTypeWrapper<DateTime> PurchaseDate { get { return base.GetProp<SimpleTypeWrapper<DateTime>>("PurchaseDate", () => new SimpleTypeWrapper<DateTime>(), false, false, true, false, false); } }

        [XmlElement("BasePriceNetto")]
        public virtual ISimpleTypeWrapper<double> BasePriceNetto { get { return base.GetProp<SimpleTypeWrapper<double>>("BasePriceNetto", () => new SimpleTypeWrapper<double>(), false, false, true, false, false); } }

        [XmlElement("BasePriceCurrency")]
        public virtual IDictionaryTypeWrapper<string> BasePriceCurrency { get { return base.GetProp<DictionaryTypeWrapper<string>>("BasePriceCurrency", () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDdXJyZW5jeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"), false, false, true, false, false); } }

        /// <summary>
        /// Takes the same encoded relation string as SuggestedBasePriceExchange and likewise holds
        /// a nullable double.
        /// </summary>
        [XmlElement("BasePriceExchange")]
        public virtual IDictionaryTypeWrapper<double?> BasePriceExchange { get { return base.GetProp<DictionaryTypeWrapper<double?>>("BasePriceExchange", () => new DictionaryTypeWrapper<double?>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IkN1cnJlbmN5VmFsdWUiPg0KICA8RmlsdGVycz4NCiAgICA8UmVsYXRlZERhdGFGaWx0ZXIgRGF0YVR5cGU9IlRyYWRlRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0V4Y2hhbmdlUmF0ZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9Qcm9kdWN0UHJpY2VzQ2FsY3VsYXRpb24vU3VnZ2VzdGVkQmFzZVByaWNlQ3VycmVuY3kiPlNob3J0Y3V0IGVxIHJlbGF0ZWQuU2hvcnRjdXQgPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5DdXJyZW5jeVZhbHVlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"), false, false, true, false, false); } }

        /// <summary>
        /// PriceRounding passes the same relation string as SuggestedPriceRounding but is typed
        /// DictionaryTypeWrapper&lt;string&gt; instead of &lt;int&gt;, so the two values are not
        /// directly interchangeable as typed.
        /// </summary>
        [XmlElement("PriceRounding")]
        public virtual IDictionaryTypeWrapper<string> PriceRounding { get { return base.GetProp<DictionaryTypeWrapper<string>>("PriceRounding", () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQcmljZVJvdW5kaW5ncyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"), false, false, true, false, false); } }

        [XmlElement("BaseType")]
        public virtual ISimpleTypeWrapper<short> BaseType { get { return base.GetProp<SimpleTypeWrapper<short>>("BaseType", () => new SimpleTypeWrapper<short>(), false, false, true, false, false); } }

        [XmlElement("DocumentTypeShortcut")]
        public virtual ISimpleTypeWrapper<string> DocumentTypeShortcut { get { return base.GetProp<SimpleTypeWrapper<string>>("DocumentTypeShortcut", () => new SimpleTypeWrapper<string>(), false, false, true, false, false); } }

        /// <summary>
        /// OperationDate is the only nullable date in this class, so an unset operation date can be
        /// told apart from DateTime.MinValue; the buy, creation and purchase dates always carry a
        /// DateTime.
        /// </summary>
        [XmlElement("OperationDate")]
        public virtual ISimpleTypeWrapper<DateTime?> OperationDate { get { return base.GetProp<SimpleTypeWrapper<DateTime?>>("OperationDate", () => new SimpleTypeWrapper<DateTime?>(), false, false, true, false, false); } }

        /// <summary>
        /// PriceTypes and SuggestedPriceTypes use separate keys and separate factories, each
        /// creating its own empty CollectionTypeWrapper.
        /// </summary>
        [XmlElement("PriceTypes"), XmlArrayItem("PriceType", typeof(PriceType))]
        public virtual ICollectionTypeWrapper PriceTypes { get { return base.GetProp<CollectionTypeWrapper>("PriceTypes", "PriceType", typeof(PriceType), () => new CollectionTypeWrapper(), false, false, true, false, false); } }
		#endregion
	}
}
