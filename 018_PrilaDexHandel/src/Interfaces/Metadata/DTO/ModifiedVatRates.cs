/*
 * Describes VAT-rate overrides in two forms. One is a wrapper type whose properties GetProp
 * resolves by name and XmlSerializer maps to elements. The other is a plain row with the same
 * three flags and a list of per-rate entries. String keys, element names and Props entries all
 * reuse each property's name, so a rename must touch all of them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class ModifiedVatRates : ComplexTypeWrapper
	{
		[XmlElement("IsVatModified")]
		public virtual ISimpleTypeWrapper<bool> IsVatModified {  get { return GetProp("IsVatModified", () => new SimpleTypeWrapper<bool>()); } }

		[XmlElement("IsGrossPrice")]
		public virtual ISimpleTypeWrapper<bool> IsGrossPrice { get { return GetProp("IsGrossPrice", () => new SimpleTypeWrapper<bool>()); } }

		[XmlElement("IsCurrency")]
		public virtual ISimpleTypeWrapper<bool> IsCurrency { get { return GetProp("IsCurrency", () => new SimpleTypeWrapper<bool>()); } }

		/// <summary>
		/// This GetProp overload also receives the item element name and item type, matching the
		/// XmlArrayItem attribute.
		/// </summary>
		[XmlElement("VatRates"), XmlArrayItem("ModifiedVatRate", typeof(ModifiedVatRate))]
		public virtual ICollectionTypeWrapper VatRates { get { return GetProp("VatRates", "ModifiedVatRate", typeof(ModifiedVatRate), () => new CollectionTypeWrapper()); } }
	}

	public class ModifiedVatRatesLight : LightDataRow
	{
		public bool IsVatModified { get; set; }
		public bool IsGrossPrice { get; set; }
		public bool IsCurrency { get; set; }

		public List<ModifiedVatRateLight> VatRates { get; set; }

		/// <summary>
		/// Only the three flags are listed; VatRates is not.
		/// </summary>
		protected static readonly string[] LocalProps = { "IsVatModified", "IsGrossPrice", "IsCurrency" };
		public static string[] Props { get { return LocalProps; } }

	}
}
