/*
 * Describes a logistic field as wrapper-typed properties: ids and names for a unit type and for
 * the field, a double value, and a unit backed by a dictionary wrapper. Every getter calls GetProp
 * with the same string used in its XmlElement attribute, plus a factory delegate for an empty
 * wrapper. This keeps the lookup key and the serialized element name equal.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class LogisticField : ComplexTypeWrapper
	{
		
		[System.Xml.Serialization.XmlElement("Id")]
		public virtual ISimpleTypeWrapper<int> Id { get { return GetProp<SimpleTypeWrapper<int>>("Id", () => new SimpleTypeWrapper<int>()); } }
		
		[System.Xml.Serialization.XmlElement("UnitTypeGuid")]
		public virtual ISimpleTypeWrapper<string> UnitTypeGuid { get { return GetProp<SimpleTypeWrapper<string>>("UnitTypeGuid", () => new SimpleTypeWrapper<string>()); } }
		
		[System.Xml.Serialization.XmlElement("UnitTypeName")]
		public virtual ISimpleTypeWrapper<string> UnitTypeName { get { return GetProp<SimpleTypeWrapper<string>>("UnitTypeName", () => new SimpleTypeWrapper<string>()); } }
		
		[System.Xml.Serialization.XmlElement("LogisticFieldGuid")]
		public virtual ISimpleTypeWrapper<string> LogisticFieldGuid { get { return GetProp<SimpleTypeWrapper<string>>("LogisticFieldGuid", () => new SimpleTypeWrapper<string>()); } }
		
		[System.Xml.Serialization.XmlElement("LogisticFieldName")]
		public virtual ISimpleTypeWrapper<string> LogisticFieldName { get { return GetProp<SimpleTypeWrapper<string>>("LogisticFieldName", () => new SimpleTypeWrapper<string>()); } }
		
		[System.Xml.Serialization.XmlElement("Value")]
		public virtual ISimpleTypeWrapper<double> Value { get { return GetProp<SimpleTypeWrapper<double>>("Value", () => new SimpleTypeWrapper<double>()); } }
		
		/// <summary>
		/// The Unit factory passes DictionaryTypeWrapper a fixed encoded string, built through a
		/// StringBuilder inside an immediately invoked lambda. The text is opaque here and serves
		/// only as the constructor argument. Because it sits inside the factory, it is built only
		/// when GetProp runs the delegate.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Unit")]
		public virtual IDictionaryTypeWrapper<string> Unit { get { return GetProp<DictionaryTypeWrapper<string>>("Unit", () => new DictionaryTypeWrapper<string>(((System.Func<string>)(() => {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0plZG5vc3RraSBtaWFyeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+");
			return sb.ToString();
		}))())); } }

	}
}
