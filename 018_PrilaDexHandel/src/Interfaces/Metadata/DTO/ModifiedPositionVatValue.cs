/*
 * Extends PurchasePosition with the original net, VAT and gross amounts as decimals, plus display
 * names for the VAT rate and the product code. Each getter fetches its wrapper through GetProp,
 * keyed by the name in its XmlElement attribute, and supplies a factory for an empty wrapper of
 * the property's type.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class ModifiedPositionVatValue : PurchasePosition
	{
		
		/// <summary>
		/// The three original amounts are stored separately. Nothing here derives gross from net
		/// and VAT, so each one is set on its own.
		/// </summary>
		[System.Xml.Serialization.XmlElement("OriginalValue")]
		public virtual ISimpleTypeWrapper<decimal> OriginalValue { get { return GetProp<SimpleTypeWrapper<decimal>>("OriginalValue", () => new SimpleTypeWrapper<decimal>()); } }
		
		[System.Xml.Serialization.XmlElement("OriginalValueVat")]
		public virtual ISimpleTypeWrapper<decimal> OriginalValueVat { get { return GetProp<SimpleTypeWrapper<decimal>>("OriginalValueVat", () => new SimpleTypeWrapper<decimal>()); } }
		
		[System.Xml.Serialization.XmlElement("OriginalValueGross")]
		public virtual ISimpleTypeWrapper<decimal> OriginalValueGross { get { return GetProp<SimpleTypeWrapper<decimal>>("OriginalValueGross", () => new SimpleTypeWrapper<decimal>()); } }
		
		[System.Xml.Serialization.XmlElement("VatRateName")]
		public virtual ISimpleTypeWrapper<string> VatRateName { get { return GetProp<SimpleTypeWrapper<string>>("VatRateName", () => new SimpleTypeWrapper<string>()); } }
		
		[System.Xml.Serialization.XmlElement("ProductCodeName")]
		public virtual ISimpleTypeWrapper<string> ProductCodeName { get { return GetProp<SimpleTypeWrapper<string>>("ProductCodeName", () => new SimpleTypeWrapper<string>()); } }

	}
}
