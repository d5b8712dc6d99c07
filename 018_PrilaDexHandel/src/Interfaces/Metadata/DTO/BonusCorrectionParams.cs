/*
 * Describes the nineteen parameters of a bonus correction as a ComplexTypeWrapper whose properties
 * each hand back a typed wrapper object rather than a raw value. Every getter calls the base
 * class's GetProp with its own property name as the key string, together with a lambda that builds
 * a fresh wrapper. Plain values use SimpleTypeWrapper, while three lookup fields use
 * DictionaryTypeWrapper constructed with an encoded string argument. The XmlElement attributes
 * give each property an element of the same name when serialized with XmlSerializer.
 * BonusCorrectionParamsLight lists the same names in the same order.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using P = PrilaDex.Common.Metadata.ApplicationLayer.Server.ParameterHelpers;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	/// <summary>
	/// The class declares no fields of its own, so whatever holds the value behind each property is
	/// reached through GetProp in the base class.
	/// </summary>
	public class BonusCorrectionParams : ComplexTypeWrapper
	{
		#region ----- Props -----
		/// <summary>
		/// GetProp is asked for the concrete SimpleTypeWrapper, and the result is exposed through
		/// the ISimpleTypeWrapper interface; every simple property follows this pattern.
		/// </summary>
		[XmlElement("BaseType")]
		public virtual ISimpleTypeWrapper<Int16> BaseType { get { return GetProp<SimpleTypeWrapper<Int16>>("BaseType", () => { return new SimpleTypeWrapper<Int16>(); }); } }
		/// <summary>
		/// Unlike the simple wrappers, this is a DictionaryTypeWrapper whose constructor takes an
		/// encoded string argument. Its String value type matches the String property of the same
		/// name in BonusCorrectionParamsLight.
		/// </summary>
		[XmlElement("DocumentTypeShortcut")]
		public virtual IDictionaryTypeWrapper<String> DocumentTypeShortcut { get { return GetProp<DictionaryTypeWrapper<String>>("DocumentTypeShortcut", () => { return new DictionaryTypeWrapper<String>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTYWxlRG9jdW1lbnRUeXBlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZE9uU2VydmVyIFhQYXRoPSIvQm9udXNDb3JyZWN0aW9uUGFyYW1zL0Jhc2VUeXBlIiBTZXJ2ZXJGaWx0ZXI9IkJhc2VUeXBlIGVxIHJlbGF0ZWQuU2hvcnRjdXQiIC8+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+U2hvcnRjdXQ8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="); }); } }
		/// <summary>
		/// Built the same way as DocumentTypeShortcut, but with its own encoded argument, so each
		/// dictionary property carries a separate definition string.
		/// </summary>
		[XmlElement("DocumentNumerationShortcut")]
		public virtual IDictionaryTypeWrapper<String> DocumentNumerationShortcut { get { return GetProp<DictionaryTypeWrapper<String>>("DocumentNumerationShortcut", () => { return new DictionaryTypeWrapper<String>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPEZpbHRlcj5Jc0FjdGl2ZSBlcSB0cnVlPC9GaWx0ZXI+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdEb2N1bWVudE51bWVyYXRpb25zJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvQm9udXNDb3JyZWN0aW9uUGFyYW1zL0RvY3VtZW50VHlwZVNob3J0Y3V0Ij5Eb2N1bWVudFR5cGVTaG9ydGN1dCBlcSByZWxhdGVkLlNob3J0Y3V0PC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="); }); } }
		/// <summary>
		/// This is the only dictionary property whose value type is Int32 rather than String. The
		/// light row likewise stores it as Int32.
		/// </summary>
		[XmlElement("DiscountKind")]
		public virtual IDictionaryTypeWrapper<Int32> DiscountKind { get { return GetProp<DictionaryTypeWrapper<Int32>>("DiscountKind", () => { return new DictionaryTypeWrapper<Int32>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdEaXNjb3VudEtpbmQnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="); }); } }
		[XmlElement("Discount")]
		public virtual ISimpleTypeWrapper<Decimal> Discount { get { return GetProp<SimpleTypeWrapper<Decimal>>("Discount", () => { return new SimpleTypeWrapper<Decimal>(); }); } }
		[XmlElement("CorrectionPeriodFrom")]
		public virtual ISimpleTypeWrapper<DateTime> CorrectionPeriodFrom { get { return GetProp<SimpleTypeWrapper<DateTime>>("CorrectionPeriodFrom", () => { return new SimpleTypeWrapper<DateTime>(); }); } }
		[XmlElement("CorrectionPeriodTo")]
		public virtual ISimpleTypeWrapper<DateTime> CorrectionPeriodTo { get { return GetProp<SimpleTypeWrapper<DateTime>>("CorrectionPeriodTo", () => { return new SimpleTypeWrapper<DateTime>(); }); } }
		[XmlElement("CorrectionCause")]
		public virtual ISimpleTypeWrapper<String> CorrectionCause { get { return GetProp<SimpleTypeWrapper<String>>("CorrectionCause", () => { return new SimpleTypeWrapper<String>(); }); } }
		[XmlElement("ShowJpkError")]
		public virtual ISimpleTypeWrapper<Boolean> ShowJpkError { get { return GetProp<SimpleTypeWrapper<Boolean>>("ShowJpkError", () => { return new SimpleTypeWrapper<Boolean>(); }); } }
		/// <summary>
		/// ContractorId is the only nullable value in the set, so an absent contractor can be held
		/// as null instead of zero.
		/// </summary>
		[XmlElement("ContractorId")]
		public virtual ISimpleTypeWrapper<Nullable<Int32>> ContractorId { get { return GetProp<SimpleTypeWrapper<Nullable<Int32>>>("ContractorId", () => { return new SimpleTypeWrapper<Nullable<Int32>>(); }); } }
		[XmlElement("ContractorName")]
		public virtual ISimpleTypeWrapper<String> ContractorName { get { return GetProp<SimpleTypeWrapper<String>>("ContractorName", () => { return new SimpleTypeWrapper<String>(); }); } }
		[XmlElement("Currency")]
		public virtual ISimpleTypeWrapper<String> Currency { get { return GetProp<SimpleTypeWrapper<String>>("Currency", () => { return new SimpleTypeWrapper<String>(); }); } }
		/// <summary>
		/// The three Before values and the three later ones are independent Decimal wrappers.
		/// Nothing in this class computes any of them from the others.
		/// </summary>
		[XmlElement("ValueBefore")]
		public virtual ISimpleTypeWrapper<Decimal> ValueBefore { get { return GetProp<SimpleTypeWrapper<Decimal>>("ValueBefore", () => { return new SimpleTypeWrapper<Decimal>(); }); } }
		[XmlElement("ValueVatBefore")]
		public virtual ISimpleTypeWrapper<Decimal> ValueVatBefore { get { return GetProp<SimpleTypeWrapper<Decimal>>("ValueVatBefore", () => { return new SimpleTypeWrapper<Decimal>(); }); } }
		[XmlElement("ValueGrossBefore")]
		public virtual ISimpleTypeWrapper<Decimal> ValueGrossBefore { get { return GetProp<SimpleTypeWrapper<Decimal>>("ValueGrossBefore", () => { return new SimpleTypeWrapper<Decimal>(); }); } }
		[XmlElement("Value")]
		public virtual ISimpleTypeWrapper<Decimal> Value { get { return GetProp<SimpleTypeWrapper<Decimal>>("Value", () => { return new SimpleTypeWrapper<Decimal>(); }); } }
		[XmlElement("ValueVat")]
		public virtual ISimpleTypeWrapper<Decimal> ValueVat { get { return GetProp<SimpleTypeWrapper<Decimal>>("ValueVat", () => { return new SimpleTypeWrapper<Decimal>(); }); } }
		[XmlElement("ValueGross")]
		public virtual ISimpleTypeWrapper<Decimal> ValueGross { get { return GetProp<SimpleTypeWrapper<Decimal>>("ValueGross", () => { return new SimpleTypeWrapper<Decimal>(); }); } }
		/// <summary>
		/// This is the last of the nineteen properties and matches the last entry in
		/// BonusCorrectionParamsLight.LocalProps.
		/// </summary>
		[XmlElement("ExchangeRate")]
		public virtual ISimpleTypeWrapper<Decimal> ExchangeRate { get { return GetProp<SimpleTypeWrapper<Decimal>>("ExchangeRate", () => { return new SimpleTypeWrapper<Decimal>(); }); } }
		#endregion
	}
}
