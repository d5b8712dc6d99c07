/*
 * Two shapes of a unit-of-measure record. UnitOfMeasure holds each of its six fields in a typed
 * wrapper fetched through the inherited GetProp and marked for XML serialization.
 * UnitOfMeasureLight holds the same six fields as plain properties and lists their names in Props.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class UnitOfMeasure : ComplexTypeWrapper
	{
		/// <summary>
		/// Each getter passes its own name, taken with nameof, and a factory that builds an empty
		/// wrapper. The XmlElement name also comes from nameof, so element names follow any rename
		/// of the property.
		/// </summary>
		[XmlElement(nameof(Id))]
		public virtual ISimpleTypeWrapper<int> Id => GetProp<SimpleTypeWrapper<int>>(nameof(Id), () => new SimpleTypeWrapper<int>());
		[XmlElement(nameof(Name))]
		public virtual ISimpleTypeWrapper<string> Name => GetProp<SimpleTypeWrapper<string>>(nameof(Name), () => new SimpleTypeWrapper<string>());
		[XmlElement(nameof(UnitId))]
		public virtual ISimpleTypeWrapper<string> UnitId => GetProp<SimpleTypeWrapper<string>>(nameof(UnitId), () => new SimpleTypeWrapper<string>());
		/// <summary>
		/// Unlike its siblings, Unit is a dictionary wrapper over string values. Its factory passes
		/// a fixed encoded string to the constructor instead of building an empty wrapper.
		/// </summary>
		[XmlElement(nameof(Unit))]
		public virtual IDictionaryTypeWrapper<string> Unit => GetProp<DictionaryTypeWrapper<string>>(nameof(Unit), () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0plZG5vc3RraSBtaWFyeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
		[XmlElement(nameof(Multiplier))]
		public virtual ISimpleTypeWrapper<double> Multiplier => GetProp<SimpleTypeWrapper<double>>(nameof(Multiplier), () => new SimpleTypeWrapper<double>());
		[XmlElement(nameof(IsDefault))]
		public virtual ISimpleTypeWrapper<bool> IsDefault => GetProp<SimpleTypeWrapper<bool>>(nameof(IsDefault), () => new SimpleTypeWrapper<bool>());
	}

	public class UnitOfMeasureLight : LightDataRow
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string UnitId { get; set; }
		public string Unit { get; set; }
		public double Multiplier { get; set; }
		public bool IsDefault { get; set; }
		public static string[] Props => LocalProps;
		/// <summary>
		/// Built with nameof, so the list stays in step with renamed properties. Props returns this
		/// same array instance, so a caller that writes into it changes it for every later reader.
		/// </summary>
		protected static readonly string[] LocalProps = { nameof(Id), nameof(Name), nameof(UnitId), nameof(Unit), nameof(Multiplier), nameof(IsDefault) };
	}
}
