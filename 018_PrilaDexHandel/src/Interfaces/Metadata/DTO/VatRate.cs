/*
 * VAT data in two shapes. VatRate holds a rate code and Value, VAT and gross amounts, each with a
 * PLN counterpart, plus a manual-change flag, all in typed wrappers marked for XML serialization.
 * VatRateLight carries the same nine fields as plain values and lists their names in Props.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class VatRate : ComplexTypeWrapper
	{
		/// <summary>
		/// Overrides the inherited member so this type reports the fixed name VAT.
		/// </summary>
		public override string NotificationDataName => "VAT";
		/// <summary>
		/// Every wrapper is requested from GetProp under the property's nameof name with a factory
		/// for an empty wrapper. The XmlElement attribute uses the same name, so a rename changes
		/// both the lookup key and the element name.
		/// </summary>
		[XmlElement(nameof(Id))]
		public virtual ISimpleTypeWrapper<int> Id => GetProp<SimpleTypeWrapper<int>>(nameof(Id), () => new SimpleTypeWrapper<int>());
		[XmlElement(nameof(Code))]
		public virtual ISimpleTypeWrapper<string> Code => GetProp<SimpleTypeWrapper<string>>(nameof(Code), () => new SimpleTypeWrapper<string>());
		[XmlElement(nameof(Value))]
		public virtual ISimpleTypeWrapper<decimal> Value => GetProp<SimpleTypeWrapper<decimal>>(nameof(Value), () => new SimpleTypeWrapper<decimal>());
		[XmlElement(nameof(ValuePLN))]
		public virtual ISimpleTypeWrapper<decimal> ValuePLN => GetProp<SimpleTypeWrapper<decimal>>(nameof(ValuePLN), () => new SimpleTypeWrapper<decimal>());
		[XmlElement(nameof(ValueVat))]
		public virtual ISimpleTypeWrapper<decimal> ValueVat => GetProp<SimpleTypeWrapper<decimal>>(nameof(ValueVat), () => new SimpleTypeWrapper<decimal>());
		[XmlElement(nameof(ValueVatPLN))]
		public virtual ISimpleTypeWrapper<decimal> ValueVatPLN => GetProp<SimpleTypeWrapper<decimal>>(nameof(ValueVatPLN), () => new SimpleTypeWrapper<decimal>());
		[XmlElement(nameof(ValueGross))]
		public virtual ISimpleTypeWrapper<decimal> ValueGross => GetProp<SimpleTypeWrapper<decimal>>(nameof(ValueGross), () => new SimpleTypeWrapper<decimal>());
		[XmlElement(nameof(ValueGrossPLN))]
		public virtual ISimpleTypeWrapper<decimal> ValueGrossPLN => GetProp<SimpleTypeWrapper<decimal>>(nameof(ValueGrossPLN), () => new SimpleTypeWrapper<decimal>());
		[XmlElement(nameof(IsVatModifiedManually))]
		public virtual ISimpleTypeWrapper<bool> IsVatModifiedManually => GetProp<SimpleTypeWrapper<bool>>(nameof(IsVatModifiedManually), () => new SimpleTypeWrapper<bool>());
	}

	public class VatRateLight : LightDataRow
	{
		public int Id { get; set; }
		public string Code { get; set; }
		/// <summary>
		/// Plain decimals with the same names and types as the values inside the matching VatRate
		/// wrappers.
		/// </summary>
		public decimal Value { get; set; }
		public decimal ValuePLN { get; set; }
		public decimal ValueVat { get; set; }
		public decimal ValueVatPLN { get; set; }
		public decimal ValueGross { get; set; }
		public decimal ValueGrossPLN { get; set; }
		public bool IsVatModifiedManually { get; set; }
		public static string[] Props => LocalProps;
		/// <summary>
		/// Lists all nine instance properties by nameof in declaration order. Props returns this
		/// array directly and does not merge it with a base list.
		/// </summary>
		protected static readonly string[] LocalProps = { nameof(Id), nameof(Code), nameof(Value), nameof(ValuePLN), nameof(ValueVat), nameof(ValueVatPLN), nameof(ValueGross), nameof(ValueGrossPLN), nameof(IsVatModifiedManually) };
	}
}
